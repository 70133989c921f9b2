/*
 * Event handlers of the form. Most of them forward a control's event to a Do* or On* method of the
 * same partial class, or to a Module1 call. The shared state they use is m_pSharedDrive,
 * m_pLSOwner and the tree's selected node. Closing runs in stages. FormClosing either cancels,
 * after toolStripButtonClose2_Click has minimized the window and OnCloseApp has started tmrClose
 * to call Close again, or it locks every drive, removes temp files and sets the abort flags.
 * FormClosed then runs OnClosedApp. The polling timers tmrPaste, tmrChkButtons and tmrOnNotify
 * switch themselves off during a tick and back on after it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using System.Security;
using System.Security.Permissions;

using System.Xml.Serialization;


namespace SharedDrive
{
	public partial class TfrmSharedDrive : Form
    {

        //  SARAH Notification MESSAGE-FUNKTION
        protected override void WndProc(ref Message m)
        {
            // OnMsgApp returning true means the message was consumed; on false it goes to the
            // default form processing.
            if (!OnMsgApp(m))
            {
                base.WndProc(ref m);
            }
        }

        private void tmrStartUp_Tick(object sender, EventArgs e)
        {
            OnStartUpTimer();
        }

        private void TfrmSharedDrive_Shown(object sender, EventArgs e)
        {
            OnShowApp();
        }


        private void btnFacebook_Click(object sender, EventArgs e)
        {
            OnFacebook();
        }

        private void btnTwitter_Click(object sender, EventArgs e)
        {
            OnTwitter();
        }

        private void linkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnHomepage();
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            OnReg();
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            OnAbout();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            OnHelp();
        }

        private unsafe void btnUpdate_Click(object sender, EventArgs e)
        {
            DoLSUpdate();

            // The 250 ms pause comes between the refresh and re-enabling the controls. The third
            // argument tells DoSetEnable whether the selected drive node is open.
            Module1.LSSleep(250);

            DoSetEnable(true, true, Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode));

        }

        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            OnCloseApp();
        }

        private void TfrmSharedDrive_FormClosed(object sender, FormClosedEventArgs e)
        {
            OnClosedApp();
        }

        private void linkHomepage_Click(object sender, EventArgs e)
        {
            OnHomepage();
        }

        /// <summary>
        /// Closing only goes through when the window is already minimized or the owner's
        /// iCompilation is 16 or 32; otherwise the close is cancelled, toolStripButtonClose2_Click
        /// minimizes the window and OnCloseApp's tmrClose closes it once this event has finished.
        /// </summary>
        private unsafe void TfrmSharedDrive_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bShowNormalMode = false;

            // A close while a copy runs stops the copy as Cancel does; DoPasteTools closes the
            // window once the copy has stopped.
            if (m_bGaugeBusy)
            {
                m_pLSOwner->bAbortAll = 1;
                m_bCloseAfterCopy = true;
                e.Cancel = true;
                return;
            }

            // Cleared so that TfrmSharedDrive_VisibleChanged shows no tray balloon for visibility
            // changes made during this close.
            m_bNotifyTrayOK = false;

            // m_bMinimized: minimized (or in the tray) before this close, even where WindowState
            // does not read it back (Mono, once the border or the handle changed).
            bool bMinimized = WindowState == FormWindowState.Minimized || m_bMinimized;

            // Runs on every close that gets past the copy check, whether the close is later
            // cancelled or not. bMinimized was read before this call, so the minimize it performs
            // does not count for the decision below.
            toolStripButtonClose2_Click(sender, e);

            if (m_pLSOwner != null && (m_pLSOwner->iCompilation == 16 || m_pLSOwner->iCompilation == 32))
            {
                bShowNormalMode = true;
            }
        
            // Example: a normal window and iCompilation 0 give bMinimized false and
            // bShowNormalMode false, so the close is cancelled. After 500 ms tmrClose calls Close
            // again. That call now reads m_bMinimized true, so the close goes through and reaches
            // the cleanup below.
            if (bMinimized)
            {
                e.Cancel = false;
            }
            else
            {
                if (!bShowNormalMode)
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                }
            }

            if (!e.Cancel)
            {
                // Only on a close that proceeds. Every drive node is locked before the temp files
                // are removed and the abort flags are set.
                toolStripButtonLockAll_Click(sender, null);  /*  Lock  */

                if (m_pLSOwner != null && m_pLSOwner->bLSDebug != 0)
                {
                    m_pLSOwner->bLSDebug = 0;
                }

                if (m_pLSOwner != null)
                {
                    m_pLSOwner->bAbortAll = 0;
                }
            
                // bAbortAll was cleared just above, so this cleanup runs with no abort pending.
                // The flag is set to 1 again right after.
                DoRemoveTempFiles(true);

                m_bGlobalAbort = true;  /*  Global Abort  */

                if (m_pLSOwner != null)
                {
                    m_pLSOwner->bAbortAll = 1;
                }

                if (m_pLSOwner != null && m_pLSOwner->bAbortAll == 0)
                {
                    m_pLSOwner->bAbortAll = 1;
                }

                if (m_pLSOwner != null)
                {
                    // Gives the foreground role back to the handle that SharedDriveTray_MouseClick
                    // saved in m_hWndParent.
                    m_pLSOwner->hWndForeground = m_hWndParent;
                }
                    
            }
        }

        private void lvSharedDrive_MouseMove(object sender, MouseEventArgs e)
        {
            // MouseDown and MouseUp below record the press position and m_bMouseDown; each move
            // goes to DoDragFiles.
            DoDragFiles(e);
        }

        private void lvSharedDrive_MouseDown(object sender, MouseEventArgs e)
        {
            m_xDown = e.X;
            m_yDown = e.Y;
            m_bMouseDown = true;
        }

        private void lvSharedDrive_MouseUp(object sender, MouseEventArgs e)
        {
            m_xDown = e.X;
            m_yDown = e.Y;
            m_bMouseDown = false;
        }

        private void lvSharedDrive_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects every item. Handled keeps the ListView from also processing the
            // keystroke.
            if (e.Control && e.KeyCode == Keys.A)
            {
                e.Handled = true;
                DoSelectAllLVItems();
            }

            /* VK_RETURN = 13, VK_ESCAPE = 27, VK_DELETE = 46, VK_F5 = 116 */
            if (e.KeyCode == Keys.Return)
            {
                // Enter opens the focused item the same way a double-click does.
                lvSharedDrive_DoubleClick(sender, e);
                e.Handled = true;
            }

            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
            }

            else if (e.KeyCode == Keys.Delete)
            {
                // Delete follows the toolbar button's enabled state, so it does nothing without a
                // selection or on a closed or read-only drive.
                if (toolStripButtonRemoveLV.Enabled)
                {
                    toolStripButtonRemove_Click(sender, e);
                }

                e.Handled = true;
            }

            else if (e.KeyCode == Keys.F5)
            {
                // F5 refreshes in the same way as the update handling.
                DoLSUpdate();

                e.Handled = true;
            }
        }

        private void tvSharedDrive_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            m_bExpanding = false;
        }

        private void toolStripButtonRemove_Click(object sender, EventArgs e)
        {
            DoRemoveFile(lvSharedDrive, true);
        }

        private void toolStripButtonRename_Click(object sender, EventArgs e)
        {
            ListViewItem pLVItem = null;

            // Only the first selected item enters label editing; lvSharedDrive_AfterLabelEdit
            // receives the new name.
            pLVItem = GetFirstSelcted(lvSharedDrive);

            if (pLVItem != null)
            {
                pLVItem.BeginEdit();
            }
        }

        private void toolStripButtonCopy_Click(object sender, EventArgs e)
        {
            // Copy and cut differ only in the second argument, which is true for cut.
            DoCopyFile(lvSharedDrive, false, false);
        }

        private void toolStripButtonCut_Click(object sender, EventArgs e)
        {
            DoCopyFile(lvSharedDrive, true, false);
        }

        private void toolStripButtonPaste_Click(object sender, EventArgs e)
        {
            DoPasteFile(lvSharedDrive);
        }

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            DoAddFile(lvSharedDrive);
        }

        private unsafe void toolStripButtonChgPass_Click(object sender, EventArgs e)
        {
            // The button is hidden while the dialogs run, so it cannot be clicked twice. Every
            // path shows it again at the end.
            toolStripButtonChgPass.Visible = false;


            // A null session for the selected node sets m_bGlobalAbort, which skips both the trial
            // check and the password change.
            TDDSessionInfo *k = Module1.SDGetSessionInfo(m_pSharedDrive, tvSharedDrive.SelectedNode);


            int kErr;

            bool bOK = true;


            if (k != null)
            {
                m_bGlobalAbort = false;
            }
            else
            {
                m_bGlobalAbort = true;
            }


            // If the trial check fails, the user gets the "registered versions only" message and
            // the registration dialog. The method continues only if the check passes afterwards
            // (kErr 0).
            if (bOK && !m_bGlobalAbort)
            {
                bool bTrialOK;

                bTrialOK = Module1.XLS_IsTrialOK(m_pLSOwner, m_pProductID);

                if (!bTrialOK)
                {
                    Module1.LSMessageBox(m_pLSOwner, 0, Module1.XLS_TXT_JUSTFORREGVERSIONS(m_pLSOwner),
                        (byte)0, (uint)0);

                    btnReg_Click(null, null);

                    if (!Module1.XLS_IsTrialOK(m_pLSOwner, m_pProductID))
                    {
                        kErr = 1;
                    }
                    else
                    {
                        kErr = 0;
                    }

                    m_bGlobalAbort = (kErr != 0);
                }
            }



            if (bOK && !m_bGlobalAbort && (k != null))
            {
                // After a 100 ms pause, the session's szInfo goes to the owner's password change.
                Module1.LSSleep(100);

                Module1.LSChangePassword(m_pLSOwner, 2, k->szInfo, 0, 0);
            }


            toolStripButtonChgPass.Visible = true;
        }

        private void toolStripButtonNewFolder_Click(object sender, EventArgs e)
        {
            DoCreateFolder();
        }

        private void toolStripButtonNewFileLV_Click(object sender, EventArgs e)
        {
            DoCreateFile();
        }

        private unsafe void lvSharedDrive_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            bool bLVlSelected, bOpen;
            bool bReadOnly;

            bLVlSelected = false;

            // A call with null event args counts as nothing selected, so the list buttons fall
            // back to the no-selection set.
            if (e != null)
            {
                bLVlSelected = (lvSharedDrive.SelectedItems.Count > 0);
            }


            bReadOnly = Module1.SDIsNodeReadOnly(m_pSharedDrive, tvSharedDrive.SelectedNode);

            bOpen = Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode);

            DoSetEnableLV(bLVlSelected, bOpen, bReadOnly);
        }

        /// <summary>The list buttons by the list's selection, the drive's open state and read-only.</summary>
        private unsafe void DoSetEnableLV(bool bLVlSelected, bool bOpen, bool bReadOnly)
        {
            // The creation buttons need no selection and the item buttons need one; all of them
            // need an open, writable drive. Example: open and writable with one item selected
            // enables remove, rename, copy and cut, and disables new folder, new file and add.
            toolStripButtonNewFolderLV.Enabled = (!bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonNewFileLV.Enabled = (!bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonAdd.Enabled = (!bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonRemoveLV.Enabled = (bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonRenameLV.Enabled = (bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonCopyLV.Enabled = (bLVlSelected && bOpen && !bReadOnly);
            toolStripButtonCutLV.Enabled = (bLVlSelected && bOpen && !bReadOnly);
            // Paste depends on ToolsCanPaste rather than on the selection; tmrPaste re-evaluates
            // it every second.
            toolStripButtonPasteLV.Enabled = (Module1.ToolsCanPaste(m_pZenritorTools) && bOpen && !bReadOnly);

            // Every button except paste is hidden whenever it is disabled. New file copies the
            // new-folder state, which is computed from the same condition.
            toolStripButtonNewFolderLV.Visible = toolStripButtonNewFolderLV.Enabled;
            toolStripButtonNewFileLV.Visible = toolStripButtonNewFolderLV.Enabled;
            toolStripButtonAdd.Visible = toolStripButtonAdd.Enabled;
            toolStripButtonRemoveLV.Visible = toolStripButtonRemoveLV.Enabled;
            toolStripButtonRenameLV.Visible = toolStripButtonRenameLV.Enabled;
            toolStripButtonCopyLV.Visible = toolStripButtonCopyLV.Enabled;
            toolStripButtonCutLV.Visible = toolStripButtonCutLV.Enabled;
        }

        private void contextMenuStripSharedDrive_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu mirrors the toolbar's current enabled state rather than recomputing it.
            // Properties follows Copy, and Find is enabled by either Copy or New Folder.
            toolStripMenuItemNewFolder.Enabled = toolStripButtonNewFolderLV.Enabled;
            toolStripMenuItemNewFile.Enabled = toolStripButtonNewFileLV.Enabled;
            toolStripMenuItemDel.Enabled = toolStripButtonRemoveLV.Enabled;
            toolStripMenuItemSelectAll.Enabled = (lvSharedDrive.Items != null)
                && (lvSharedDrive.Items.Count > 0);
            toolStripMenuItemRename.Enabled = toolStripButtonRenameLV.Enabled;
            toolStripMenuItemCopy.Enabled = toolStripButtonCopyLV.Enabled;
            toolStripMenuItemProperties.Enabled = toolStripButtonCopyLV.Enabled;
            toolStripMenuItemFind.Enabled = toolStripButtonCopyLV.Enabled
                || toolStripButtonNewFolderLV.Enabled;
            toolStripMenuItemCut.Enabled = toolStripButtonCutLV.Enabled;
            toolStripMenuItemPaste.Enabled = toolStripButtonPasteLV.Enabled;
        }

        private void pictureBoxCurFolder_MouseHover(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void pictureBoxCurFolder_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void lblInfo_MouseHover(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void lblInfo_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private unsafe void contextMenuStripTray_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu is closed and 100 ms pass before the action runs; the items are matched by
            // their Text.
            contextMenuStripTray.Close();

            Module1.LSSleep(100);

            if (e != null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemClose.Text)
            {
                btnClose_Click(sender, null);
            }

            if (e != null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemCloseAndReset.Text)
            {
                // With the service installed, the window is restored and the service handler runs.
                // Then LSResetService runs while the progress bar shows 50, 70 and 100 before
                // dropping to 0. The form closes whether or not the service is installed.
                if (Module1.LSIsServiceInstalled(m_pLSOwner))
                {
                    if (WindowState != FormWindowState.Normal)
                    {
                        DoShowNormal();
                    }

                    toolStripButtonService_Click(null, null);

                    progressBar.Maximum = 100;
                    progressBar.Minimum = 0;
                    progressBar.Step = 10;
                    progressBar.Value = 50;
                    Module1.LSSleep(1000);

                    progressBar.Value = 70;
                    Module1.LSResetService(m_pLSOwner);
                    progressBar.Value = progressBar.Maximum;
                    Module1.LSSleep(1000);

                    progressBar.Value = 0;
                }

                btnClose_Click(sender, null);
            }

            else if (e != null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemOpen.Text)
            {
                // m_bValidAfterSelect stays false until the next click on a tree node
                // (tvSharedDrive_NodeMouseClick). m_bOnShowFromTray marks this show as coming from
                // the tray.
                m_bValidAfterSelect = false;

                m_bOnShowFromTray = true;
                Show();

                SharedDriveTray.Visible = false;
                WindowState = FormWindowState.Normal;
                // Its Activate lifts the iconic state a window manager gives a form shown minimized.
                DoShowNormal();

                m_bMinimized = false;

                m_bTrayModeActive = false;

                if (m_pLSOwner != null)
                {
                    // The restored form becomes the owner's foreground window.
                    m_pLSOwner->hWndForeground = (HWND__*)Handle.ToPointer();
                }
            }
        }

        private void TfrmSharedDrive_Resize(object sender, EventArgs e)
        {

        }

        private void tmrClose_Tick(object sender, EventArgs e)
        {
            // Stopped first so the 500 ms timer triggers a single Close, which runs FormClosing
            // again.
            tmrClose.Stop();

            Close();
        }

        private unsafe void contextMenuStripTray_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Close-and-reset is offered only when bSharedDriveRec is nonzero and the service is
            // installed.
            toolStripMenuItemCloseAndReset.Enabled = m_pSharedDrive->bSharedDriveRec != 0
                && Module1.LSIsServiceInstalled(m_pLSOwner);
        }

        private unsafe void btnChkUpdate_Click(object sender, EventArgs e)
        {
            Module1.SDCheckForUpdate(m_pSharedDrive, true);
        }

        private unsafe void tbbtnSupport_Click(object sender, EventArgs e)
        {
            Module1.LSOpenLink(m_pLSOwner, Module1.XLS_MAIL_Support(m_pLSOwner, 0), false);
        }

        private unsafe void toolStripButtonClose2_Click(object sender, EventArgs e)
        {
            // The tray mode is saved before the window state is changed.
            Module1.SDSaveTrayMode(m_pSharedDrive, m_bTrayModeActive);


            // An already minimized window is left alone. m_bMinimized lets the next FormClosing
            // treat the window as minimized even when WindowState does not read back Minimized.
            if (WindowState == FormWindowState.Normal || WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Minimized;
                m_bMinimized = true;
            }


            OnCloseApp();
        }

        private unsafe void tmrPaste_Tick(object sender, EventArgs e)
        {
            // Off during the tick and on again at its end, so ticks cannot overlap. Every 1000 ms
            // only the paste button is re-evaluated, with the same condition DoSetEnableLV uses.
            tmrPaste.Enabled = false;

            bool bReadOnly;
            bool bOpen;

            bReadOnly = Module1.SDIsNodeReadOnly(m_pSharedDrive, tvSharedDrive.SelectedNode);

            bOpen = Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode);

            toolStripButtonPasteLV.Enabled = (Module1.ToolsCanPaste(m_pZenritorTools) && bOpen && !bReadOnly);

            tmrPaste.Enabled = true;
        }

        private unsafe void toolStripButtonLockAll_Click(object sender, EventArgs e)
        {
            toolStripButtonLockAllTV.Visible = false;
            toolStripButtonLock.Visible = false;

            // Controls are disabled while the nodes are locked.
            DoSetEnable(false, true, false);

            int i;

            bool bAnyOpen = false;

            for (i = 0; i < tvSharedDrive.Nodes.Count; ++i)
            {
                // bAnyOpen stops changing once a node is found open, but every top-level node is
                // still locked.
                if (bAnyOpen == false)
                {
                    bAnyOpen = Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.Nodes[i]);
                }

                Module1.SDLockNode(m_pSharedDrive, tvSharedDrive.Nodes[i]);
            }

            // The tree is rebuilt, the selection cleared and the controls re-enabled only if at
            // least one node was open. Otherwise the buttons keep the state set at the start.
            if (bAnyOpen)  /* SetLockStat */
            {
                Module1.SDUpdateTree(m_pSharedDrive, this, true);

                tvSharedDrive.SelectedNode = null;

                DoLSUpdate();

                DoSetEnable(true, true, false);
            }

         
        }

        private unsafe void toolStripButtonSettings_Click(object sender, EventArgs e)
        {
            toolStripButtonSettings.Enabled = false;

            // The settings dialog's arguments are passed as they stand; the reload runs only when
            // the call returns true.
            if (Module1.LSShowSettings(m_pLSOwner, 0, 3016, 8, 0, false, true))
            {
                /*   Gespeicherte Einstellungen übernehmen, sonst schreibt das Fenster seine alte Kopie zurück   */
                Module1.LSLoadUserConfig(m_pLSOwner, m_pLSUserConfig);
                // Both the form's config and the drive's own copy are reloaded. The autostart
                // check mark and the update-menu visibility then read them.
                Module1.LSLoadUserConfig(m_pLSOwner, &m_pSharedDrive->LSUserConfig);

                toolStripMenuItemAutostart.Checked = (m_pLSUserConfig->bAutostart != 0);
                tbbtnChkUpdate.Visible = (m_pLSOwner->boSARAH == 0 && m_pSharedDrive->LSUserConfig.bChkUpdate != 0);

                DoLSUpdate();
            }

            toolStripButtonSettings.Enabled = true;
        }

        private void toolStripButtonAddTV_Click(object sender, EventArgs e)
        {
            DoAddSharedDrive();
        }

        private void toolStripButtonRmvTV_Click(object sender, EventArgs e)
        {
            DoRemoveSharedDrive();
        }

        private void toolStripButtonImportTV_Click(object sender, EventArgs e)
        {
            DoImportSharedDrive();
        }

        private void tvSharedDrive_MouseClick(object sender, MouseEventArgs e)
        {
            // The remove-drive button is enabled only while a tree node is selected.
            bool bOK = false;

            if (tvSharedDrive.SelectedNode != null)
            {
                bOK = true;
            }
            else
            {
                bOK = false;
            }

            toolStripButtonRmvTV.Enabled = bOK;
        }

        private void tmrChkButtons_Tick(object sender, EventArgs e)
        {
            // Polls every 200 ms with the same rule as tvSharedDrive_MouseClick, which catches
            // selection changes made without a click.
            tmrChkButtons.Enabled = false;

            bool bOK = false;

            if (tvSharedDrive.SelectedNode != null)
            {
                bOK = true;
            }
            else
            {
                bOK = false;
            }

            toolStripButtonRmvTV.Enabled = bOK;

            tmrChkButtons.Enabled = true;
        }

        private void contextMenuStripSharedDrive_MouseLeave(object sender, EventArgs e)
        {
            // The menu closes once the pointer leaves it, followed by a 100 ms pause.
            contextMenuStripSharedDrive.Close();

            Module1.LSSleep(100);
        }

        private void contextMenuStripTray_MouseLeave(object sender, EventArgs e)
        {
            contextMenuStripTray.Close();

            Module1.LSSleep(100);
        }

        private void tmrOnNotify_Tick(object sender, EventArgs e)
        {
            tmrOnNotify.Enabled = false;

            // The flag is cleared before DoShowNormal, so one request restores the window once.
            if (Module1.g_bDoShowNormal)
            {
                Module1.g_bDoShowNormal = false;

                DoShowNormal();
            }

            tmrOnNotify.Enabled = true;
        }

        private void lvSharedDrive_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Sorting needs an enabled, visible form and at least two items.
            if ((!m_bEnable) || (!Visible) || (lvSharedDrive == null) || (lvSharedDrive.Items == null) || lvSharedDrive.Items.Count <= 1)
                return;

            {
                uint dwType;

                // m_iCurColumn is stored as a boxed ValueType, so it is converted before each
                // numeric use.
                if (Convert.ToInt32(m_iCurColumn) < 0)
                {
                    m_iCurColumn = 0;
                }

                if (e != null)
                {
                    m_iCurColumn = e.Column;
                }
                else
                {
                    m_iCurColumn = 0;
                }

                // Every click flips the order, even when it lands on a different column than the
                // last click.
                if (lvSharedDrive.Sorting == SortOrder.Ascending)
                {
                    lvSharedDrive.Sorting = SortOrder.Descending;
                }
                else
                {
                    lvSharedDrive.Sorting = SortOrder.Ascending;
                }

                dwType = 1;

                // Column 1 uses comparer type 3, column 3 type 2, and every other column type 1.
                // Example: clicking column 3 while ascending installs a descending comparer of
                // type 2.
                switch (Convert.ToInt32(m_iCurColumn))
                {
                    case 1:
                        dwType = 3;
                        break;

                    case 3:
                        dwType = 2;
                        break;

                    default:
                        dwType = 1;
                        break;
                }

                lvSharedDrive.ListViewItemSorter = new ListViewItemComparer(e.Column, lvSharedDrive.Sorting, dwType);
            }
        }

        private unsafe void btnNews_Click(object sender, EventArgs e)
        {
            // Opens the owner's newsletter link, then pauses 100 ms.
            Module1.LSOpenLink(m_pLSOwner, Module1.XLS_TXT_NEWSLETTERLINK(m_pLSOwner), false);

            Module1.LSSleep(100);
        }

        private void toolStrip_MouseDown(object sender, MouseEventArgs e)
        {
            if (e != null && e.Button == MouseButtons.Left)
            {
                // The grab point is in toolStrip coordinates and is used by toolStrip_MouseMove to
                // drag the window.
                m_LocPoint = e.Location;
                m_bLocPointValid = true;
            }
        }

        private void toolStrip_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves the window by the pointer's offset from the grab point. Example: grabbed at
            // (100,10), pointer now at (130,5) gives Left +30 and Top −5. The strip moves with the
            // form, so the same grab point stays correct. It remains valid until the form
            // deactivates.
            if (m_bLocPointValid && e != null && e.Button == MouseButtons.Left)
            {
                /*    Drag-Position berechnen    */
                Left = Left + (e.Location.X - m_LocPoint.X);
                Top = Top + (e.Location.Y - m_LocPoint.Y);
            }
        }

        /// <summary>
        /// Minimizes into the tray: the hide shows the tray icon with its balloon
        /// (TfrmSharedDrive_VisibleChanged), and a close from there keeps the tray mode. The
        /// first Hide comes before the minimize: Mono reports no VisibleChanged for a minimized
        /// form that hides.
        /// </summary>
        private void btnMinimize_Click(object sender, EventArgs e)
        {
            m_bMinimized = true;
            m_bTrayModeActive = true;
            m_bNotifyTrayOK = true;
            Hide();

            WindowState = FormWindowState.Minimized;
            Hide();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }


        /*  Maximizes the form onDoubleclick on toolStrip  */
        private void toolStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the title strip or the title label both go to btnMaximize_Click.
            btnMaximize_Click(this, e);
        }

        private void lblTitle_DoubleClick(object sender, EventArgs e)
        {
            btnMaximize_Click(this, e);
        }

        private unsafe void SharedDriveTray_MouseClick(object sender, MouseEventArgs e)
        {
            // m_bLeftPressed also counts as a left click.
            if (m_bLeftPressed || (e != null && e.Button == MouseButtons.Left))
            {
                // Hidden also counts: maximized (no border) Mono reads no Minimized without a
                // window manager. DoShowNormal ends the tray mode, and its Activate brings the
                // window out of the iconic state a window manager gives a form shown minimized.
                if (WindowState == FormWindowState.Minimized || !Visible)
                {
                    Show();
                    WindowState = FormWindowState.Normal;
                    DoShowNormal();
                }
                else
                {
                    WindowState = FormWindowState.Minimized;
                    Hide();
                }
            }

            else if (WindowState == FormWindowState.Normal || WindowState == FormWindowState.Maximized)
            {
                // Any other button on a visible window restores the saved style and brings the
                // window forward with a 100 ms TopMost pulse. It then takes over the owner's
                // foreground handle, and the gauge handle when bOnTop is set. The old handles are
                // kept for OnClosedApp and FormClosing to restore.
                Module1.LSSetWindowStyle((HWND__*)Handle.ToPointer(), m_lOldStyle);

                if (ShowInTaskbar == false)
                {
                    ShowInTaskbar = true;
                }

                TopMost = true;
                Module1.LSSleep(100);
                TopMost = false;

                if (m_pLSUserConfig != null && m_pLSUserConfig->bOnTop != 0 && m_pLSOwner != null)
                {
                    m_hWndOldAltGauge = m_pLSOwner->hWndGauge;
                    m_pLSOwner->hWndGauge = (HWND__*)Handle.ToPointer();
                    m_pLSOwner->hWndHwnd = m_pLSOwner->hWndGauge;
                }

                if (m_pLSOwner != null)
                {
                    m_hWndParent = m_pLSOwner->hWndForeground;
                    m_pLSOwner->hWndForeground = (HWND__*)Handle.ToPointer();
                }

                m_bNotifyTrayOK = true;  /* TfrmSharedDrive_VisibleChanged() */
            }

            else if (WindowState == FormWindowState.Minimized)
            {
                // On a minimized window, a click that is not a left click opens the tray menu.
                contextMenuStripTray.Show();
            }
        }

        private void TfrmSharedDrive_Deactivate(object sender, EventArgs e)
        {
            // Losing activation ends any title-bar drag.
            m_bLocPointValid = false;
        }

        private unsafe void toolStripButtonLock_Click(object sender, EventArgs e)
        {
            toolStripButtonLockAllTV.Visible = false;
            toolStripButtonLock.Visible = false;

            // The progress bar is reset to 0 of 100 before the lock.
            progressBar.Maximum = 100;
            progressBar.Minimum = 0;
            progressBar.Step = 10;
            progressBar.Value = 0;

            DoSetEnable(false, true, false);

            // Only the selected node is locked. The rebuild and re-enable run only when SDLockNode
            // reports success.
            bool bLocked = Module1.SDLockNode(m_pSharedDrive, tvSharedDrive.SelectedNode);

            if (bLocked)
            {
                Module1.SDUpdateTree(m_pSharedDrive, this, true);

                tvSharedDrive.SelectedNode = null;

                DoLSUpdate();

                DoSetEnable(true, true, false);
            }
        }

        private void lvSharedDrive_DragOver(object sender, DragEventArgs e)
        {

        }

        private void lvSharedDrive_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void lvSharedDrive_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void lvSharedDrive_DragLeave(object sender, EventArgs e)
        {

        }

        private void lvSharedDrive_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {

        }

        private void toolStripMenuItemAddFiles_Click(object sender, EventArgs e)
        {
            DoAddFile(lvSharedDrive);
        }

        private void toolStripMenuItemAddFolder_Click(object sender, EventArgs e)
        {
            DoAddFolder(lvSharedDrive);
        }

        private void tvSharedDrive_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Marks that the coming selection came from a mouse click on a node.
            m_bValidAfterSelect = true;
        }

        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            btnClose_Click(sender, e);
        }

        private unsafe void btnCancelProgress_Click(object sender, EventArgs e)
        {
            // Both abort flags are set and running work gets 1 s to see them. Then the same
            // refresh as the update button runs. The button stays disabled meanwhile, so a second
            // click cannot repeat this.
            btnCancelProgress.Enabled = false;

            m_bGlobalAbort = true;

            if (m_pLSOwner != null)
            {
                m_pLSOwner->bAbortAll = 1;
            }

            Module1.LSSleep(1000);

            btnUpdate_Click(sender, e);

            btnCancelProgress.Enabled = true;
        }

        private unsafe void TfrmSharedDrive_VisibleChanged(object sender, EventArgs e)
        {
            string strBalloonCaption;
            string strBalloonText;

            if (m_bNotifyTrayOK == true)
            {
                // Cleared first, so each time m_bNotifyTrayOK is set only one balloon follows.
                // btnMinimize_Click and the tray click are what set it.
                m_bNotifyTrayOK = false;

                strBalloonCaption = new string(Module1.XLS_TXT_BZN_SHAREDDRIVE(m_pLSOwner));
                strBalloonText = new string(Module1.XLS_TXT_BALLOONTIP_TEXT(m_pLSOwner));

                SharedDriveTray.Visible = true;
                // The tray icon is made visible before the balloon, which is requested for 3000
                // ms.
                SharedDriveTray.ShowBalloonTip(3000, strBalloonCaption, strBalloonText, ToolTipIcon.Info);

                strBalloonCaption = null;
                strBalloonText = null;
            }
        }
    }
}
