using System;
using System.Windows.Forms;
using SELVONOR;

internal static class Program
{
    /// <summary>
    /// Shows what no program reaches: a message with "show next time" (untick it and the next run
    /// skips it), the list counting down to its default (prints the entry taken), then APMGUIControl
    /// in a window of its own. The other dialogs open from the programs (see the README).
    /// </summary>
    [STAThread]
    private static unsafe void Main()
    {
        TLSOwner* pLSOwner = Module1.CreateLSOwner("Dialogs");
        sbyte* pText = Module1.LSStrDup("Untick the box below and this message is not shown on the next run.");
        Module1.LSMessageBox(pLSOwner, Module1.LS_MB_OK, pText, 1, 0);
        Module1.LSFree(pText);
        tag_TLSSelFil* pList = (tag_TLSSelFil*)Module1.LSAlloc(3u * (uint)sizeof(tag_TLSSelFil));
        string[] aNames = { "first", "second", "third" };
        for (int i = 0; i < 3; i++) Module1.LSCopyText(pList[i].szName, aNames[i], 260);
        sbyte* pDefault = Module1.LSStrDup("second");
        sbyte* pSelected = (sbyte*)Module1.LSAlloc(260);
        using (GUIDlgListview dlg = new GUIDlgListview(pLSOwner, null, pList, 3, pDefault, pSelected, 5))
        {
            dlg.ShowDialog();
            Console.WriteLine(dlg.m_bGlobalAbort ? "List cancelled" : "List entry taken: " + Module1.LSString(pSelected));
        }
        Module1.LSFree(pSelected);
        Module1.LSFree(pDefault);
        Module1.LSFree(pList);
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
