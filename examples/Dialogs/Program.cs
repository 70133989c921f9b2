using System;
using System.Windows.Forms;
using SELVONOR;

internal static class Program
{
    /// <summary>
    /// Opens the SELVONOR dialog no program job reaches: the skinned APMGUIControl, in a window of its
    /// own. The others open from the programs (see the README).
    /// </summary>
    [STAThread]
    private static unsafe void Main()
    {
        TLSOwner* pLSOwner = Module1.CreateLSOwner("Dialogs");
        using (Form frm = new Form())
        using (APMGUIControl ctl = new APMGUIControl(pLSOwner))
        {
            frm.Text = "APMGUIControl";
            frm.ClientSize = ctl.Size;
            frm.Controls.Add(ctl);
            Application.Run(frm);
        }
        Module1.FreeLSOwner(pLSOwner);
    }
}
