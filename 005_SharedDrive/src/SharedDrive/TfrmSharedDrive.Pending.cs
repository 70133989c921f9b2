using System;
using System.Windows.Forms;

namespace SharedDrive
{
    // Members of the SharedDrive window (issue 6, part B: the drive and file jobs).
    public partial class TfrmSharedDrive
    {
        private void OnStartUpTimer() { tmrStartUp.Enabled = false; }
        private void DoRemoveTempFiles(bool bAll) { throw new NotImplementedException("issue 6"); }
        private void DoLSUpdate() { throw new NotImplementedException("issue 6"); }
        private void DoAddSharedDrive() { throw new NotImplementedException("issue 6"); }
        private void DoImportSharedDrive() { throw new NotImplementedException("issue 6"); }
        private void DoRemoveSharedDrive() { throw new NotImplementedException("issue 6"); }
        private void DoAddFile(ListView pLV) { throw new NotImplementedException("issue 6"); }
        private void DoAddFolder(ListView pLV) { throw new NotImplementedException("issue 6"); }
        private void DoCreateFolder() { throw new NotImplementedException("issue 6"); }
        private void DoCreateFile() { throw new NotImplementedException("issue 6"); }
        private void DoRemoveFile(ListView pLV, bool bAsk) { throw new NotImplementedException("issue 6"); }
        private void DoCopyFile(ListView pLV, bool bCut, bool bDrag) { throw new NotImplementedException("issue 6"); }
        private void DoPasteFile(ListView pLV) { throw new NotImplementedException("issue 6"); }
        private void DoDragFiles(MouseEventArgs e) { }
        private void pictureBoxCurFolder_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tvSharedDrive_AfterSelect(object sender, TreeViewEventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tvSharedDrive_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tvSharedDrive_KeyPress(object sender, KeyPressEventArgs e) { throw new NotImplementedException("issue 6"); }
        private void toolStripButtonUnLock_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tbSharedDriveRestore_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void tbSharedDriveReset_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void lvSharedDrive_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException("issue 6"); }
        private void lvSharedDrive_AfterLabelEdit(object sender, LabelEditEventArgs e) { throw new NotImplementedException("issue 6"); }
        private void contextMenuStripSharedDrive_ItemClicked(object sender, ToolStripItemClickedEventArgs e) { throw new NotImplementedException("issue 6"); }
    }
}
