using System;
using System.Windows.Forms;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// SDUpdateTree loads every folder of an open drive, so nothing is loaded here; the flag is
        /// cleared again by tvSharedDrive_AfterCollapse.
        /// </summary>
        private void tvSharedDrive_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            m_bExpanding = true;
        }
    }
}
