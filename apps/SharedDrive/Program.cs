using System;
using System.Windows.Forms;
using SharedDrive;

internal static class Program
{
    /// <summary>Starts the SharedDrive window; a second start asks the running one to show itself.</summary>
    [STAThread]
    private static unsafe void Main()
    {
        if (Module1.LSSendShowRequest("SharedDrive"))
        {
            return;
        }
        Application.EnableVisualStyles();
        using (TfrmSharedDrive form = new TfrmSharedDrive())
        using (LSMessageFilter filter = new LSMessageFilter(form.m_pLSOwner, form))
        {
            Application.AddMessageFilter(filter);
            Application.Run(form);
            Application.RemoveMessageFilter(filter);
        }
    }
}
