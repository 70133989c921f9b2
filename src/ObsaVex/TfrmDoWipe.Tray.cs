using System;
using System.Windows.Forms;

namespace ObsaVex
{
    public partial class TfrmDoWipe : Form
    {
        /// <summary>
        /// The LS messages of the wipe window: 0x7F3 (a second start, when no LSPreMessage took
        /// it) goes to DoShowNormal, WM_LSWIPETRAYICON from the wipe run shows the tray icon with
        /// the ID in wParam. True for these only.
        /// </summary>
        private bool OnMsgApp(Message m)
        {
            bool bResult = false;
            if (m.Msg == 0x7F3)
            {
                bResult = true;
                DoShowNormal();
            }
            else
                if (m.Msg == (int)Module1.WM_LSWIPETRAYICON)
                {
                    bResult = true;
                    LSSetTrayIcon((uint)m.WParam.ToInt64(), -1);
                }
            return bResult;
        }

        /// <summary>
        /// Runs about a second after the wipe run reported done (tmrchkWipe_Tick): the tray goes
        /// back to the wait icon, the status to idle and the busy animation may start again.
        /// </summary>
        private void tmrWipe_Tick(object sender, EventArgs e)
        {
            tmrWipe.Enabled = false;
            Module1.g_dwStatus = uint.MaxValue;
            m_dwBusy = 4;
            m_dwUpdateTray = 0;
            LSSetTrayIcon(1, 0);
            m_bOnMainWipeTimer = false;
        }

        /// <summary>A double click on the tray icon pauses the run or lets it go on.</summary>
        private void WipeTray_DoubleClick(object sender, EventArgs e)
        {
            DoWipePause();
        }

        /// <summary>
        /// Lets a paused run go on; without a running wipe it wipes the argument list now.
        /// </summary>
        private unsafe bool DoWipeExecute()
        {
            bool bResult = true;
            if (Module1.g_bWipeBackGround)
            {
                if (Module1.g_bWipeBackgroundPause)
                {
                    DoWipePause();
                }
            }
            else
            {
                bResult = Module1.DoWipe(m_pLSOwner, (HWND__*)this.Handle.ToPointer(), m_pLSArgList, 1, m_bRegAccessAdm, true, 0, m_pLSWipeGUI, Module1.g_dwStatus, 0, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Sends the running wipe through its list once more (entries that failed are tried
        /// again), letting a paused run go on; without a running wipe it starts one.
        /// </summary>
        private bool DoWipeRestart()
        {
            if (!Module1.g_bWipeBackGround)
            {
                return DoWipeExecute();
            }
            Module1.g_bWipeBackgroundRestart = true;
            if (Module1.g_bWipeBackgroundPause)
            {
                DoWipePause();
            }
            return true;
        }

        /// <summary>Shows the wipe settings; once they are saved the user config is read again.</summary>
        private unsafe bool DoWipeEinstellungen()
        {
            bool bResult = Module1.LSShowSettings(m_pLSOwner, 0, 0, 0, 0, true, true);
            if (bResult)
            {
                Module1.LSLoadUserConfig(m_pLSOwner, m_pLSUserConfig);
            }
            return bResult;
        }
    }
}
