/*
 * Manages the files and folders shown in the shared drive's list view: it creates, deletes,
 * renames, copies, cuts and pastes them, and it shows properties and a find dialog. Copy and cut
 * record the selected paths in m_pZenritorTools, and DoPasteFile later hands them to DoPasteTools.
 * DoPasteTools resolves name clashes with the user, then pastes while m_bGaugeBusy blocks a second
 * paste. Dragging out of the list first copies the selection into a per-user temporary folder and
 * drags those copies; m_pLSDragList records them until DoRemoveTempFiles deletes them. After most
 * changes the tree or list is reloaded, and the affected item is selected again by name.
 */
using System;
using System.IO;
using System.Windows.Forms;

using SELVONOR;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /*   Temporäre Kopien (Ziehen)   */

        /// <summary>The user's private folder of the temporary copies of drive files.</summary>
        private unsafe string GetTempFolder()
        {
            // Builds LocalApplicationData\LS\<product string>\Temp; because the base folder is
            // LocalApplicationData, each Windows user gets a separate temporary folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LS",
                Module1.LSString(m_pProductID), "Temp");
        }

        /// <summary>
        /// Deletes szPath whether it is a folder (with its contents) or a file; a path that does
        /// not exist is ignored, and exceptions other than the two caught below still reach the
        /// caller.
        /// </summary>
        private static void DoDeletePath(string szPath)
        {
            try
            {
                if (Directory.Exists(szPath))
                {
                    Directory.Delete(szPath, true);
                }
                else if (File.Exists(szPath))
                {
                    File.Delete(szPath);
                }
            }

            /*  noch geöffnet: bleibt bis zum nächsten Aufräumen  */
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Copies a file or a whole folder (SDCopyFolder) to szDstDir; returns the copy's path.</summary>
        private static unsafe string DoCopyToFolder(string szSrc, string szDstDir)
        {
            // The copy keeps the source's last path segment, e.g. C:\a\b.txt copied to D:\t
            // becomes D:\t\b.txt.
            string szDst = Path.Combine(szDstDir, Path.GetFileName(szSrc));

            if (Directory.Exists(szSrc))
            {
                Module1.SDCopyFolder(szSrc, szDst);
            }
            else
            {
                // Only the file branch creates szDstDir itself, because File.Copy fails when the
                // target folder does not exist.
                Directory.CreateDirectory(szDstDir);

                // Overwrite is on, so a copy of the same name left in the folder is replaced
                // rather than causing an error.
                File.Copy(szSrc, szDst, true);
            }

            return szDst;
        }

        /// <summary>Removes the dragged copies (m_pLSDragList); bAll: every temporary copy.</summary>
        private unsafe void DoRemoveTempFiles(bool bAll)
        {
            for (uint i = 0; i < Module1.LSListCount((TLSList*)m_pLSDragList); ++i)
            {
                DoDeletePath(Module1.LSString(Module1.LSStringListItem(m_pLSDragList, i)));
            }

            // The list is destroyed and recreated instead of emptied, so m_pLSDragList always
            // points at a valid list that DoCopyFile can add to next.
            Module1.DestroyLSStringList(m_pLSDragList);

            m_pLSDragList = Module1.CreateLSStringList();

            if (bAll)
            {
                // With bAll the whole Temp folder goes, including the Drag subfolder and any
                // copies no longer in the list.
                DoDeletePath(GetTempFolder());
            }
        }

        /*   Hilfsfunktionen   */

        private unsafe PAPMExplorerItem* GetLVExplorerItem(ListViewItem pLVItem)
        {
            // The item's Tag must hold an int index into m_FIDFileList; any other Tag makes the
            // cast throw.
            return GetExplorerItem(m_FIDFileList, (int)pLVItem.Tag);
        }

        /// <summary>Selects the list item szName (and, bEdit, starts renaming it).</summary>
        private void DoSelectLVItem(string szName, bool bEdit)
        {
            foreach (ListViewItem pLVItem in lvSharedDrive.Items)
            {
                // Every item is visited: a matching item is selected and every other item is
                // deselected. The match ignores case, so names differing only in case all end up
                // selected.
                pLVItem.Selected = string.Equals(pLVItem.Text, szName, StringComparison.OrdinalIgnoreCase);

                if (pLVItem.Selected)
                {
                    pLVItem.Focused = true;
                    pLVItem.EnsureVisible();

                    // BeginEdit throws InvalidOperationException when LabelEdit is off, hence the
                    // extra check.
                    if (bEdit && lvSharedDrive.LabelEdit)
                    {
                        pLVItem.BeginEdit();
                    }
                }
            }
        }

        /// <summary>A name like szName that is not used in szDir yet: "name (2).ext", ...</summary>
        private static string GetNewName(string szDir, string szName)
        {
            string szNewName = szName;

            // Both files and folders count as taken. Each candidate is built from the original
            // szName, e.g. "New folder" becomes "New folder (2)", then "New folder (3)"; "a.txt"
            // becomes "a (2).txt", never "a (2) (3).txt".
            for (int i = 2; File.Exists(Path.Combine(szDir, szNewName)) || Directory.Exists(Path.Combine(szDir, szNewName)); ++i)
            {
                szNewName = Path.GetFileNameWithoutExtension(szName) + " (" + i + ")" + Path.GetExtension(szName);
            }

            return szNewName;
        }

        /*   Dateien   */

        /// <summary>
        /// Pastes the paths kept in pTools into the selected folder. Every name that is already
        /// there is asked with GUIYesNoAll (Yes/No, to all, Cancel stops before anything is done).
        /// While it copies (m_bGaugeBusy) only btnCancelProgress can be used and no second copy starts;
        /// Cancel stops it between two files.
        /// </summary>
        private unsafe bool DoPasteTools(TZenritorTools* pTools)
        {
            // Returns false at once while a paste is running, so a second call cannot start
            // another paste.
            if (m_bGaugeBusy)
            {
                return false;
            }

            TreeNode pNode = tvSharedDrive.SelectedNode;
            TLSStringList* pClashes = Module1.CreateLSStringList();
            TLSStringList* pSkip = Module1.CreateLSStringList();
            TLSErrorInf* pLSErrorInf = (TLSErrorInf*)Module1.LSAlloc((uint)sizeof(TLSErrorInf));
            tag_TLSEvent iAnswer = tag_TLSEvent.Yes;
            bool bAll = false;
            bool bRetVal = true;
            uint dwClashes;

            // Collects every pasted name already present under pNode into pClashes; dwClashes is
            // their count.
            dwClashes = Module1.SDToolsGetClashes(m_pSharedDrive, pTools, pNode, pClashes);

            // The loop ends as soon as bRetVal becomes false, i.e. on Cancel.
            for (uint i = 0; bRetVal && i < dwClashes; ++i)
            {
                // After YesToAll or NoToAll, iAnswer is kept and applied to the remaining clashes
                // without asking again.
                if (!bAll)
                {
                    sbyte* pText = Module1.LSStrDup(string.Format(Module1.LSGetText("TXT_SD_EXISTS"), Module1.LSString(Module1.LSStringListItem(pClashes, i))));

                    // Preset to Cancel, so closing the dialog without a choice cancels the whole
                    // paste.
                    pLSErrorInf->iAnswer = (int)tag_TLSEvent.Cancel;

                    using (GUIYesNoAll pDlg = new GUIYesNoAll(m_pLSOwner, pLSErrorInf, pText))
                    {
                        pDlg.ShowDialog();
                    }

                    Module1.LSFree(pText);

                    iAnswer = (tag_TLSEvent)pLSErrorInf->iAnswer;

                    bAll = (iAnswer == tag_TLSEvent.YesToAll || iAnswer == tag_TLSEvent.NoToAll);

                    // Any answer other than Yes, No or the two to-all answers counts as Cancel;
                    // nothing is pasted then.
                    bRetVal = (bAll || iAnswer == tag_TLSEvent.Yes || iAnswer == tag_TLSEvent.No);
                }

                // Names answered No or NoToAll go into pSkip, which SDToolsPaste receives; names
                // answered Yes are not listed there.
                if (iAnswer == tag_TLSEvent.No || iAnswer == tag_TLSEvent.NoToAll)
                {
                    Module1.LSStringListAdd(pSkip, Module1.LSString(Module1.LSStringListItem(pClashes, i)));
                }
            }

            if (bRetVal)
            {
                /*  Nur Abbrechen bleibt bedienbar (die Werkzeugleiste gibt die Maus frei), bis die Kopie fertig ist  */
                m_pLSOwner->bAbortAll = 0;
                m_bGaugeBusy = true;
                pnlMain.Enabled = false;
                toolStripLV.Capture = false;

                // The controls are re-enabled and m_bGaugeBusy cleared only after SDToolsPaste
                // returns, so the panel stays locked for the whole paste.
                bRetVal = Module1.SDToolsPaste(m_pSharedDrive, pTools, pNode, pSkip);

                pnlMain.Enabled = true;
                m_bGaugeBusy = false;

                // The tree is reloaded only when a paste was attempted; a cancelled paste changes
                // nothing on disk.
                DoUpdateTree(pNode);
            }

            // These buffers are freed on every path, including after Cancel.
            Module1.LSFree(pLSErrorInf);
            Module1.DestroyLSStringList(pSkip);
            Module1.DestroyLSStringList(pClashes);

            // The close request is honoured even when the paste was cancelled or failed.
            if (m_bCloseAfterCopy)
            {
                Close();
            }

            return bRetVal;
        }

        /// <summary>Copies files or folders from outside into the selected folder (through tools of its own).</summary>
        private unsafe bool DoAddPaths(string[] aPaths)
        {
            // A local tools record is used instead of m_pZenritorTools, so a copy or cut recorded
            // by DoCopyFile stays available for a later paste.
            TZenritorTools Tools = new TZenritorTools();
            TLSStringList* pPaths = Module1.CreateLSStringList();
            bool bRetVal;

            foreach (string szPath in aPaths)
            {
                Module1.LSStringListAdd(pPaths, szPath);
            }

            // Short-circuit: the paste runs only if SDToolsCopy succeeded. Passing false means the
            // outside sources are copied, not cut.
            bRetVal = Module1.SDToolsCopy(&Tools, pPaths, false) && DoPasteTools(&Tools);

            // The handle is freed whether or not the copy or paste succeeded.
            Module1.LSHandleFree(Tools.hClipboard);
            Module1.DestroyLSStringList(pPaths);

            return bRetVal;
        }

        /// <summary>Adds files (chosen with openFileDialog unless aFiles is given) to the selected folder.</summary>
        internal bool DoAddFile(ListView pLV, string[] aFiles = null)
        {
            // With no files given, the user picks them; closing the dialog leaves aFiles null, and
            // the method returns false without adding anything.
            if (aFiles == null)
            {
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = Module1.LSGetText("TXT_SD_FILTER_ALL");

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    aFiles = openFileDialog.FileNames;
                }
            }

            return aFiles != null && DoAddPaths(aFiles);
        }

        /// <summary>Adds a folder with all it holds (chosen unless szFolder is given).</summary>
        internal bool DoAddFolder(ListView pLV, string szFolder = null)
        {
            // Same pattern as DoAddFile: a cancelled folder dialog leaves szFolder null and
            // returns false.
            if (szFolder == null)
            {
                using (FolderBrowserDialog pDlg = new FolderBrowserDialog())
                {
                    if (pDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        szFolder = pDlg.SelectedPath;
                    }
                }
            }

            return szFolder != null && DoAddPaths(new string[] { szFolder });
        }

        /// <summary>Creates "New folder" in the selected folder and starts renaming it.</summary>
        internal unsafe string DoCreateFolder()
        {
            // A null path means no folder can be resolved for the selected node; then nothing is
            // created and null is returned.
            string szDir = Module1.SDGetNodePath(m_pSharedDrive, tvSharedDrive.SelectedNode);
            string szName = null;

            if (szDir != null)
            {
                // A unique name is chosen first, so CreateDirectory never lands on an existing
                // folder, e.g. a second "New folder" becomes "New folder (2)".
                szName = GetNewName(szDir, Module1.LSGetText("TXT_SD_NEWFOLDER"));

                Directory.CreateDirectory(Path.Combine(szDir, szName));

                // The tree is reloaded before the item is selected, so the new folder already
                // exists in the list when DoSelectLVItem looks for it.
                DoUpdateTree(tvSharedDrive.SelectedNode);

                DoSelectLVItem(szName, true);
            }

            return szName;
        }

        /// <summary>Creates an empty "New file.txt" in the selected folder and starts renaming it.</summary>
        internal unsafe string DoCreateFile()
        {
            string szDir = Module1.SDGetNodePath(m_pSharedDrive, tvSharedDrive.SelectedNode);
            string szName = null;

            if (szDir != null)
            {
                szName = GetNewName(szDir, Module1.LSGetText("TXT_SD_NEWFILE"));

                // The returned stream is disposed at once, which leaves an empty file with no
                // handle kept open.
                File.Create(Path.Combine(szDir, szName)).Dispose();

                DoLSUpdate();

                DoSelectLVItem(szName, true);
            }

            return szName;
        }

        /// <summary>Deletes the selected items of the list, asked first when bAsk.</summary>
        internal unsafe bool DoRemoveFile(ListView pLV, bool bAsk)
        {
            PAPMExplorerItem* pItem;
            // Without a selection the method returns false and no question is asked.
            bool bRetVal = (pLV.SelectedItems.Count > 0);

            if (bRetVal && bAsk)
            {
                bRetVal = (DoShowMsg(Module1.LS_MB_YESNO | Module1.LS_MB_ICONQUESTION, "TXT_SD_REMOVEFILES", pLV.SelectedItems.Count) == (int)tag_TLSEvent.Yes);
            }

            if (bRetVal)
            {
                // Each item is tried separately: a failure is reported with that item's name and
                // the loop goes on, so one failure makes the result false without stopping the
                // others.
                foreach (ListViewItem pLVItem in pLV.SelectedItems)
                {
                    pItem = GetLVExplorerItem(pLVItem);

                    try
                    {
                        if (pItem->bFolder != 0)
                        {
                            Directory.Delete(Module1.LSString(pItem->szPath), true);
                        }
                        else
                        {
                            File.Delete(Module1.LSString(pItem->szPath));
                        }
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_FILE_FAILED", pLVItem.Text, ex.Message);

                        bRetVal = false;
                    }
                }

                // Reloaded even after partial failure, so the list shows what really remains on
                // disk.
                DoUpdateTree(tvSharedDrive.SelectedNode);
            }

            return bRetVal;
        }

        /*  Umbenennen läuft: tmrUpdate lädt die Liste solange nicht neu  */
        private bool m_bLabelEdit;

        /// <summary>
        /// Sets the flag when renaming starts; lvSharedDrive_AfterLabelEdit clears it first thing,
        /// whatever the outcome.
        /// </summary>
        private void lvSharedDrive_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            m_bLabelEdit = true;
        }

        /// <summary>Renames the file or folder to the edited label; the list is loaded again.</summary>
        private unsafe void lvSharedDrive_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            m_bLabelEdit = false;

            ListViewItem pLVItem = lvSharedDrive.Items[e.Item];
            PAPMExplorerItem* pItem = GetLVExplorerItem(pLVItem);
            string szSrc = Module1.LSString(pItem->szPath);

            /*  Der Text wird nicht übernommen: die Liste wird neu geladen  */
            e.CancelEdit = true;

            // Label is null when the user cancels the edit; an unchanged name also returns without
            // touching the disk.
            if (string.IsNullOrEmpty(e.Label) || e.Label == pLVItem.Text)
            {
                return;
            }

            try
            {
                // Reporting invalid characters as an ArgumentException lets them reach the same
                // catch and message as the IO errors below.
                if (e.Label.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ArgumentException(Module1.LSGetText("TXT_SD_BADNAME"));
                }

                if (pItem->bFolder != 0)
                {
                    // The new name stays in the same parent folder; Move throws IOException when
                    // that name already exists, and the catch below reports it.
                    Directory.Move(szSrc, Path.Combine(Path.GetDirectoryName(szSrc), e.Label));
                }
                else
                {
                    File.Move(szSrc, Path.Combine(Path.GetDirectoryName(szSrc), e.Label));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                DoShowMsg(Module1.LS_MB_ICONERROR, "TXT_SD_FILE_FAILED", pLVItem.Text, ex.Message);
            }

            // Reloaded after success and failure alike. If the rename failed, usually no item
            // carries e.Label, so selecting it just clears the selection.
            DoUpdateTree(tvSharedDrive.SelectedNode);

            DoSelectLVItem(e.Label, false);
        }

        /// <summary>
        /// Keeps the selected items for a paste (bCut: they move); bDrag instead makes temporary
        /// copies of them for dragging out (m_pLSDragList).
        /// </summary>
        internal unsafe bool DoCopyFile(ListView pLV, bool bCut, bool bDrag)
        {
            TLSStringList* pFiles = Module1.CreateLSStringList();
            // Drag copies go to the Drag subfolder of the per-user temporary folder, the folder
            // DoRemoveTempFiles(true) deletes as a whole.
            string szDragDir = Path.Combine(GetTempFolder(), "Drag");
            bool bRetVal;

            foreach (ListViewItem pLVItem in pLV.SelectedItems)
            {
                string szPath = Module1.LSString(GetLVExplorerItem(pLVItem)->szPath);

                if (bDrag)
                {
                    // In drag mode each item is copied immediately and the copy's path, not the
                    // source path, is added to m_pLSDragList.
                    Module1.LSStringListAdd(m_pLSDragList, DoCopyToFolder(szPath, szDragDir));
                }
                else
                {
                    Module1.LSStringListAdd(pFiles, szPath);
                }
            }

            if (bDrag)
            {
                // Drag success only means the list is not empty; DoDragFiles empties it first, so
                // the count reflects this drag alone.
                bRetVal = (Module1.LSListCount((TLSList*)m_pLSDragList) > 0);
            }
            else
            {
                // The source paths are stored in m_pZenritorTools with the cut flag, for a later
                // DoPasteFile.
                bRetVal = Module1.SDToolsCopy(m_pZenritorTools, pFiles, bCut);
            }

            // pFiles is freed in both modes, even though only the copy/cut branch fills it.
            Module1.DestroyLSStringList(pFiles);

            return bRetVal;
        }

        internal unsafe bool DoPasteFile(ListView pLV)
        {
            return DoPasteTools(m_pZenritorTools);
        }

        /// <summary>Dragging selected items out of the list drags temporary copies of them.</summary>
        private unsafe void DoDragFiles(MouseEventArgs e)
        {
            string[] aFiles;

            // No drag starts until the pointer leaves the system drag rectangle around the press
            // point, e.g. with a 4x4 size a move of (3,3) is ignored but (4,0) starts it.
            if (!m_bMouseDown || e.Button != MouseButtons.Left || lvSharedDrive.SelectedItems.Count == 0
                || (Math.Abs(e.X - m_xDown) < SystemInformation.DragSize.Width && Math.Abs(e.Y - m_yDown) < SystemInformation.DragSize.Height))
            {
                return;
            }

            // Cleared so one mouse press starts at most one drag.
            m_bMouseDown = false;

            // Copies from the previous drag are deleted first; bAll false keeps the rest of the
            // temporary folder.
            DoRemoveTempFiles(false);

            if (DoCopyFile(lvSharedDrive, false, true))
            {
                aFiles = new string[Module1.LSListCount((TLSList*)m_pLSDragList)];

                for (uint i = 0; i < aFiles.Length; ++i)
                {
                    aFiles[i] = Module1.LSString(Module1.LSStringListItem(m_pLSDragList, i));
                }

                // Only a copy effect is offered; the temporary copies stay on disk after the drop
                // until the next drag or a full cleanup.
                lvSharedDrive.DoDragDrop(new DataObject(DataFormats.FileDrop, aFiles), DragDropEffects.Copy);
            }
        }

        /// <summary>Into a folder, or the file in the drive's working folder is opened with the opener.</summary>
        private unsafe void lvSharedDrive_DoubleClick(object sender, EventArgs e)
        {
            ListViewItem pLVItem = GetFirstSelcted(lvSharedDrive);
            TreeNode pNode = tvSharedDrive.SelectedNode;
            PAPMExplorerItem* pItem;

            if (pLVItem == null || pNode == null)
            {
                return;
            }

            pItem = GetLVExplorerItem(pLVItem);

            if (pItem->bFolder != 0)
            {
                // The node is expanded first so its child nodes exist for FindChildNode; if no
                // child matches, the current node stays selected.
                pNode.Expand();

                tvSharedDrive.SelectedNode = FindChildNode(pNode, pLVItem.Text) ?? pNode;
            }
            else
            {
                // Files are handed to LSOpenLink with the item's full path.
                Module1.LSOpenLink(m_pLSOwner, pItem->szPath, false);
            }
        }

        /*   Kontextmenü   */

        private void contextMenuStripSharedDrive_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The menu is closed before the action runs, so it is no longer open while any dialog
            // the action shows is up.
            contextMenuStripSharedDrive.Close();

            if (e.ClickedItem == toolStripMenuItemCopy)
            {
                DoCopyFile(lvSharedDrive, false, false);
            }
            else if (e.ClickedItem == toolStripMenuItemCut)
            {
                DoCopyFile(lvSharedDrive, true, false);
            }
            else if (e.ClickedItem == toolStripMenuItemPaste)
            {
                DoPasteFile(lvSharedDrive);
            }
            else if (e.ClickedItem == toolStripMenuItemDel)
            {
                DoRemoveFile(lvSharedDrive, true);
            }
            else if (e.ClickedItem == toolStripMenuItemRename)
            {
                // Rename reuses the toolbar button's handler.
                toolStripButtonRename_Click(sender, e);
            }
            else if (e.ClickedItem == toolStripMenuItemNewFolder)
            {
                DoCreateFolder();
            }
            else if (e.ClickedItem == toolStripMenuItemNewFile)
            {
                DoCreateFile();
            }
            else if (e.ClickedItem == toolStripMenuItemProperties)
            {
                DoShowProperties();
            }
            else if (e.ClickedItem == toolStripMenuItemSelectAll)
            {
                DoSelectAllLVItems();
            }
            else if (e.ClickedItem == toolStripMenuItemFind)
            {
                DoFindFile();
            }
        }

        /// <summary>Name, place, size (a folder's with all it holds) and change time of the first selected item.</summary>
        private unsafe void DoShowProperties()
        {
            ListViewItem pLVItem = GetFirstSelcted(lvSharedDrive);
            PAPMExplorerItem* pItem;
            long qwSize = 0;

            if (pLVItem == null)
            {
                return;
            }

            pItem = GetLVExplorerItem(pLVItem);

            if (pItem->bFolder != 0)
            {
                // A folder's size is the sum of all files in every subfolder, computed anew each
                // time; a file's size comes from the stored item.
                foreach (FileInfo pInfo in new DirectoryInfo(Module1.LSString(pItem->szPath)).GetFiles("*", SearchOption.AllDirectories))
                {
                    qwSize += pInfo.Length;
                }
            }
            else
            {
                qwSize = pItem->qwSize;
            }

            // lblCurPath's text is given as the item's place.
            DoShowMsg(0, "TXT_SD_PROPERTIES", pLVItem.Text, lblCurPath.Text, qwSize, Module1.LSString(pItem->szModified));
        }

        /// <summary>
        /// Lists every file below the selected folder in GUIDlgListview; the chosen one is shown:
        /// its folder is selected in the tree and the file in the list.
        /// </summary>
        private unsafe void DoFindFile()
        {
            string szDir = Module1.SDGetNodePath(m_pSharedDrive, tvSharedDrive.SelectedNode);
            // All files under the selected folder, recursively; without a path the array is empty
            // and the method returns at once.
            string[] aFiles = (szDir != null) ? Directory.GetFiles(szDir, "*", SearchOption.AllDirectories) : new string[0];
            tag_TLSSelFil* pList;
            sbyte* pSelected;
            sbyte* pInfo;

            if (aFiles.Length == 0)
            {
                return;
            }

            Array.Sort(aFiles, StringComparer.OrdinalIgnoreCase);

            // One block holds an entry for every file; it is freed after the dialog closes.
            pList = (tag_TLSSelFil*)Module1.LSAlloc((uint)(aFiles.Length * sizeof(tag_TLSSelFil)));

            for (int i = 0; i < aFiles.Length; ++i)
            {
                Module1.LSCopyText(pList[i].szName, aFiles[i].Substring(szDir.Length).TrimStart(Path.DirectorySeparatorChar), 260);
                // The info column holds the file's last write time, formatted like 2000-01-31
                // 14:05.
                Module1.LSCopyText(pList[i].szInfo, File.GetLastWriteTime(aFiles[i]).ToString("yyyy-MM-dd HH:mm"), 260);
            }

            pSelected = (sbyte*)Module1.LSAlloc(260);
            pInfo = Module1.LSStrDup(string.Format(Module1.LSGetText("TXT_SD_FIND_INFO"), lblCurPath.Text));

            // The first sorted entry is passed as the initial choice; the dialog writes the chosen
            // name into pSelected.
            using (GUIDlgListview pDlg = new GUIDlgListview(m_pLSOwner, pInfo, pList, (uint)aFiles.Length, pList[0].szName, pSelected, 0))
            {
                pDlg.ShowDialog();

                // A name is used only if the dialog was not aborted and something was written into
                // pSelected.
                if (!pDlg.m_bGlobalAbort && pSelected[0] != 0)
                {
                    DoShowFoundFile(Module1.LSString(pSelected));
                }
            }

            Module1.LSFree(pInfo);
            Module1.LSFree(pSelected);
            Module1.LSFree(pList);
        }

        private void DoShowFoundFile(string szRelPath)
        {
            // The relative path from DoFindFile is split into folder names followed by the file
            // name.
            string[] aParts = szRelPath.Split(Path.DirectorySeparatorChar);
            TreeNode pNode = tvSharedDrive.SelectedNode;

            // Walks down from the selected node, expanding each level, e.g. sub\deep\a.txt takes
            // two steps and then selects a.txt; if a folder node is not found, pNode becomes null
            // and nothing is selected.
            for (int i = 0; pNode != null && i < aParts.Length - 1; ++i)
            {
                pNode.Expand();

                pNode = FindChildNode(pNode, aParts[i]);
            }

            if (pNode != null)
            {
                tvSharedDrive.SelectedNode = pNode;

                DoSelectLVItem(aParts[aParts.Length - 1], false);
            }
        }
    }
}
