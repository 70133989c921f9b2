using System;
using System.Windows.Forms;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// Starts or stops the service: the Stop item stops it, the Start item and a call without
        /// sender (Close and reset in the tray menu) start it. Only one of the two items shows.
        /// </summary>
        private unsafe void toolStripButtonService_Click(object sender, EventArgs e)
        {
            bool bStart;

            bStart = (sender != toolStripButtonServiceStop);

            toolStripButtonServiceStart.Enabled = false;
            toolStripButtonServiceStop.Enabled = false;

            if (Module1.LSIsServiceInstalled(m_pLSOwner))
            {
                Module1.LSStartService(m_pLSOwner, bStart);
            }

            DoShowServiceItems();

            toolStripButtonServiceStart.Enabled = true;
            toolStripButtonServiceStop.Enabled = true;
        }

        /// <summary>
        /// Shows Start while the installed service is stopped and Stop while it runs; neither
        /// without a service.
        /// </summary>
        private unsafe void DoShowServiceItems()
        {
            bool bInstalled, bRunning;

            bInstalled = Module1.LSIsServiceInstalled(m_pLSOwner);
            bRunning = bInstalled && Module1.LSIsServiceRunning(m_pLSOwner);

            toolStripButtonServiceStart.Visible = (bInstalled && !bRunning);
            toolStripButtonServiceStop.Visible = (bInstalled && bRunning);
        }

        /// <summary>
        /// Toggles the start at logon: the host entry first, then the flag of the user config.
        /// </summary>
        private unsafe void toolStripMenuItemAutostart_Click(object sender, EventArgs e)
        {
            bool bAutostart;

            bAutostart = !toolStripMenuItemAutostart.Checked;

            if (Module1.LSSetAutostart(m_pLSOwner, bAutostart))
            {
                m_pLSUserConfig->bAutostart = (byte)(bAutostart ? 1 : 0);
                m_pSharedDrive->LSUserConfig.bAutostart = m_pLSUserConfig->bAutostart;

                Module1.LSSaveUserConfig(m_pLSOwner, m_pLSUserConfig);

                toolStripMenuItemAutostart.Checked = bAutostart;
            }
        }

        /// <summary>
        /// Starts the program again with administrator rights and closes this one; where no
        /// elevation is available the user is told so.
        /// </summary>
        private unsafe void btnAdminCall_Click(object sender, EventArgs e)
        {
            tbbtnRunAsAdmin.Enabled = false;

            m_bCallAsAdminInt = (Module1.LSIsElevationAvailable(m_pLSOwner) && Module1.LSRunElevated(m_pLSOwner, true));

            if (m_bCallAsAdminInt)
            {
                btnClose_Click(sender, e);
            }
            else
            {
                Module1.LSMessageBox(m_pLSOwner, 0, Module1.XLS_Text(m_pLSOwner, "TXT_ELEVATION_NOTAVAILABLE"), 0, 0);
            }

            tbbtnRunAsAdmin.Enabled = true;
        }

        /// <summary>The counterpart of btnAdminCall_Click: starts again with user rights.</summary>
        private unsafe void tbbtnRunAsUser_Click(object sender, EventArgs e)
        {
            bool bOK;

            tbbtnRunAsUser.Enabled = false;

            bOK = (Module1.LSIsElevationAvailable(m_pLSOwner) && Module1.LSRunElevated(m_pLSOwner, false));

            if (bOK)
            {
                m_bCallAsAdminInt = false;

                btnClose_Click(sender, e);
            }
            else
            {
                Module1.LSMessageBox(m_pLSOwner, 0, Module1.XLS_Text(m_pLSOwner, "TXT_ELEVATION_NOTAVAILABLE"), 0, 0);
            }

            tbbtnRunAsUser.Enabled = true;
        }

        /*  Datenschutzerklärung  */
        private unsafe void tbbtnDSGVO_Click(object sender, EventArgs e)
        {
            Module1.LSOpenLink(m_pLSOwner, Module1.XLS_Text(m_pLSOwner, "LINK_PRIVACY"), false);

            Module1.LSSleep(100);
        }
    }
}
