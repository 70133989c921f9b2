using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using SharedDrive;

/// <summary>
/// The SharedDrive engine: the drives known to the user (setting "SharedDrives"), the tree, and the
/// sessions. An open drive is unpacked into a private working folder; its lock file
/// "&lt;container&gt;.lock" names the user who has it open, and any other user gets it read-only.
/// </summary>
internal unsafe partial class Module1
{
    /*  Hilfsfunktionen  */

    private static List<string> SDGetDriveList(TSharedDrive* pSharedDrive)
    {
        List<string> list = new List<string>();
        foreach (string s in LSGetSetting(pSharedDrive->pLSOwner, "SharedDrives", "").Split('|'))
        {
            if (s.Length > 0)
            {
                list.Add(s);
            }
        }
        return list;
    }

    /// <summary>The private working folder of a container (per user and container).</summary>
    private static string SDGetWorkDir(TSharedDrive* pSharedDrive, string container)
    {
        byte[] hash;
        using (SHA1 sha = SHA1.Create())
        {
            hash = sha.ComputeHash(Encoding.UTF8.GetBytes(container.ToLowerInvariant()));
        }
        TLSOwnerData data = GetOwnerData(pSharedDrive->pLSOwner);
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LS",
            data != null ? data.ProductID : "SharedDrive", "Drives", BitConverter.ToString(hash, 0, 8).Replace("-", ""));
    }

    private static void SDRemoveFolder(string dir)
    {
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }

    private static string SDReadLockFile(string container)
    {
        string lockFile = container + ".lock";
        string[] lines = File.Exists(lockFile) ? File.ReadAllLines(lockFile) : null;
        return lines != null && lines.Length > 0 && lines[0].Trim().Length > 0 ? lines[0].Trim() : null;
    }

    /// <summary>The drive item of the node's root (folder nodes belong to their drive).</summary>
    internal static PDriveItem* SDGetNodeItem(TreeNode pNode)
    {
        while (pNode != null && pNode.Parent != null)
        {
            pNode = pNode.Parent;
        }
        TSharedDriveItem pItem = pNode != null ? pNode.Tag as TSharedDriveItem : null;
        return pItem != null ? pItem.pDriveItem : null;
    }

    private static bool SDIsReadOnly(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo)
    {
        return pSessionInfo->bLocked != 0 && pSessionInfo->szUserLocked[0] != 0
            && !string.Equals(LSString(pSessionInfo->szUserLocked), LSOwnerUserName(pSharedDrive->pLSOwner), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Names user (cut to the field) as the one holding the session, through SetSessionLockedUser.</summary>
    private static void SDSetLockedUser(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo, string user)
    {
        sbyte* pUser = (sbyte*)LSAlloc(256);
        LSCopyText(pUser, user, 256);
        SetSessionLockedUser(pSharedDrive, pSessionInfo, pUser);
        LSFree(pUser);
    }

    /*  Laufwerke  */

    /// <summary>Creates an empty drive container under pPassword and adds it to the user's drives.</summary>
    internal static bool SDCreateDrive(TSharedDrive* pSharedDrive, sbyte* pContainer, sbyte* pPassword)
    {
        return DoSymmCryptCreate(pSharedDrive->pLSOwner, pContainer, pPassword) && SDImportDrive(pSharedDrive, pContainer);
    }

    /// <summary>Adds an existing container to the user's drives; false when the file is no container.</summary>
    internal static bool SDImportDrive(TSharedDrive* pSharedDrive, sbyte* pContainer)
    {
        bool bRetVal = SDIsContainer(pSharedDrive->pLSOwner, pContainer);
        if (bRetVal)
        {
            string container = Path.GetFullPath(LSString(pContainer));
            List<string> list = SDGetDriveList(pSharedDrive);
            if (!list.Exists(s => string.Equals(s, container, StringComparison.OrdinalIgnoreCase)))
            {
                list.Add(container);
                LSSetSetting(pSharedDrive->pLSOwner, "SharedDrives", string.Join("|", list));
            }
        }
        return bRetVal;
    }

    /// <summary>Forgets the node's drive (locked first when open); the container file stays.</summary>
    internal static bool SDRemoveDrive(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        if (pItem == null)
        {
            return false;
        }
        SDLockItem(pSharedDrive, pItem);
        string container = LSString(pItem->szKey);
        List<string> list = SDGetDriveList(pSharedDrive);
        list.RemoveAll(s => string.Equals(s, container, StringComparison.OrdinalIgnoreCase));
        LSSetSetting(pSharedDrive->pLSOwner, "SharedDrives", string.Join("|", list));
        return true;
    }

    /// <summary>The tree's root node of a container (through DoFindTreeViewNode), or null.</summary>
    internal static TreeNode SDFindDriveNode(TfrmSharedDrive pForm, sbyte* pContainer)
    {
        PDriveItem* pItem = InitDriveItem((PDriveItem*)LSAlloc((uint)sizeof(PDriveItem)));
        LSCopyText(pItem->szKey, Path.GetFullPath(LSString(pContainer)), 256);
        TreeNode pNode = pForm.DoFindTreeViewNode(pForm.m_tvSharedDrive, pItem, 1);
        LSFree(pItem);
        return pNode;
    }

    internal static void SDAddFolderNodes(TreeNodeCollection pNodes, string dir)
    {
        string[] a = Directory.GetDirectories(dir);
        Array.Sort(a, StringComparer.OrdinalIgnoreCase);
        foreach (string d in a)
        {
            SDAddFolderNodes(pNodes.Add(Path.GetFileName(d)).Nodes, d);
        }
    }

    /// <summary>
    /// Binds the drive state to the form (owner, drive items, crypter, GUI handle; so call it
    /// first), brings m_pTVFIDList in line with the settings and fills the tree: a root per drive,
    /// the folders below an open one. bRefresh reads the lock files of the closed drives again.
    /// </summary>
    internal static bool SDUpdateTree(TSharedDrive* pSharedDrive, TfrmSharedDrive pForm, bool bRefresh)
    {
        TreeView tv = pForm.m_tvSharedDrive;
        TLSList* pList = pForm.m_pTVFIDList;
        pSharedDrive->pLSOwner = pForm.m_pLSOwner;
        pSharedDrive->pTVFIDList = pList;
        if (pSharedDrive->hCrypter == 0)
        {
            pSharedDrive->hCrypter = DoSymmCryptOpen(pForm.m_pLSOwner);
        }
        if (pSharedDrive->hGUI == 0)
        {
            pSharedDrive->hGUI = LSHandleAdd(pForm);
        }

        tv.BeginUpdate();
        foreach (TreeNode pNode in tv.Nodes)
        {
            if (pNode.Tag is TSharedDriveItem)
            {
                ((TSharedDriveItem)pNode.Tag).pDriveItem = null;
            }
        }
        tv.Nodes.Clear();

        List<string> drives = SDGetDriveList(pSharedDrive);
        for (int i = (int)LSListCount(pList) - 1; i >= 0; i--)
        {
            PDriveItem* pItem = pForm.GetDriveItem(pList, i);
            string container = LSString(pItem->szKey);
            if (drives.RemoveAll(s => string.Equals(s, container, StringComparison.OrdinalIgnoreCase)) == 0)
            {
                SDLockItem(pSharedDrive, pItem);
                LSListRemove(pList, (uint)i);
                LSFree(pItem->pSessionInfo);
                LSFree(pItem);
            }
            else if (bRefresh)
            {
                SDReadSessionState(pSharedDrive, pItem->pSessionInfo);
            }
        }
        foreach (string container in drives)
        {
            PDriveItem* pItem = InitDriveItem((PDriveItem*)LSAlloc((uint)sizeof(PDriveItem)));
            LSCopyText(pItem->szName, Path.GetFileNameWithoutExtension(container), 256);
            LSCopyText(pItem->szKey, container, 256);
            pItem->pSessionInfo = (TDDSessionInfo*)LSAlloc((uint)sizeof(TDDSessionInfo));
            LSCopyText(pItem->pSessionInfo->szInfo, container, 768);
            SDReadSessionState(pSharedDrive, pItem->pSessionInfo);
            LSListAdd(pList, pItem);
        }

        for (int i = 0; i < (int)LSListCount(pList); i++)
        {
            PDriveItem* pItem = pForm.GetDriveItem(pList, i);
            TreeNode pNode = tv.Nodes.Add(LSString(pItem->szName));
            pNode.Tag = new TSharedDriveItem { pDriveItem = pItem };
            string dir = pItem->pSessionInfo->bOnAction != 0 ? SDGetWorkDir(pSharedDrive, LSString(pItem->szKey)) : null;
            if (dir != null && Directory.Exists(dir))
            {
                SDAddFolderNodes(pNode.Nodes, dir);
                pNode.Expand();
            }
        }
        tv.EndUpdate();
        return true;
    }

    /// <summary>Reads crypt state and lock file of a drive that is not open here.</summary>
    private static void SDReadSessionState(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo)
    {
        UpdateSessionCryptState(pSharedDrive->pLSOwner, pSessionInfo);
        if (pSessionInfo->bOnAction == 0)
        {
            string user = SDReadLockFile(LSString(pSessionInfo->szInfo));
            SetSessionLocked(pSharedDrive, pSessionInfo, user != null);
            pSessionInfo->szUserLocked[0] = 0;
            if (user != null)
            {
                SDSetLockedUser(pSharedDrive, pSessionInfo, user);
            }
        }
    }

    /*  Sitzungen  */

    /// <summary>
    /// The session of the node's drive while it is open here (read-only too) or held by another
    /// user (a lock file naming someone else, also a stale one), else null.
    /// </summary>
    internal static TDDSessionInfo* SDGetSessionInfo(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        return pItem != null && (pItem->pSessionInfo->bOnAction != 0 || SDIsReadOnly(pSharedDrive, pItem->pSessionInfo)) ? pItem->pSessionInfo : null;
    }

    internal static bool SDIsNodeOpen(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        TDDSessionInfo* pSessionInfo = SDGetSessionInfo(pSharedDrive, pNode);
        return pSessionInfo != null && pSessionInfo->bOnAction != 0;
    }

    /// <summary>True when the node's drive is held by another user.</summary>
    internal static bool SDIsNodeReadOnly(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        return pItem != null && SDIsReadOnly(pSharedDrive, pItem->pSessionInfo);
    }

    /// <summary>bLock: the lock file names this user; otherwise the lock file goes and the session ends.</summary>
    internal static bool SDLockSession(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo, bool bLock)
    {
        string container = LSString(pSessionInfo->szInfo);
        bool bRetVal = true;
        try
        {
            if (bLock)
            {
                File.WriteAllText(container + ".lock", LSOwnerUserName(pSharedDrive->pLSOwner) + Environment.NewLine);
                SetSessionLocked(pSharedDrive, pSessionInfo, true);
                SDSetLockedUser(pSharedDrive, pSessionInfo, LSOwnerUserName(pSharedDrive->pLSOwner));
            }
            else
            {
                if (File.Exists(container + ".lock"))
                {
                    File.Delete(container + ".lock");
                }
                SetSessionLocked(pSharedDrive, pSessionInfo, false);
                pSessionInfo->szUserLocked[0] = 0;
                SDEndSession(pSharedDrive, pSessionInfo);
            }
        }
        catch (Exception ex) when (SDIsIOError(ex))
        {
            bRetVal = false;
        }
        return bRetVal;
    }

    /// <summary>Stops the change event, forgets the key and removes the working files.</summary>
    private static void SDEndSession(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo)
    {
        SDStopWatch(pSessionInfo);
        DoSymmCryptForget(pSharedDrive->hCrypter, pSessionInfo->szInfo);
        SDRemoveFolder(SDGetWorkDir(pSharedDrive, LSString(pSessionInfo->szInfo)));
        SetSessionOnAction(pSharedDrive, pSessionInfo, false);
    }

    private static void SDStopWatch(TDDSessionInfo* pSessionInfo)
    {
        FileSystemWatcher watcher = LSHandleGet(pSessionInfo->hChangeEvent) as FileSystemWatcher;
        if (watcher != null)
        {
            watcher.Dispose();
            LSHandleFree(pSessionInfo->hChangeEvent);
        }
        pSessionInfo->hChangeEvent = 0;
    }

    /// <summary>Watches the working folder; a change sets bChangeEvent of the drive state.</summary>
    private static void SDStartWatch(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo, string dir)
    {
        IntPtr p = (IntPtr)pSharedDrive;
        FileSystemWatcher watcher = new FileSystemWatcher(dir);
        watcher.IncludeSubdirectories = true;
        watcher.Changed += (o, e) => ((TSharedDrive*)p)->bChangeEvent = 1;
        watcher.Created += (o, e) => ((TSharedDrive*)p)->bChangeEvent = 1;
        watcher.Deleted += (o, e) => ((TSharedDrive*)p)->bChangeEvent = 1;
        watcher.Renamed += (o, e) => ((TSharedDrive*)p)->bChangeEvent = 1;
        watcher.EnableRaisingEvents = true;
        pSessionInfo->hChangeEvent = LSHandleAdd(watcher);
    }

    /// <summary>
    /// Opens the node's drive with pPassword into its working folder; false on a wrong password.
    /// A drive whose lock file names another user opens read-only, else the lock names this user.
    /// A working folder left by a crashed session of this user is written back first.
    /// </summary>
    internal static bool SDUnlockNode(TSharedDrive* pSharedDrive, TreeNode pNode, sbyte* pPassword)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        if (pItem == null || pItem->pSessionInfo->bOnAction != 0)
        {
            return pItem != null;
        }
        TDDSessionInfo* pSessionInfo = pItem->pSessionInfo;
        string container = LSString(pSessionInfo->szInfo);
        string dir = SDGetWorkDir(pSharedDrive, container);
        bool bLockedHere = false;
        bool bUnpacking = false;
        SetSessionAction(pSharedDrive, pSessionInfo, true);
        bool bRetVal = DoSymmCryptUnlock(pSharedDrive->pLSOwner, pSharedDrive->hCrypter, pSessionInfo->szInfo, pPassword);
        try
        {
            if (bRetVal)
            {
                string user = SDReadLockFile(container);
                if (user != null && !string.Equals(user, LSOwnerUserName(pSharedDrive->pLSOwner), StringComparison.OrdinalIgnoreCase))
                {
                    SetSessionLocked(pSharedDrive, pSessionInfo, true);
                    SDSetLockedUser(pSharedDrive, pSessionInfo, user);
                }
                else
                {
                    /*  Arbeitsdateien eines abgebrochenen Laufs dieses Benutzers nicht verwerfen  */
                    if (user != null && Directory.Exists(dir))
                    {
                        bRetVal = DoSymmCryptEncrypt(pSharedDrive->pLSOwner, pSharedDrive->hCrypter, pSessionInfo->szInfo, dir, true);
                    }
                    bRetVal = bRetVal && (bLockedHere = SDLockSession(pSharedDrive, pSessionInfo, true));
                }
            }
            if (bRetVal)
            {
                bUnpacking = true;
                SDRemoveFolder(dir);
                Directory.CreateDirectory(dir);
                bRetVal = DoSymmCryptDecrypt(pSharedDrive->pLSOwner, pSharedDrive->hCrypter, pSessionInfo->szInfo, dir);
            }
        }
        catch (Exception ex) when (SDIsIOError(ex))
        {
            bRetVal = false;
        }
        if (bRetVal)
        {
            SetSessionOnAction(pSharedDrive, pSessionInfo, true);
            SDStartWatch(pSharedDrive, pSessionInfo, dir);
        }
        else if (bLockedHere)
        {
            SDLockSession(pSharedDrive, pSessionInfo, false);
        }
        else
        {
            DoSymmCryptForget(pSharedDrive->hCrypter, pSessionInfo->szInfo);
            if (bUnpacking)
            {
                SDRemoveFolder(dir);
            }
        }
        SetSessionAction(pSharedDrive, pSessionInfo, false);
        return bRetVal;
    }

    /// <summary>Writes an open drive back (keeping a backup) unless it is read-only, then closes it.</summary>
    private static bool SDLockItem(TSharedDrive* pSharedDrive, PDriveItem* pItem)
    {
        TDDSessionInfo* pSessionInfo = pItem->pSessionInfo;
        bool bRetVal = pSessionInfo->bOnAction != 0;
        if (bRetVal)
        {
            SetSessionAction(pSharedDrive, pSessionInfo, true);
            try
            {
                if (SDIsReadOnly(pSharedDrive, pSessionInfo))
                {
                    SDEndSession(pSharedDrive, pSessionInfo);
                }
                else
                {
                    bRetVal = DoSymmCryptEncrypt(pSharedDrive->pLSOwner, pSharedDrive->hCrypter, pSessionInfo->szInfo,
                        SDGetWorkDir(pSharedDrive, LSString(pSessionInfo->szInfo)), true) && SDLockSession(pSharedDrive, pSessionInfo, false);
                }
            }
            catch (Exception ex) when (SDIsIOError(ex))
            {
                bRetVal = false;
            }
            SetSessionAction(pSharedDrive, pSessionInfo, false);
        }
        return bRetVal;
    }

    /// <summary>Locks the node's drive: encrypted back, a backup kept, the working files removed.</summary>
    internal static bool SDLockNode(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        return pItem != null && SDLockItem(pSharedDrive, pItem);
    }

    /// <summary>
    /// Clears the session of the node's drive: one held by another user (a stale lock, the drive
    /// closed or open read-only here) loses its lock file, and the drive is closed here; a drive
    /// open by this user is written back first.
    /// </summary>
    internal static bool SDResetNode(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        TDDSessionInfo* pSessionInfo = SDGetSessionInfo(pSharedDrive, pNode);
        bool bRetVal = pSessionInfo != null;
        if (bRetVal && !SDIsReadOnly(pSharedDrive, pSessionInfo))
        {
            try
            {
                bRetVal = DoSymmCryptEncrypt(pSharedDrive->pLSOwner, pSharedDrive->hCrypter, pSessionInfo->szInfo,
                    SDGetWorkDir(pSharedDrive, LSString(pSessionInfo->szInfo)), true);
            }
            catch (Exception ex) when (SDIsIOError(ex))
            {
                bRetVal = false;
            }
        }
        return bRetVal && ResetSessionInfo(pSharedDrive, pNode);
    }

    /// <summary>Locks every open drive.</summary>
    internal static bool SDCloseVolume(TSharedDrive* pSharedDrive)
    {
        bool bRetVal = true;
        for (uint i = 0; i < LSListCount(pSharedDrive->pTVFIDList); i++)
        {
            PDriveItem* pItem = (PDriveItem*)LSListItem(pSharedDrive->pTVFIDList, i);
            if (pItem->pSessionInfo->bOnAction != 0)
            {
                bRetVal = SDLockItem(pSharedDrive, pItem) && bRetVal;
            }
        }
        return bRetVal;
    }

    /// <summary>Stops the change event of the open drives (dwEvent 0: all, else that handle only).</summary>
    internal static bool SDStopChangeEvent(TSharedDrive* pSharedDrive, uint dwEvent)
    {
        for (uint i = 0; i < LSListCount(pSharedDrive->pTVFIDList); i++)
        {
            TDDSessionInfo* pSessionInfo = ((PDriveItem*)LSListItem(pSharedDrive->pTVFIDList, i))->pSessionInfo;
            if (dwEvent == 0 || (uint)pSessionInfo->hChangeEvent == dwEvent)
            {
                SDStopWatch(pSessionInfo);
            }
        }
        return true;
    }

    /// <summary>The working folder of an open drive node or of a folder node below it; null when closed.</summary>
    internal static string SDGetNodePath(TSharedDrive* pSharedDrive, TreeNode pNode)
    {
        TDDSessionInfo* pSessionInfo = SDGetSessionInfo(pSharedDrive, pNode);
        if (pSessionInfo == null || pSessionInfo->bOnAction == 0)
        {
            return null;
        }
        List<string> parts = new List<string>();
        for (; pNode.Parent != null; pNode = pNode.Parent)
        {
            parts.Insert(0, pNode.Text);
        }
        parts.Insert(0, SDGetWorkDir(pSharedDrive, LSString(pSessionInfo->szInfo)));
        return Path.Combine(parts.ToArray());
    }

    /// <summary>Fills pFileList with one InitExplorerItem per folder, then per file of the node; false when closed.</summary>
    internal static bool SDFillFileList(TSharedDrive* pSharedDrive, TLSList* pFileList, TreeNode pNode)
    {
        while (LSListCount(pFileList) > 0)
        {
            LSFree(LSListRemove(pFileList, LSListCount(pFileList) - 1));
        }
        string dir = SDGetNodePath(pSharedDrive, pNode);
        if (dir == null || !Directory.Exists(dir))
        {
            return false;
        }
        List<FileSystemInfo> entries = new List<FileSystemInfo>(new DirectoryInfo(dir).GetDirectories());
        entries.AddRange(new DirectoryInfo(dir).GetFiles());
        foreach (FileSystemInfo info in entries)
        {
            PAPMExplorerItem* pItem = InitExplorerItem((PAPMExplorerItem*)LSAlloc((uint)sizeof(PAPMExplorerItem)));
            pItem->bFolder = (byte)(info is DirectoryInfo ? 1 : 0);
            LSCopyText(pItem->szName, info.Name, 256);
            LSCopyText(pItem->szPath, info.FullName, 511);
            LSCopyText(pItem->szModified, info.LastWriteTime.ToString("yyyy-MM-dd HH:mm"), 65);
            pItem->qwSize = info is FileInfo ? ((FileInfo)info).Length : 0;
            LSListAdd(pFileList, pItem);
        }
        return true;
    }

    /*  Wiederherstellen  */

    /// <summary>The kept backups of the node's drive, newest first, for GUIDlgListview (free with LSFree).</summary>
    internal static tag_TLSSelFil* SDListBackups(TSharedDrive* pSharedDrive, TreeNode pNode, uint* pdwCount)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        string[] a = pItem != null ? SDGetBackups(LSString(pItem->szKey)) : new string[0];
        tag_TLSSelFil* pList = (tag_TLSSelFil*)LSAlloc((uint)(a.Length * sizeof(tag_TLSSelFil)));
        for (int i = 0; i < a.Length; i++)
        {
            LSCopyText(pList[i].szName, Path.GetFileName(a[i]), 260);
            LSCopyText(pList[i].szInfo, File.GetLastWriteTime(a[i]).ToString("yyyy-MM-dd HH:mm:ss"), 260);
        }
        *pdwCount = (uint)a.Length;
        return pList;
    }

    /// <summary>
    /// Puts the backup pBackupName (a name from SDListBackups) back as the node's drive, keeping the
    /// current container as a backup; refused while the drive is open or held by anyone.
    /// </summary>
    internal static bool SDRestoreNode(TSharedDrive* pSharedDrive, TreeNode pNode, sbyte* pBackupName)
    {
        PDriveItem* pItem = SDGetNodeItem(pNode);
        if (pItem == null || pItem->pSessionInfo->bOnAction != 0 || SDReadLockFile(LSString(pItem->szKey)) != null)
        {
            return false;
        }
        TLSRestoreDDrive* pRestore = InitRestoreDDrive((TLSRestoreDDrive*)LSAlloc((uint)sizeof(TLSRestoreDDrive)));
        strcpy(pRestore->szContainer, pItem->szKey);
        LSCopyText(pRestore->szBackup, Path.Combine(Path.GetDirectoryName(LSString(pItem->szKey)), LSString(pBackupName)), 256);
        bool bRetVal = DoRestoreDDrive(pSharedDrive->pLSOwner, pRestore);
        LSFree(pRestore);
        UpdateSessionCryptState(pSharedDrive->pLSOwner, pItem->pSessionInfo);
        return bRetVal;
    }

    /*  Einstellungen  */

    /// <summary>Keeps the tray mode in the user config and the settings.</summary>
    internal static bool SDSaveTrayMode(TSharedDrive* pSharedDrive, bool bTrayMode)
    {
        pSharedDrive->LSUserConfig.bTrayMode = (byte)(bTrayMode ? 1 : 0);
        LSSetSetting(pSharedDrive->pLSOwner, "TrayMode", bTrayMode ? "1" : "0");
        return pSharedDrive->pLSOwner != null;
    }
}
