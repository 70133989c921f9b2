using System;
using System.Windows.Forms;

// Handlers the dialog designers wire (issue 4).
namespace SELVONOR
{
    public partial class GUIDlgPassword
    {
        public unsafe GUIDlgPassword(TLSOwner* pLSOwner, sbyte* pInfo, sbyte* pPassword, uint dwPasswordSize, bool bScrambler) { throw new NotImplementedException("issue 4"); }
        private bool OnMsgApp(Message m) { return false; }
        private void edtPassword_KeyDown(object sender, KeyEventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnExtKeybd_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnChangeSymmSystem_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void GUIDlgPassword_FormClosing(object sender, FormClosingEventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIDlgPasswordChange
    {
        public unsafe GUIDlgPasswordChange(TLSOwner* pLSOwner, sbyte* pInfo, sbyte* pPassword, uint dwPasswordSize, bool bScrambler) { throw new NotImplementedException("issue 4"); }
        private bool OnMsgApp(Message m) { return false; }
        private void edtPassword1_TextChanged(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void edtPassword1_KeyDown(object sender, KeyEventArgs e) { throw new NotImplementedException("issue 4"); }
        private void edtPassword2_KeyDown(object sender, KeyEventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnExtKeybd_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnChangeSymmSystem_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void GUIDlgPasswordChange_FormClosing(object sender, FormClosingEventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIErrorMsg
    {
        public unsafe GUIErrorMsg(TLSOwner* pLSOwner, TLSErrorInf* pLSErrorInf, sbyte* pText, uint dwType) { throw new NotImplementedException("issue 4"); }
        private void DoJa() { throw new NotImplementedException("issue 4"); }
        private void DoNein() { throw new NotImplementedException("issue 4"); }
        private void DoCloseDialog() { throw new NotImplementedException("issue 4"); }
        private void DoSaveMsg() { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIDlgListview
    {
        public unsafe GUIDlgListview(TLSOwner* pLSOwner, sbyte* pInfo, tag_TLSSelFil* pLSInList, uint dwInList, sbyte* pDefault, sbyte* pSelected, uint dwTimeOut) { throw new NotImplementedException("issue 4"); }
        private void tmrTimeOut_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIAboutZenritor
    {
        public unsafe GUIAboutZenritor(TLSOwner* pLSOwner, sbyte* pProductName) { throw new NotImplementedException("issue 4"); }
        private void pictureBoxEMail_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIYesNoAll
    {
        public unsafe GUIYesNoAll(TLSOwner* pLSOwner, TLSErrorInf* pLSErrorInf, sbyte* pText) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIImportSave
    {
        public unsafe GUIImportSave(TLSOwner* pLSOwner, sbyte* pImportText, sbyte* pSaveText) { throw new NotImplementedException("issue 4"); }
    }

    public partial class APMGUIControl
    {
        public unsafe APMGUIControl(TLSOwner* pLSOwner) { throw new NotImplementedException("issue 4"); }
    }
}
