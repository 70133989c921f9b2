using System;
using System.Collections;
using System.Windows.Forms;

namespace SharedDrive
{
    // Members of the SharedDrive window (issue 6).
    public partial class TfrmSharedDrive
    {
        private bool OnMsgApp(Message m) { return false; }
        private void OnShowApp() { }
        public bool DoShowNormal() { throw new NotImplementedException("issue 6"); }
        private void DoDestroy() { }
        private void APMSaveWindowRect() { throw new NotImplementedException("issue 6"); }
        private void DoSetEnable(bool bTV, bool bLV, bool bOpen) { throw new NotImplementedException("issue 6"); }
        public unsafe _ITEMIDLIST* CreatePIDL(int iSize) { throw new NotImplementedException("issue 6"); }
        public static unsafe void SetRecursive(TreeNode treeNode, TLSList* pLSList, uint dwType, bool bOwnAlloc) { throw new NotImplementedException("issue 6"); }
        private void toolStripButtonService_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void toolStripMenuItemAutostart_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void btnAdminCall_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tbbtnRunAsUser_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tbbtnDSGVO_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void btnMaximize_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void TfrmSharedDrive_Activated(object sender, EventArgs e) { }
        private void SharedDriveTray_MouseDown(object sender, MouseEventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tmrUpdate_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tmrAutoClose_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
    }

    /// <summary>Sorts the list view by a column (issue 6).</summary>
    public class ListViewItemComparer : IComparer
    {
        public ListViewItemComparer(int iColumn, SortOrder order, uint dwType) { throw new NotImplementedException("issue 6"); }
        public int Compare(object x, object y) { throw new NotImplementedException("issue 6"); }
    }
}
