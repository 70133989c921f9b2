using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

/// <summary>Copy, cut and paste of the file tools: the copied paths are kept in TZenritorTools.</summary>
internal unsafe partial class Module1
{
    private static List<string> SDToolsList(TZenritorTools* pZenritorTools)
    {
        return pZenritorTools != null ? LSHandleGet(pZenritorTools->hClipboard) as List<string> : null;
    }

    private static void SDToolsClear(TZenritorTools* pZenritorTools)
    {
        LSHandleFree(pZenritorTools->hClipboard);
        pZenritorTools->hClipboard = 0;
        pZenritorTools->bCut = 0;
    }

    /// <summary>True once something was copied or cut and not yet moved by a paste.</summary>
    internal static bool ToolsCanPaste(TZenritorTools* pZenritorTools)
    {
        List<string> list = SDToolsList(pZenritorTools);
        return list != null && list.Count > 0;
    }

    /// <summary>Keeps the full paths of pFiles for a paste (bCut: they move); false for an empty list.</summary>
    internal static bool SDToolsCopy(TZenritorTools* pZenritorTools, TLSStringList* pFiles, bool bCut)
    {
        List<string> list = new List<string>();
        for (uint i = 0; i < LSListCount((TLSList*)pFiles); i++)
        {
            list.Add(LSString(LSStringListItem(pFiles, i)));
        }
        SDToolsClear(pZenritorTools);
        if (list.Count > 0)
        {
            pZenritorTools->hClipboard = LSHandleAdd(list);
            pZenritorTools->bCut = (byte)(bCut ? 1 : 0);
        }
        return list.Count > 0;
    }

    /// <summary>Adds to pClashes the names a paste into the node's folder would overwrite; returns their number.</summary>
    internal static uint SDToolsGetClashes(TSharedDrive* pSharedDrive, TZenritorTools* pZenritorTools, TreeNode pTarget, TLSStringList* pClashes)
    {
        string target = SDGetNodePath(pSharedDrive, pTarget);
        List<string> list = SDToolsList(pZenritorTools);
        uint dwClashes = 0;
        if (target != null && list != null)
        {
            foreach (string src in list)
            {
                string name = Path.GetFileName(src.TrimEnd(Path.DirectorySeparatorChar));
                string dst = Path.Combine(target, name);
                if ((File.Exists(dst) || Directory.Exists(dst)) && !string.Equals(Path.GetFullPath(src), Path.GetFullPath(dst), StringComparison.OrdinalIgnoreCase))
                {
                    LSStringListAdd(pClashes, name);
                    dwClashes++;
                }
            }
        }
        return dwClashes;
    }

    /// <summary>Lets the window process its messages (a Cancel click); true once pLSOwner's bAbortAll is set (null: never).</summary>
    private static bool SDToolsAborted(TLSOwner* pLSOwner)
    {
        return pLSOwner != null && LSProcessMessages(0, 0, 0) && pLSOwner->bAbortAll != 0;
    }

    /// <summary>Copies src with all it holds to dst; false when pLSOwner's bAbortAll stops it between two files.</summary>
    internal static bool SDCopyFolder(string src, string dst, TLSOwner* pLSOwner = null)
    {
        Directory.CreateDirectory(dst);
        foreach (string f in Directory.GetFiles(src))
        {
            if (SDToolsAborted(pLSOwner))
            {
                return false;
            }
            File.Copy(f, Path.Combine(dst, Path.GetFileName(f)), true);
        }
        foreach (string d in Directory.GetDirectories(src))
        {
            if (!SDCopyFolder(d, Path.Combine(dst, Path.GetFileName(d)), pLSOwner))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Pastes the kept paths into the node's folder of an open, writable drive, overwriting clashes
    /// except the names in pSkip (may be null). A cut moves the files and empties the list.
    /// The owner's bAbortAll (Cancel) stops it between two files: false, what was copied stays.
    /// </summary>
    internal static bool SDToolsPaste(TSharedDrive* pSharedDrive, TZenritorTools* pZenritorTools, TreeNode pTarget, TLSStringList* pSkip)
    {
        string target = SDGetNodePath(pSharedDrive, pTarget);
        List<string> list = SDToolsList(pZenritorTools);
        bool bRetVal = target != null && list != null && !SDIsNodeReadOnly(pSharedDrive, pTarget);
        for (int i = 0; bRetVal && i < list.Count; i++)
        {
            string src = Path.GetFullPath(list[i]).TrimEnd(Path.DirectorySeparatorChar);
            string dst = Path.Combine(target, Path.GetFileName(src));
            sbyte* pName = LSStrDup(Path.GetFileName(src));
            bool bSkip = StringListContainsFile(null, pSkip, pName)
                || string.Equals(src, Path.GetFullPath(dst), StringComparison.OrdinalIgnoreCase)
                || (Path.GetFullPath(dst) + Path.DirectorySeparatorChar).StartsWith(src + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            LSFree(pName);
            try
            {
                if (SDToolsAborted(pSharedDrive->pLSOwner))
                {
                    bRetVal = false;
                }
                else if (!bSkip && Directory.Exists(src))
                {
                    bRetVal = SDCopyFolder(src, dst, pSharedDrive->pLSOwner);
                    if (bRetVal && pZenritorTools->bCut != 0)
                    {
                        Directory.Delete(src, true);
                    }
                }
                else if (!bSkip)
                {
                    File.Copy(src, dst, true);
                    if (pZenritorTools->bCut != 0)
                    {
                        File.Delete(src);
                    }
                }
            }
            catch (Exception ex) when (SDIsIOError(ex))
            {
                bRetVal = false;
            }
        }
        if (bRetVal && pZenritorTools->bCut != 0)
        {
            SDToolsClear(pZenritorTools);
        }
        return bRetVal;
    }
}
