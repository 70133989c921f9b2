/*
 * Adds each command-line argument, in order, to the wipe form's argument list, then runs the form
 * with a message filter built from the same form's owner and removes the filter once the form
 * closes.
 */
using System;
using System.Windows.Forms;
using ObsaVex;

internal static class Program
{
    /// <summary>Wipes the files and folders given as arguments, then closes.</summary>
    [STAThread]
    private static unsafe void Main(string[] args)
    {
        Application.EnableVisualStyles();
        using (TfrmDoWipe form = new TfrmDoWipe())
        {
            foreach (string arg in args)
            {
                Module1.LSStringListAdd(form.m_pLSArgList, arg);
            }
            using (LSPreMessage filter = new LSPreMessage(form.m_pLSOwner, form))
            {
                // The filter is added before Run so it sees the form's messages from the start,
                // and it is removed before the using block disposes it.
                Application.AddMessageFilter(filter);
                Application.Run(form);
                Application.RemoveMessageFilter(filter);
            }
        }
    }
}
