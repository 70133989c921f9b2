using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using SELVONOR;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /*   Start   */

        /// <summary>
        /// Runs once after the window is shown: fills the tree, starts the timers and the notify
        /// thread (a second start's request; OnClosedApp or DoDestroy ends it) and, when bChkUpdate
        /// is set, asks the update server (a newer version is told to the user).
        /// </summary>
        private unsafe void OnStartUpTimer()
        {
            tmrStartUp.Enabled = false;

            /*  Reste des letzten Laufs entfernen  */
            DoRemoveTempFiles(true);

            /*  Umbenennen im Listenfeld (toolStripButtonRename_Click)  */
            lvSharedDrive.LabelEdit = true;

            Module1.SDUpdateTree(m_pSharedDrive, this, true);

            tvSharedDrive.SelectedNode = null;

            DoLSUpdate();

            DoSetEnable(true, true, false);

            tmrPaste.Enabled = true;
            tmrChkButtons.Enabled = true;
            tmrOnNotify.Enabled = true;
            tmrUpdate.Enabled = true;
            tmrAutoClose.Enabled = (m_dwAutoCloseDefault != 0);

            if (m_pSharedDrive->dwHandle == 0)
            {
                Module1.DoStartLSNotifyThread(m_pLSOwner, &m_pSharedDrive->dwHandle);
            }

            if (m_pSharedDrive->LSUserConfig.bChkUpdate != 0 && Module1.SDCheckForUpdate(m_pSharedDrive, false))
            {
                Module1.SDCheckForUpdate(m_pSharedDrive, true);
            }
        }

        /*   Hilfsfunktionen   */

        /// <summary>Shows the text KEY of LSTexts.txt with its placeholders filled; returns the answer.</summary>
        private unsafe int DoShowMsg(uint dwType, string szKey, params object[] args)
        {
            sbyte* pText = Module1.LSStrDup(string.Format(Module1.LSGetText(szKey), args));

            int iRetVal = Module1.LSMessageBox(m_pLSOwner, dwType, pText, 0, 0);

            Module1.LSFree(pText);

            return iRetVal;
        }

        private static TreeNode FindChildNode(TreeNode pNode, string szText)
        {
            foreach (TreeNode pChildNode in pNode.Nodes)
            {
                if (string.Equals(pChildNode.Text, szText, StringComparison.OrdinalIgnoreCase))
                {
                    return pChildNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the tree (SDUpdateTree drops every node held before) and selects again the node
        /// of the same drive and folder as pNode, or the nearest folder above it that still exists.
        /// </summary>
        internal unsafe void DoUpdateTree(TreeNode pNode)
        {
            PDriveItem* pItem = Module1.SDGetNodeItem(pNode);
            string szContainer = (pItem != null) ? Module1.LSString(pItem->szKey) : null;
            List<string> aFolders = new List<string>();

            for (; pNode != null && pNode.Parent != null; pNode = pNode.Parent)
            {
                aFolders.Insert(0, pNode.Text);
            }

            Module1.SDUpdateTree(m_pSharedDrive, this, true);

            pNode = null;

            if (szContainer != null)
            {
                sbyte* pContainer = Module1.LSStrDup(szContainer);

                pNode = Module1.SDFindDriveNode(this, pContainer);

                Module1.LSFree(pContainer);
            }

            for (int i = 0; pNode != null && i < aFolders.Count && FindChildNode(pNode, aFolders[i]) != null; ++i)
            {
                pNode = FindChildNode(pNode, aFolders[i]);
            }

            tvSharedDrive.SelectedNode = pNode;

            if (pNode == null)
            {
                DoLSUpdate();

                DoSetEnable(true, true, false);
            }
        }

        /*   Status   */

        /// <summary>
        /// Loads the folder of the selected node into lvSharedDrive (empty for a locked drive) and
        /// shows its place in lblCurPath. SubItems: size in bytes (1), type (2), changed (3), the
        /// columns lvSharedDrive_ColumnClick sorts by; the Tag is the index of the item in m_FIDFileList.
        /// </summary>
        private unsafe void DoLSUpdate()
        {
            TreeNode pNode = tvSharedDrive.SelectedNode;
            PAPMExplorerItem* pItem;
            ListViewItem pLVItem;
            bool bOpen;

            lvSharedDrive.BeginUpdate();

            lvSharedDrive.Items.Clear();

            bOpen = Module1.SDFillFileList(m_pSharedDrive, m_FIDFileList, pNode);

            for (int i = 0; bOpen && i < (int)Module1.LSListCount(m_FIDFileList); ++i)
            {
                pItem = GetExplorerItem(m_FIDFileList, i);

                pLVItem = new ListViewItem(Module1.LSString(pItem->szName));

                pLVItem.SubItems.Add(pItem->qwSize.ToString());
                pLVItem.SubItems.Add((pItem->bFolder != 0) ? Module1.LSGetText("TXT_SD_FOLDER") : Path.GetExtension(pLVItem.Text));
                pLVItem.SubItems.Add(Module1.LSString(pItem->szModified));

                pLVItem.Tag = i;

                lvSharedDrive.Items.Add(pLVItem);
            }

            lvSharedDrive.EndUpdate();

            lblCurPath.Text = (pNode != null) ? pNode.FullPath : "";
        }

        /*   Laufwerke   */

        /// <summary>
        /// A new drive: the container file is chosen (unless szContainer is given), its password
        /// is asked with GUIDlgPasswordChange (unless pPassword is given), the drive is created
        /// locked and selected.
        /// </summary>
        private unsafe void DoAddSharedDrive()
        {
            DoAddSharedDrive(null, null);
        }

        internal unsafe bool DoAddSharedDrive(string szContainer, sbyte* pPassword)
        {
            bool bRetVal;
            sbyte* pContainer;
            sbyte* pPass = pPassword;

            if (szContainer == null)
            {
                using (SaveFileDialog pDlg = new SaveFileDialog())
                {
                    pDlg.Filter = Module1.LSGetText("TXT_SD_FILTER");
                    pDlg.DefaultExt = "sdc";

                    if (pDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        szContainer = pDlg.FileName;
                    }
                }
            }

            bRetVal = (szContainer != null);

            pContainer = Module1.LSStrDup(szContainer);

            if (bRetVal && pPass == null)
            {
                pPass = (sbyte*)Module1.LSAlloc(Module1.SD_PASSWORDSIZE);

                bRetVal = Module1.SDAskPassword(m_pLSOwner, pContainer, pPass, true);
            }

            if (bRetVal)
            {
                bRetVal = Module1.SDCreateDrive(m_pSharedDrive, pContainer, pPass);

                if (!bRetVal)
                {
                    DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_CREATE_FAILED", szContainer);
                }
            }

            if (pPass != pPassword)
            {
                Module1.memset(pPass, 0, Module1.SD_PASSWORDSIZE);
                Module1.LSFree(pPass);
            }

            if (bRetVal)
            {
                Module1.SDUpdateTree(m_pSharedDrive, this, true);

                tvSharedDrive.SelectedNode = Module1.SDFindDriveNode(this, pContainer);
            }

            Module1.LSFree(pContainer);

            return bRetVal;
        }

        /// <summary>An existing container (chosen unless szContainer is given) joins the drives.</summary>
        internal unsafe bool DoImportSharedDrive(string szContainer = null)
        {
            bool bRetVal;
            sbyte* pContainer;

            if (szContainer == null)
            {
                openFileDialog.Multiselect = false;
                openFileDialog.Filter = Module1.LSGetText("TXT_SD_FILTER");

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    szContainer = openFileDialog.FileName;
                }
            }

            if (szContainer == null)
            {
                return false;
            }

            pContainer = Module1.LSStrDup(szContainer);

            bRetVal = Module1.SDImportDrive(m_pSharedDrive, pContainer);

            if (bRetVal)
            {
                Module1.SDUpdateTree(m_pSharedDrive, this, true);

                tvSharedDrive.SelectedNode = Module1.SDFindDriveNode(this, pContainer);
            }
            else
            {
                DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_NOCONTAINER", szContainer);
            }

            Module1.LSFree(pContainer);

            return bRetVal;
        }

        /// <summary>Asks (bAsk), locks the selected drive and forgets it; its container file stays.</summary>
        internal unsafe bool DoRemoveSharedDrive(bool bAsk = true)
        {
            TreeNode pNode = tvSharedDrive.SelectedNode;
            bool bRetVal;

            while (pNode != null && pNode.Parent != null)
            {
                pNode = pNode.Parent;
            }

            bRetVal = (pNode != null);

            if (bRetVal && bAsk)
            {
                bRetVal = (DoShowMsg(Module1.LS_MB_YESNO | Module1.LS_MB_ICONQUESTION, "TXT_SD_REMOVEDRIVE", pNode.Text) == (int)tag_TLSEvent.Yes);
            }

            if (bRetVal)
            {
                bRetVal = Module1.SDRemoveDrive(m_pSharedDrive, pNode);

                DoUpdateTree(null);
            }

            return bRetVal;
        }

        private unsafe void toolStripButtonUnLock_Click(object sender, EventArgs e)
        {
            TreeNode pNode = tvSharedDrive.SelectedNode;
            PDriveItem* pItem = Module1.SDGetNodeItem(pNode);
            sbyte* pPassword;

            if (pItem == null || Module1.SDIsNodeOpen(m_pSharedDrive, pNode))
            {
                return;
            }

            pPassword = (sbyte*)Module1.LSAlloc(Module1.SD_PASSWORDSIZE);

            /*  Kennwort abfragen (GUIDlgPassword), über dem Feld der Container  */
            if (Module1.SDAskPassword(m_pLSOwner, pItem->szKey, pPassword, false))
            {
                DoUnLockSharedDrive(pNode, pPassword);
            }

            Module1.memset(pPassword, 0, Module1.SD_PASSWORDSIZE);
            Module1.LSFree(pPassword);
        }

        /// <summary>Opens the node's drive with pPassword; a wrong password is refused with a message.</summary>
        internal unsafe bool DoUnLockSharedDrive(TreeNode pNode, sbyte* pPassword)
        {
            bool bRetVal = Module1.SDUnlockNode(m_pSharedDrive, pNode, pPassword);

            if (bRetVal)
            {
                DoUpdateTree(pNode);
            }
            else
            {
                DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_UNLOCK_FAILED", pNode.Text);
            }

            return bRetVal;
        }

        private unsafe void tbSharedDriveRestore_Click(object sender, EventArgs e)
        {
            TreeNode pNode = tvSharedDrive.SelectedNode;
            tag_TLSSelFil* pBackups;
            sbyte* pSelected;
            sbyte* pInfo;
            uint dwCount = 0;

            if (pNode == null)
            {
                return;
            }

            pBackups = Module1.SDListBackups(m_pSharedDrive, pNode, &dwCount);

            if (dwCount == 0)
            {
                DoShowMsg(0, "TXT_SD_NOBACKUP", pNode.Text);
            }
            else
            {
                pSelected = (sbyte*)Module1.LSAlloc(260);
                pInfo = Module1.LSStrDup(string.Format(Module1.LSGetText("TXT_SD_RESTORE_INFO"), pNode.Text));

                /*  Sicherung auswählen (neueste zuerst)  */
                using (GUIDlgListview pDlg = new GUIDlgListview(m_pLSOwner, pInfo, pBackups, dwCount, pBackups[0].szName, pSelected, 0))
                {
                    pDlg.ShowDialog();

                    if (!pDlg.m_bGlobalAbort && pSelected[0] != 0)
                    {
                        DoRestoreSharedDrive(pNode, pSelected);
                    }
                }

                Module1.LSFree(pInfo);
                Module1.LSFree(pSelected);
            }

            Module1.LSFree(pBackups);
        }

        /// <summary>Puts the backup pBackupName back as the node's drive; refused while anyone has it open.</summary>
        internal unsafe bool DoRestoreSharedDrive(TreeNode pNode, sbyte* pBackupName)
        {
            bool bRetVal = Module1.SDRestoreNode(m_pSharedDrive, pNode, pBackupName);

            if (!bRetVal)
            {
                DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_RESTORE_FAILED", pNode.Text);
            }

            DoUpdateTree(pNode);

            return bRetVal;
        }

        /// <summary>Clears the session another user holds on the selected drive (ResetSessionInfo), also a stale one.</summary>
        private unsafe void tbSharedDriveReset_Click(object sender, EventArgs e)
        {
            TreeNode pNode = tvSharedDrive.SelectedNode;

            if (Module1.SDResetNode(m_pSharedDrive, pNode))
            {
                DoUpdateTree(pNode);
            }
        }

        /*   Navigation   */

        private unsafe void tvSharedDrive_AfterSelect(object sender, TreeViewEventArgs e)
        {
            DoLSUpdate();

            DoSetEnable(true, true, Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode));
        }

        /// <summary>The expanding node's folders are read again from the working folder: new ones appear, gone ones go.</summary>
        private unsafe void tvSharedDrive_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            string szDir = Module1.SDGetNodePath(m_pSharedDrive, e.Node);
            string[] aDirs;

            m_bExpanding = true;

            if (szDir == null || !Directory.Exists(szDir))
            {
                return;
            }

            aDirs = Directory.GetDirectories(szDir);
            Array.Sort(aDirs, StringComparer.OrdinalIgnoreCase);

            for (int i = e.Node.Nodes.Count - 1; i >= 0; --i)
            {
                if (!Directory.Exists(Path.Combine(szDir, e.Node.Nodes[i].Text)))
                {
                    e.Node.Nodes.RemoveAt(i);
                }
            }

            /*  Die übrigen Knoten stehen sortiert wie aDirs: neue an ihrer Stelle einfügen  */
            for (int i = 0; i < aDirs.Length; ++i)
            {
                if (FindChildNode(e.Node, Path.GetFileName(aDirs[i])) == null)
                {
                    Module1.SDAddFolderNodes(e.Node.Nodes.Insert(Math.Min(i, e.Node.Nodes.Count), Path.GetFileName(aDirs[i])).Nodes, aDirs[i]);
                }
            }
        }

        /// <summary>A double click on a locked drive unlocks it; on an open one it just expands.</summary>
        private unsafe void tvSharedDrive_DoubleClick(object sender, EventArgs e)
        {
            if (tvSharedDrive.SelectedNode != null && !Module1.SDIsNodeOpen(m_pSharedDrive, tvSharedDrive.SelectedNode))
            {
                toolStripButtonUnLock_Click(sender, e);
            }
        }

        private void tvSharedDrive_KeyPress(object sender, KeyPressEventArgs e)
        {
            /* VK_RETURN = 13 */
            if (e.KeyChar == (char)Keys.Return)
            {
                tvSharedDrive_DoubleClick(sender, e);

                e.Handled = true;
            }
        }

        /// <summary>Up one folder.</summary>
        private void pictureBoxCurFolder_Click(object sender, EventArgs e)
        {
            if (tvSharedDrive.SelectedNode != null && tvSharedDrive.SelectedNode.Parent != null)
            {
                tvSharedDrive.SelectedNode = tvSharedDrive.SelectedNode.Parent;
            }
        }
    }
}
