using System;
using System.Windows.Forms;

namespace ObsaVex
{
    // Members of the wipe window (issue 7).
    public partial class TfrmDoWipe
    {
        private bool OnMsgApp(Message m) { return false; }
        private void vs() { }
        private void tmrWipe_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 7"); }
        private void WipeTray_DoubleClick(object sender, EventArgs e) { throw new NotImplementedException("issue 7"); }
        private bool DoWipeExecute() { throw new NotImplementedException("issue 7"); }
        private bool DoWipeRestart() { throw new NotImplementedException("issue 7"); }
        private bool DoWipeEinstellungen() { throw new NotImplementedException("issue 7"); }
    }
}
