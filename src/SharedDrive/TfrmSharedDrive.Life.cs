using System;
using System.Drawing;
using System.Windows.Forms;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// Only the LS messages posted to this window are handled here (true); every other message
        /// goes on to the base window procedure. 2035 shows the window (a second start).
        /// </summary>
        private bool OnMsgApp(Message m)
        {
            bool bRetValue = false;

            switch (m.Msg)
            {
                case 2035:  /*  LS: Fenster normal anzeigen  */
                    DoShowNormal();
                    bRetValue = true;
                    break;

                default:
                    bRetValue = false;
                    break;
            }

            return bRetValue;
        }

        /// <summary>
        /// Restores the saved geometry, the menu states and the tray mode, then starts tmrStartUp,
        /// which fills the tree once the window is up.
        /// </summary>
        private unsafe void OnShowApp()
        {
            int iLeft, iTop, iWidth, iHeight;

            // The owner's window is this one: the LS messages (2035 from a second start) go here.
            m_pLSOwner->hWindow = (HWND__*)Handle.ToPointer();

            /*   Rahmen und Fensterstil merken (Rückkehr aus dem Tray / Maximieren)   */
            m_FormBorderStyle = FormBorderStyle;
            m_lOldStyle = CreateParams.Style;

            /***  Fenstergeometrie wiederherstellen   */
            // Manual: a new handle (ShowInTaskbar) keeps the place instead of a default one.
            StartPosition = FormStartPosition.Manual;
            iWidth = Module1.LSGetSettingInt(m_pLSOwner, "WindowWidth", 0);
            iHeight = Module1.LSGetSettingInt(m_pLSOwner, "WindowHeight", 0);

            // Nothing is restored before the first APMSaveWindowRect, so the layout size stays.
            if (iWidth > 0 && iHeight > 0)
            {
                iLeft = Module1.LSGetSettingInt(m_pLSOwner, "WindowLeft", Left);
                iTop = Module1.LSGetSettingInt(m_pLSOwner, "WindowTop", Top);

                Bounds = new Rectangle(iLeft, iTop, iWidth, iHeight);
            }

            if (Module1.LSGetSettingInt(m_pLSOwner, "WindowMaximized", 0) != 0)
            {
                btnMaximize_Click(this, null);
            }

            toolStripMenuItemAutostart.Checked = (m_pLSUserConfig->bAutostart != 0);

            DoShowServiceItems();

            /***  Als Administrator / als Benutzer neu starten: wie OnReg, nur mit Erhöhung   */
            tbbtnRunAsAdmin.Visible = (m_pSharedDrive->bSharedDriveRec == 0 && Module1.LSIsElevationAvailable(m_pLSOwner));
            tbbtnRunAsUser.Visible = (m_pSharedDrive->bSharedDriveRec != 0 && Module1.LSIsElevationAvailable(m_pLSOwner));

            /***  Nach Aktualisierungen suchen: wie OnReg   */
            tbbtnChkUpdate.Visible = (m_pLSOwner->boSARAH == 0 && m_pSharedDrive->LSUserConfig.bChkUpdate != 0);

            /***  Schließen-Intervall (Sekunden, 0 = aus)   */
            m_dwAutoCloseDefault = (uint)Math.Max(0, Module1.LSGetSettingInt(m_pLSOwner, "AutoClose", 0));
            m_dwAutoClose = m_dwAutoCloseDefault;

            /***  Tray-Modus wiederherstellen   */
            m_bDefTrayModeActive = (m_pSharedDrive->LSUserConfig.bTrayMode != 0);
            m_bTrayModeActive = m_bDefTrayModeActive;

            if (m_bTrayModeActive)
            {
                m_bMinimized = true;

                SharedDriveTray.Visible = true;

                ShowInTaskbar = false;
                WindowState = FormWindowState.Minimized;
                Hide();
            }

            tmrStartUp.Enabled = true;
        }

        /// <summary>
        /// Brings the window back from the tray or the task bar; the message filter (2035) and
        /// tmrOnNotify (a second start) call it.
        /// </summary>
        public unsafe bool DoShowNormal()
        {
            bool bRetValue = true;

            // The view is refreshed on the next activation when the window was out of sight.
            if (!Visible || WindowState == FormWindowState.Minimized || m_bTrayModeActive)
            {
                m_bOnShowFromTray = true;
            }

            m_bValidAfterSelect = false;

            Show();

            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            m_bMinimized = false;
            m_bTrayModeActive = false;

            Module1.LSSetWindowStyle((HWND__*)Handle.ToPointer(), m_lOldStyle);

            if (ShowInTaskbar == false)
            {
                ShowInTaskbar = true;
            }

            /*   kurz TopMost: nach vorne holen   */
            TopMost = true;
            Activate();
            TopMost = false;

            if (m_pLSOwner != null)
            {
                m_pLSOwner->hWndForeground = (HWND__*)Handle.ToPointer();
            }

            return bRetValue;
        }

        /// <summary>
        /// Releases what the constructor made: the components (timers, tray icon), the lists, the
        /// drive state, the skin, the strings and the owner reference. Called from Dispose.
        /// </summary>
        private unsafe void DoDestroy()
        {
            int i;

            if (components != null)
            {
                components.Dispose();
            }

            components = null;

            // Mono's NotifyIcon does not join components; left to its finalizer it fails at exit.
            if (SharedDriveTray != null)
            {
                SharedDriveTray.Dispose();
            }

            m_tvSharedDrive = null;

            if (m_pTVFIDList != null)
            {
                // Each drive item holds its session info, which goes with it.
                for (i = 0; i < (int)Module1.LSListCount(m_pTVFIDList); ++i)
                {
                    Module1.LSFree(GetDriveItem(m_pTVFIDList, i)->pSessionInfo);
                }

                Module1.DestroyLSList(m_pTVFIDList, true);
            }

            m_pTVFIDList = null;

            if (m_FIDFileList != null)
            {
                Module1.DestroyLSList(m_FIDFileList, true);
            }

            m_FIDFileList = null;

            if (m_pLSDragList != null)
            {
                Module1.DestroyLSStringList(m_pLSDragList);
            }

            m_pLSDragList = null;

            if (m_pZenritorTools != null)
            {
                Module1.LSHandleFree(m_pZenritorTools->hClipboard);

                Module1.LSFree(m_pZenritorTools);
            }

            m_pZenritorTools = null;

            if (m_pSharedDrive != null)
            {
                /*   Notification-Thread, falls das Fenster ohne Schließen freigegeben wird   */
                Module1.DoCloseLSNotifyThread(m_pLSOwner, &m_pSharedDrive->dwHandle);

                /*   Fenster-Handle der Engine (SDUpdateTree)   */
                Module1.LSHandleFree(m_pSharedDrive->hGUI);

                Module1.LSFree(m_pSharedDrive);
            }

            m_pSharedDrive = null;

            if (m_pLSSkin != null)
            {
                Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign);

                Module1.LSFree(m_pLSSkin);
            }

            m_pLSSkin = null;

            if (m_pLSUserConfig != null)
            {
                Module1.LSFree(m_pLSUserConfig);
            }

            m_pLSUserConfig = null;

            Module1.LSFree(m_pProductID);
            m_pProductID = null;

            Module1.LSFree(m_pUsrNam);
            m_pUsrNam = null;

            if (m_pLSOwner != null)
            {
                Module1.FreeLSOwner(m_pLSOwner);
            }

            m_pLSOwner = null;
        }

        /// <summary>
        /// Writes the normal (not minimized or maximized) bounds and the maximized state into the
        /// settings; OnShowApp reads them back. Maximized ("[ ]", no border) is told apart from
        /// WindowState, which the close has set to minimized.
        /// </summary>
        private unsafe void APMSaveWindowRect()
        {
            Rectangle rcWindow;
            bool bMaximized = (FormBorderStyle == FormBorderStyle.None);

            if (bMaximized)
            {
                rcWindow = m_rcNormal;
            }
            else if (WindowState == FormWindowState.Normal)
            {
                rcWindow = Bounds;
            }
            else
            {
                rcWindow = RestoreBounds;
            }

            if (rcWindow.Width > 0 && rcWindow.Height > 0)
            {
                Module1.LSSetSetting(m_pLSOwner, "WindowLeft", rcWindow.Left.ToString());
                Module1.LSSetSetting(m_pLSOwner, "WindowTop", rcWindow.Top.ToString());
                Module1.LSSetSetting(m_pLSOwner, "WindowWidth", rcWindow.Width.ToString());
                Module1.LSSetSetting(m_pLSOwner, "WindowHeight", rcWindow.Height.ToString());
            }

            Module1.LSSetSetting(m_pLSOwner, "WindowMaximized", bMaximized ? "1" : "0");
        }

        private void TfrmSharedDrive_Activated(object sender, EventArgs e)
        {
            /*   Benutzeraktivität: Schließen-Intervall neu beginnen   */
            m_dwAutoClose = m_dwAutoCloseDefault;

            // After a show from the tray the drives may have changed meanwhile; tmrUpdate
            // refreshes the view on its next tick.
            if (m_bOnShowFromTray)
            {
                m_bOnShowFromTray = false;
                m_bOnMsgUpdate = true;
            }
        }

        private unsafe void tmrUpdate_Tick(object sender, EventArgs e)
        {
            // Stopped while it works, like tmrPaste, so a slow refresh never piles up ticks.
            tmrUpdate.Enabled = false;

            // A refresh is due after a show from the tray or when the files of an open drive
            // changed (the engine's watcher sets bChangeEvent). While a name is edited the reload
            // would end the edit, so it waits (bChangeEvent stays set).
            if (!m_bLabelEdit && (m_bOnMsgUpdate || m_pSharedDrive->bChangeEvent != 0))
            {
                m_bOnMsgUpdate = false;
                m_pSharedDrive->bChangeEvent = 0;

                DoLSUpdate();

                DoSetEnable(true, true, Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode));
            }

            tmrUpdate.Enabled = true;
        }

        /// <summary>
        /// Counts m_dwAutoClose down once a second from m_dwAutoCloseDefault (activation starts it
        /// again); at zero the window closes as by its close button. A default of 0 means off.
        /// </summary>
        private void tmrAutoClose_Tick(object sender, EventArgs e)
        {
            if (m_dwAutoCloseDefault == 0)
            {
                return;
            }

            if (m_dwAutoClose > 0)
            {
                --m_dwAutoClose;
            }

            if (m_dwAutoClose == 0)
            {
                m_dwAutoClose = m_dwAutoCloseDefault;

                btnClose_Click(sender, e);
            }
        }

        /// <summary>
        /// Toggles maximized and normal; maximized the window has no border and fills the working
        /// area, normal gets its border and its normal bounds back. The bounds are set here, not
        /// through WindowState: without a window manager it never reads Maximized, and a window
        /// manager keeps a borderless window of the screen's size from shrinking again.
        /// </summary>
        private void btnMaximize_Click(object sender, EventArgs e)
        {
            if (FormBorderStyle == FormBorderStyle.None)
            {
                FormBorderStyle = m_FormBorderStyle;
                Bounds = m_rcNormal;
            }
            else
            {
                m_FormBorderStyle = FormBorderStyle;
                m_rcNormal = Bounds;

                FormBorderStyle = FormBorderStyle.None;

                Bounds = Screen.FromControl(this).WorkingArea;
            }
        }

        private void SharedDriveTray_MouseDown(object sender, MouseEventArgs e)
        {
            // SharedDriveTray_MouseClick reads this to tell a left click (show/hide) from others.
            m_bLeftPressed = (e != null && e.Button == MouseButtons.Left);
        }

        /// <summary>
        /// Sets the tree buttons (bTV) and the list buttons (bLV) by the state of the selected
        /// drive: bOpen says it is open; read-only and the selections are read here.
        /// </summary>
        private unsafe void DoSetEnable(bool bTV, bool bLV, bool bOpen)
        {
            bool bReadOnly, bTVSelected, bLVSelected, bAnyOpen;
            int i;

            TreeNode pNode = tvSharedDrive.SelectedNode;

            bTVSelected = (pNode != null);

            // Read-only only matters for an open drive.
            bReadOnly = bOpen && Module1.SDIsNodeReadOnly(m_pSharedDrive, pNode);

            if (bTV)
            {
                bAnyOpen = bOpen;

                for (i = 0; i < tvSharedDrive.Nodes.Count && !bAnyOpen; ++i)
                {
                    bAnyOpen = Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.Nodes[i]);
                }

                toolStripButtonAddTV.Enabled = true;
                toolStripButtonImportTV.Enabled = true;
                toolStripButtonRmvTV.Enabled = bTVSelected;

                toolStripButtonUnLock.Enabled = (bTVSelected && !bOpen);
                toolStripButtonLock.Enabled = (bTVSelected && bOpen);
                toolStripButtonLockAllTV.Enabled = bAnyOpen;
                toolStripButtonChgPass.Enabled = (bTVSelected && bOpen && !bReadOnly);
                tbSharedDriveRestore.Enabled = (bTVSelected && !bOpen);
                /*   Zurücksetzen: nur eine Sitzung eines anderen Benutzers (auch verwaist)   */
                tbSharedDriveReset.Enabled = (bTVSelected && Module1.SDIsNodeReadOnly(m_pSharedDrive, pNode));

                toolStripButtonUnLock.Visible = toolStripButtonUnLock.Enabled;
                toolStripButtonLock.Visible = toolStripButtonLock.Enabled;
                toolStripButtonLockAllTV.Visible = toolStripButtonLockAllTV.Enabled;
                toolStripButtonChgPass.Visible = toolStripButtonChgPass.Enabled;
            }

            if (bLV)
            {
                bLVSelected = (lvSharedDrive.SelectedItems != null && lvSharedDrive.SelectedItems.Count > 0);

                DoSetEnableLV(bLVSelected, bOpen, bReadOnly);

                /*   Umbenennen (BeginEdit) nur auf einem beschreibbaren Laufwerk   */
                lvSharedDrive.LabelEdit = (bOpen && !bReadOnly);
            }
        }

        /// <summary>An item ID list of iSize bytes from LSAlloc, all zero; freed with LSFree.</summary>
        public unsafe _ITEMIDLIST* CreatePIDL(int iSize)
        {
            _ITEMIDLIST* pidItem;

            pidItem = (_ITEMIDLIST*)Module1.LSAlloc((uint)iSize);

            if (pidItem != null)
            {
                Module1.memset(pidItem, 0, (uint)iSize);
            }

            return pidItem;
        }

        /// <summary>
        /// Adds the item of this node to pLSList, then walks the children depth-first. For dwType
        /// 1 the item is the node's PDriveItem, a copy of it when bOwnAlloc (the list owns it).
        /// </summary>
        public static unsafe void SetRecursive(TreeNode treeNode, TLSList* pLSList, uint dwType, bool bOwnAlloc)
        {
            TSharedDriveItem pItemTag = null;
            PDriveItem* pItem;

            System.Collections.IEnumerator aNodeEnum = null;
            TreeNode pChildNode = null;

            if (treeNode == null || pLSList == null || (dwType == 0))
            {
                return;
            }

            switch (dwType)
            {
                case 1:
                    {
                        pItemTag = treeNode.Tag as TSharedDriveItem;

                        if (pItemTag != null && pItemTag.pDriveItem != null)
                        {
                            if (bOwnAlloc)
                            {
                                pItem = (PDriveItem*)Module1.LSAlloc((uint)sizeof(PDriveItem));

                                Module1.memcpy(pItem, pItemTag.pDriveItem, (uint)sizeof(PDriveItem));
                            }
                            else
                            {
                                pItem = pItemTag.pDriveItem;
                            }

                            Module1.LSListAdd(pLSList, pItem);
                        }
                    }
                    break;

                default:
                    break;
            }

            aNodeEnum = treeNode.Nodes.GetEnumerator();

            while (aNodeEnum.MoveNext())
            {
                pChildNode = (TreeNode)aNodeEnum.Current;

                SetRecursive(pChildNode, pLSList, dwType, bOwnAlloc);
            }
        }
    }
}
