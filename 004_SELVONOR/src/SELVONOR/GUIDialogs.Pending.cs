using System;
using System.Windows.Forms;

// Handlers the dialog designers wire (issue 4).
namespace SELVONOR
{
    public partial class GUIDlgPassword
    {
        private bool OnMsgApp(Message m) { return false; }
        private void edtPassword_KeyDown(object sender, KeyEventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnExtKeybd_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void btnChangeSymmSystem_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
        private void GUIDlgPassword_FormClosing(object sender, FormClosingEventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIDlgPasswordChange
    {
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
        private void DoJa() { throw new NotImplementedException("issue 4"); }
        private void DoNein() { throw new NotImplementedException("issue 4"); }
        private void DoCloseDialog() { throw new NotImplementedException("issue 4"); }
        private void DoSaveMsg() { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIDlgListview
    {
        private void tmrTimeOut_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
    }

    public partial class GUIAboutZenritor
    {
        private void pictureBoxEMail_Click(object sender, EventArgs e) { throw new NotImplementedException("issue 4"); }
    }
}
