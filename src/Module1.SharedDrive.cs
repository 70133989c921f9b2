/*
 * Static helpers that connect WinForms tree and list views to native settings and shared-drive
 * records held through raw pointers. Tree helpers walk the top-level nodes of a view and recurse
 * into child nodes, reading the TreeNode.Tag objects that carry native data. The clear helpers
 * dispose those Tag objects first and only then empty the view, since after Nodes.Clear the
 * objects could no longer be reached through the nodes. Other helpers check their pointer
 * arguments and forward to GUI or SD functions through the settings handle hSettings or the GUI
 * handle hGUI. The Init, Destroy and Delete helpers set up and release native records by writing
 * fixed byte offsets, and the session setters change TDDSessionInfo fields in place.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

unsafe partial class Module1
{
    
    /// <summary>
    /// Passes each top-level node to SetRecursive once, in tree order. Nodes below the top level are only
    /// reached if SetRecursive walks them.
    /// </summary>
    internal static void FillListFromTreeView(TGUIProp* e, TreeView treeView, TLSList* pLSList, uint dwType, [MarshalAs(UnmanagedType.U1)] bool bOwnAlloc)
    {
        IEnumerator enumerator = null;
        TreeNode node = null;
        // treeView must not be null, because its Nodes collection is read with no check.
        enumerator = treeView.Nodes.GetEnumerator();
        try
        {
            while ( enumerator!=null && enumerator.MoveNext() )
            {
                node = (TreeNode)enumerator.Current;
                // SetRecursive gets the same list, type and ownership flag for every node, so all
                // top-level nodes feed the same pLSList.
                SharedDrive.TfrmSharedDrive.SetRecursive(node, pLSList, dwType, bOwnAlloc);
            }
        }
        finally
        {
        }
    }

    
    /// <summary>
    /// Tests one node and then its children, depth first. A node counts only when it is checked,
    /// its Tag is a valid TABYLogonAccountsItem and that item has account data. In that case
    /// *pbChecked becomes true and *pbResult takes the test result. Unchecked or invalid nodes
    /// leave both outputs alone, but their children are still visited. Once *pbResult is false the
    /// child loop stops, and because the callers loop on the same flag, the whole walk ends there.
    /// A Tag of another type makes the cast throw.
    /// </summary>
    internal static void CheckLogonAccountNode(TGUIProp* e, TreeNode treeNode, bool* pbResult, bool* pbChecked)
    {
        TABYLogonAccountsItem accountItem = null;
        IEnumerator enumerator = null;
        TAPMLogonAccounts* pAPMLogonAccounts;
        TreeNode childNode = null;
        if (treeNode != null && pbResult != null && pbChecked != null)
        {
            accountItem = null;
            accountItem = ((TABYLogonAccountsItem)treeNode.Tag);
            if (treeNode.Checked && accountItem != null && accountItem.bValid)
            {
                pAPMLogonAccounts = accountItem.pAPMLogonAccounts;
                if ((pAPMLogonAccounts != null))
                {
                    *pbChecked = true;
                    // If bit 0 of this flag word is clear, the account fails at once. If it is
                    // set, the result is the negation of GUIIsLogonJobExcluded.
                    if ((pAPMLogonAccounts->dwFlags & 1) != 0)
                    {
                        *pbResult = !GUIIsLogonJobExcluded(e->hSettings, pAPMLogonAccounts->szAccount);
                    }
                    else
                    {
                        *pbResult = false;
                    }
                }
            }
            enumerator = treeNode.Nodes.GetEnumerator();
            try
            {
                // Reads the bool as a byte and requires exactly 1, so the walk goes on only while
                // the result is still true.
                while ((*(byte*)pbResult == 1) && enumerator!=null && enumerator.MoveNext())
                {
                    childNode = (TreeNode)enumerator.Current;
                    CheckLogonAccountNode(e, childNode, pbResult, pbChecked);
                }
            }
            finally
            {
            }
        }
    }

    
    /// <summary>
    /// Walks the top-level nodes through CheckLogonAccountNode. *pbResult must be true on entry,
    /// because a false value stops the loop before any node is seen. *pbChecked is only ever set to
    /// true, so a caller that clears it first learns whether any checked account was found.
    /// Example: with two checked accounts, the first with bit 0 set and not excluded and the second
    /// with bit 0 clear, the result goes true and then false, and *pbChecked ends true.
    /// </summary>
    internal static void CheckLogonAccountTree(TGUIProp* e, TreeView treeView, bool* pbResult, bool* pbChecked)
    {
        IEnumerator enumerator = null;
        TreeNode node = null;
        if ((treeView != null) && (pbResult != null) && (pbChecked != null))
        {
            enumerator = treeView.Nodes.GetEnumerator();
            try
            {
                while ((*(byte*)pbResult != 0) && enumerator!=null && enumerator.MoveNext())
                {
                    node = (TreeNode)enumerator.Current;
                    CheckLogonAccountNode(e, node, pbResult, pbChecked);
                }
            }
            finally
            {
            }
        }
    }

    
    /// <summary>
    /// Returns null without searching when the view or item is null or dwType is 0. Otherwise the
    /// search runs in FindTreeNodeInNodes.
    /// </summary>
    internal static TreeNode FindTreeNode(TGUIProp* e, TreeView ptv, void* pItem, uint dwType)
    {
        TreeNode e_foundNode = null;
        if ((ptv != null) && 
            (pItem != null) && (dwType != 0))
        {
            e_foundNode = FindTreeNodeInNodes(e, ptv, pItem, dwType);
        }
        return e_foundNode;
    }

    
    /// <summary>
    /// Gives each top-level node to SetFindRecursive in tree order and returns the first non-null
    /// result, so an earlier branch wins when several nodes match. ptv must not be null here,
    /// because only FindTreeNode checks it.
    /// </summary>
    internal static TreeNode FindTreeNodeInNodes(TGUIProp* e, TreeView ptv, void* pItem, uint dwType)
    {
        TreeNode resultNode = null;
        IEnumerator enumerator = null;
        TreeNode node;
        node = null;
        enumerator = ptv.Nodes.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                node = (TreeNode)enumerator.Current;
                resultNode = SharedDrive.TfrmSharedDrive.SetFindRecursive(node, pItem, dwType);
                if ((resultNode != null))
                {
                    return resultNode;
                }
            }
        }
        finally
        {
        }
        return null;
    }

    /// <summary>
    /// Disposal must come before Nodes.Clear, because the Tag objects are reachable only through
    /// the nodes. The method returns false only for a null view, and in that case nothing is
    /// touched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ClearOleTreeView(TGUIProp* e, TreeView ptv)
    {
        bool e_bRetVal = true;
        if ((ptv != null))
        {
            e_bRetVal = true;
        }
        else
        {
            e_bRetVal = false;
        }
        if (e_bRetVal)
        {
            DisposeOleTreeItems(e, ptv);
            ptv.Nodes.Clear();
        }
        return e_bRetVal;
    }

    
    /// <summary>
    /// Disposes the node's TABYOLEItem Tag and then recurses into every child, so the whole subtree
    /// is released. A null Tag is skipped, but the children are still visited. A Tag of another
    /// type makes the cast throw.
    /// </summary>
    internal static TreeNode DisposeOleNodeItems(TGUIProp* e, TreeNode treeNode)
    {
        TABYOLEItem childItem = null;
        IEnumerator enumerator = null;
        TABYOLEItem treeItem = null;
        TreeNode foundNode;
        TreeNode childNode = null;
        TreeNode e_retNode = null;
        foundNode = null;
        if ((treeNode != null))
        {
            treeItem = (TABYOLEItem)treeNode.Tag;
            if ((treeItem != null))
            {
                treeItem.Dispose();
            }
            treeItem = null;
            enumerator = (treeNode.Nodes.GetEnumerator());
            try
            {
                while ((enumerator!=null && enumerator.MoveNext()))
                {
                    childNode = (TreeNode)enumerator.Current;
                    foundNode = DisposeOleNodeItems(e, childNode);
                    if (foundNode != null)
                    {
                        childItem = (TABYOLEItem)foundNode.Tag;
                        if ((childItem != null))
                        {
                            childItem.Dispose();
                        }
                        childItem = null;
                    }
                }
            }
            finally
            {
            }
        }
        return e_retNode;
    }
    
    /// <summary>
    /// Runs DisposeOleNodeItems on each top-level node, which reaches every node in the view. The
    /// nodes stay in the view; ClearOleTreeView removes them afterwards. treeView must not be null.
    /// The method returns true in every case that does not throw.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DisposeOleTreeItems(TGUIProp* e, TreeView treeView)
    {
        TABYOLEItem treeItem = null;
        IEnumerator enumerator = null;
        TreeNode resultNode = null;
        TreeNode node = null;
        enumerator = treeView.Nodes.GetEnumerator();
        try
        {
            while ((enumerator!=null && enumerator.MoveNext()))
            {
                node = (TreeNode)enumerator.Current;
                resultNode = DisposeOleNodeItems(e, node);
                if ((resultNode != null))
                {
                    treeItem = (TABYOLEItem)resultNode.Tag;
                    if ((treeItem != null))
                    {
                        treeItem.Dispose();
                    }
                    treeItem = null;
                }
            }
        }
        finally
        {
        }
        return true;
    }

    /// <summary>
    /// Follows the same order as ClearOleTreeView: the Tag objects are disposed through
    /// DisposeWipeInternetTreeItems before the nodes are cleared. A null view returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ClearWipeInternetTreeView(TGUIProp* e, TreeView ptv)
    {
        bool e_bRetVal = true;
        if ((ptv != null))
        {
            e_bRetVal = true;
        }
        else
        {
            e_bRetVal = false;
        }
        if (e_bRetVal)
        {
            DisposeWipeInternetTreeItems(e, ptv);
            ptv.Nodes.Clear();
        }
        return e_bRetVal;
    }

    
    /// <summary>
    /// Disposes the node's TABYWipeInternetItem Tag and then those of its children, depth first.
    /// Unlike DisposeOleNodeItems, a node with a null Tag is passed over together with its whole
    /// subtree.
    /// </summary>
    internal static TreeNode DisposeWipeInternetNodeItems(TGUIProp* e, TreeNode treeNode)
    {
        TABYWipeInternetItem childItem = null;
        IEnumerator enumerator = null;
        TABYWipeInternetItem treeItem = null;
        TreeNode foundNode;
        TreeNode childNode = null;
        TreeNode e_retNode = null;
        foundNode = null;
        if ((treeNode != null) && ((treeNode.Tag) != null))
        {
            treeItem = (TABYWipeInternetItem)treeNode.Tag;
            if ((treeItem != null))
            {
                treeItem.Dispose();
            }
            treeItem = null;
            enumerator = (treeNode.Nodes.GetEnumerator());
            try
            {
                while ((enumerator!=null && enumerator.MoveNext()))
                {
                    childNode = (TreeNode)enumerator.Current;
                    foundNode = DisposeWipeInternetNodeItems(e, childNode);
                    if (foundNode != null)
                    {
                        childItem = (TABYWipeInternetItem)foundNode.Tag;
                        if ((childItem != null))
                        {
                            childItem.Dispose();
                        }
                        childItem = null;
                    }
                }
            }
            finally
            {
            }
        }
        return e_retNode;
    }

    /// <summary>
    /// Walks the top-level nodes through DisposeWipeInternetNodeItems. treeView must not be null.
    /// The method returns true unless an exception is thrown.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DisposeWipeInternetTreeItems(TGUIProp* e, TreeView treeView)
    {
        TABYWipeInternetItem treeItem = null;
        TreeNode resultNode = null;
        IEnumerator enumerator = null;
        TreeNode node = null;
        enumerator = treeView.Nodes.GetEnumerator();
        try
        {
            while ((enumerator!=null && enumerator.MoveNext()))
            {
                node = (TreeNode)enumerator.Current;
                resultNode = DisposeWipeInternetNodeItems(e, node);
                if ((resultNode != null) && ((resultNode.Tag) != null))
                {
                    treeItem = (TABYWipeInternetItem)resultNode.Tag;
                    if ((treeItem != null))
                    {
                        treeItem.Dispose();
                    }
                    treeItem = null;
                }
            }
        }
        finally
        {
        }
        return true;
    }

    
    /// <summary>
    /// Returns the first non-null entry of SelectedItems. It returns null when the view is null,
    /// has no items or has no selection. With several items selected, only the first in the
    /// collection is returned.
    /// </summary>
    internal static ListViewItem GetSelectedListViewItem(TGUIProp* e, ListView pLV)
    {
        ListViewItem lviSelectedItem = null;
        IEnumerator enumItem = null;
        if (pLV != null && pLV.Items.Count > 0 && (pLV.SelectedItems != null) && 
            (pLV.SelectedItems.Count > 0))
        {
            enumItem = (pLV.SelectedItems.GetEnumerator());
            while (enumItem.MoveNext())
            {
                lviSelectedItem = (ListViewItem)enumItem.Current;
                if ((lviSelectedItem != null))
                {
                    return lviSelectedItem;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Passes the result of GUIIsTSServer for e-&gt;hSettings through unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CheckTSServerType(TGUIProp* e)
    {
        return GUIIsTSServer(e->hSettings);
    }
    
    /// <summary>
    /// All eight output pointers are required. If any one is null, the call returns false and GUIGetLogonJobSettings
    /// is never called, so no output is written.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetLogonJobSettings(TGUIProp* e, sbyte* pLogonJob, sbyte* pLogoffJob, bool* pbExecuteOnLogon, bool* pbExecuteOnUnlock, 
                    bool* pbExecuteOnLogoff, bool* pbExecuteOnLock, bool* pbExecuteOnShutdown, uint* pdwExecuteDelay)
    {
        bool bRetVal = true;
        if (((pLogonJob != null)) && ((pLogoffJob != null)) && ((pbExecuteOnLogon != null)) && ((pbExecuteOnUnlock != null)) && 
            ((pbExecuteOnLogoff != null)) && ((pbExecuteOnLock != null)) && ((pbExecuteOnShutdown != null)) && ((pdwExecuteDelay != null)))
        {
            bRetVal = true;
        }
        else
        {
            bRetVal = false;
        }
        if (bRetVal)
        {
            // The result of GUIGetLogonJobSettings becomes the return value, so false can also
            // mean that this call itself failed.
            bRetVal = GUIGetLogonJobSettings(e->hSettings, pLogonJob, pLogoffJob, pbExecuteOnLogon, pbExecuteOnUnlock, 
                pbExecuteOnLogoff, pbExecuteOnLock, pbExecuteOnShutdown, pdwExecuteDelay);
        }
        return bRetVal;
    }

    /// <summary>
    /// Both job strings are required, and a null one returns false without writing. Writing also
    /// needs e-&gt;bLoadTS to be nonzero. When it is zero and both strings are given, the method
    /// returns true although GUISetLogonJobSettings is not called. The flags and the delay are
    /// passed through as given.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SetLogonJobSettings(TGUIProp* e, sbyte* pLogonJob, sbyte* pLogoffJob, 
            [MarshalAs(UnmanagedType.U1)] bool bExecuteOnLogon, [MarshalAs(UnmanagedType.U1)] bool bExecuteOnUnlock, [MarshalAs(UnmanagedType.U1)] bool bExecuteOnLogoff, 
            [MarshalAs(UnmanagedType.U1)] bool bExecuteOnLock, [MarshalAs(UnmanagedType.U1)] bool bExecuteOnShutdown, uint dwExecuteDelay)
    {
        bool e_bRet = true;
        bool bLoadTS;
        bLoadTS = (e->bLoadTS != 0);
        if (((pLogonJob != null)) && ((pLogoffJob != null)))
        {
            e_bRet = true;
        }
        else
        {
            e_bRet = false;
        }
        if ((e_bRet) && (bLoadTS))
        {
            e_bRet = GUISetLogonJobSettings(e->hSettings, pLogonJob, pLogoffJob, bExecuteOnLogon, bExecuteOnUnlock, bExecuteOnLogoff, 
                bExecuteOnLock, bExecuteOnShutdown, dwExecuteDelay);
        }
        return e_bRet;
    }

    
    /// <summary>
    /// The result may point into the item itself (type 2), into pDefUsr, or into the shared buffer
    /// szBuffer. The shared buffer is overwritten by the next call, so copy the result before
    /// calling again.
    /// </summary>
    internal static sbyte* GetNodeUserName(TGUIProp* e, TreeNode pNode, sbyte* pDefUsr)
    {
        sbyte* pLogonSAFE;
        TAPMLogonSAFE* pAPMLogonSAFE;
        TSSOSafeItem pItem = null;
        // Empties the shared buffer first, so a path that finds no name returns an empty string
        // when pDefUsr is null.
        e->szBuffer = 0;
        if (pNode != null)
        {
            // Type 2 returns the name stored in the item's native record directly, without copying
            // it into pDefUsr or szBuffer.
            if ((GetNodeUserType(e, pNode)) == 2U)
            {
                if ((pNode.Tag != null))
                {
                    pAPMLogonSAFE = null;
                    pItem = (TSSOSafeItem)pNode.Tag;
                    if ((pItem != null) && (pItem.bValid))
                    {
                        pAPMLogonSAFE = pItem.pAPMLogonSAFE;
                    }
                    else
                    {
                        pAPMLogonSAFE = null;
                    }
                    if ((pAPMLogonSAFE != null))
                    {
                        pLogonSAFE = pAPMLogonSAFE->szLogonSAFE;
                        return pLogonSAFE;
                    }
                }
            }
            else if ((GetNodeUserType(e, pNode)) == 1U)
            {
                // Type 1 (a node with no Tag) takes the node text and converts it to an ANSI
                // string in unmanaged memory. It copies that string into pDefUsr when one is
                // given, or else into szBuffer, and then frees the temporary copy. The target must
                // be large enough for the text. Example: an untagged node with the text "Guest"
                // and a null pDefUsr leaves "Guest" in szBuffer and returns its address.
                pLogonSAFE = (sbyte*)Marshal.StringToHGlobalAnsi(pNode.Text);
                if (pLogonSAFE != null)
                {
                    if ((pDefUsr != null))
                    {
                        strcpy(pDefUsr, pLogonSAFE);
                    }
                    else
                    {
                        strcpy((sbyte*)&e->szBuffer, pLogonSAFE);
                    }
                }
                Marshal.FreeHGlobal((IntPtr) (pLogonSAFE));
                pLogonSAFE = null;
            }
        }
        // Types 1 and 8 end here. For type 1 the copied name is returned. For type 8, pDefUsr
        // comes back with its contents unchanged, or szBuffer comes back empty.
        if ((pDefUsr != null))
        {
            return pDefUsr;
        }
        else
        {
            return ((sbyte*)&e->szBuffer);
        }
    }
    
    /// <summary>
    /// Returns 2 for a valid tagged item whose dwUserType equals 2, and 1 for a node with no
    /// Tag. Every other case returns 8, including a null node. A Tag of any type other than
    /// TSSOSafeItem makes the cast throw.
    /// </summary>
    internal static uint GetNodeUserType(TGUIProp* e, TreeNode pNode)
    {
        TSSOSafeItem pItem = null;
        TAPMLogonSAFE* pAPMLogonSAFE;
        bool bUserOutput = false;
        if (pNode != null && pNode.Tag != null)
        {
            pItem = (TSSOSafeItem)pNode.Tag;
            if (pItem != null && pItem.bValid)
            {
                pAPMLogonSAFE = pItem.pAPMLogonSAFE;
                if ((pAPMLogonSAFE != null) && (pAPMLogonSAFE->dwUserType == 2))
                {
                    bUserOutput = true;
                }
            }
        }
        // Type 2 needs a Tag and type 1 needs none, so the two cases never overlap. A tagged node
        // that is invalid or has another dwUserType falls through to 8.
        if ((pNode != null) && (pNode.Tag != null) && (bUserOutput))
        {
            return 2U;
        }
        else if (((pNode != null)) && (((pNode.Tag) == null)))
        {
            return 1U;
        }
        else
        {
            return 8U;
        }
    }
    
    /// <summary>
    /// Callback form of GUIExportSettingsXML, in which the TGUIProp arrives through the untyped
    /// pvParam. A null pvParam returns false without exporting. Otherwise the export result is
    /// returned, and the other arguments pass through as given.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DoExportSettingsXMLInt(sbyte* pXMLCtrlPad, sbyte* pUserName, 
                [MarshalAs(UnmanagedType.U1)] bool bShowGauge, [MarshalAs(UnmanagedType.U1)] bool bDummy, void* pvParam)
    {
        bool bRet = true;
        TGUIProp* e=(TGUIProp*)pvParam;
        if ((e != null))
        {
            bRet = true;
        }
        else
        {
            bRet = false;
        }
        if (bRet)
        {
            bRet = GUIExportSettingsXML(e, pXMLCtrlPad, pUserName, bShowGauge, bDummy);
        }
        return bRet;
    }

    /// <summary>
    /// pvParam carries the TGUIProp. If it is null, the call returns false, and GUIImportSettingsXML is only reached
    /// with a non-null e.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DoImportSettingsXMLInt(sbyte* pXMLCtrlPad, void* pvParam)
    {
        bool bRet=false;
        TGUIProp* e=(TGUIProp*)pvParam;
        if ((e != null))
        {
            bRet = true;
        }
        else
        {
            bRet = false;
        }
        if (bRet)
        {
            // The fixed flag and zero arguments are passed as written, and the import result
            // becomes the return value.
            bRet = GUIImportSettingsXML(e, pXMLCtrlPad, false, true, 0, false, 0, 0);
        }
        return bRet;
    }

    
    /// <summary>
    /// Tests whether the string list holds the file name, ignoring case, by a linear scan with
    /// _stricmp. A null list, a null file name or an empty list returns false. Example: the list
    /// {"A.TXT", "b.txt"} with the file "B.TXT" matches at item 1 and returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringListContainsFile(TGUIProp* e, TLSStringList* pStringList, sbyte* pFileName)
    {
        bool e_bRetVal = true;
        uint e_dwItem=0;
        if ((pStringList != null) && 
            (pFileName != null))
        {
            e_bRetVal = true;
        }
        else
        {
            e_bRetVal = false;
        }
        if (e_bRetVal)
        {
            e_bRetVal = false;
            // The !e_bRetVal test and the break both stop the scan at the first match.
            for (e_dwItem=0; e_dwItem < (LSListCount((TLSList*)(pStringList))) && !e_bRetVal; e_dwItem++)
            {
                if ((_stricmp((LSStringListItem(pStringList,e_dwItem)), pFileName)) == 0)
                {
                    e_bRetVal = true;
                    break;
                }
            }
        }
        return e_bRetVal;
    }

    /// <summary>
    /// For each row, frees the native pDeletedFileInfo record (released with size 832) and clears
    /// the pointer before disposing the TDeletedFileInfoItem. The view is emptied once all rows are
    /// done. Rows whose Tag is null are skipped. The method returns true in every case, also for a
    /// null view, where nothing happens.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ClearDeletedFileList(TGUIProp* e, ListView lvScanDrives)
    {
        TDeletedFileInfoItem pItem = null;
        int iItem=0;
        bool e_bRetVal = true;
        if ((lvScanDrives != null))
        {
            for (iItem=0; 
                iItem < lvScanDrives.Items.Count; 
                iItem++)
            {
                pItem = (TDeletedFileInfoItem)(lvScanDrives.Items[iItem]).Tag;
                if ((pItem != null))
                {
                    if ((pItem.pDeletedFileInfo) != null)
                    {
                        delete(pItem.pDeletedFileInfo, 832u);
                    }
                    pItem.pDeletedFileInfo = null;
                    if ((pItem != null))
                    {
                        pItem.Dispose();
                    }
                    pItem = null;
                }
            }
            lvScanDrives.Items.Clear();
        }
        return e_bRetVal;
    }

    
    /// <summary>
    /// Passes each top-level node to GUIReplaceClientInNode. Any errors are reported through *pbError.
    /// </summary>
    internal static void ReplaceClientInTreeView(TGUIProp* e, TreeView treeView, sbyte* pSrcClient, sbyte* pTrgClient, bool* pbError)
    {
        IEnumerator enumerator = null;
        TreeNode node = null;
        // With a null view nothing is called, and *pbError keeps its value.
        if ((treeView != null))
        {
            enumerator = treeView.Nodes.GetEnumerator();
            try
            {
                while (enumerator!=null && enumerator.MoveNext() )
                {
                    node = (TreeNode)enumerator.Current;
                    GUIReplaceClientInNode(e, node, pSrcClient, pTrgClient, pbError);
                }
            }
            finally
            {
            }
        }
    }

    /// <summary>
    /// Clears hCrypt and the 4-byte fields at offsets 4 and 8, then returns e so the call can be
    /// chained.
    /// </summary>
    internal static TLSCryptAPI* InitCryptAPI(TLSCryptAPI* e)
    {
        e->hCrypt = 0;
        *(int*)((nint)e + 4) = 0;
        *(int*)((nint)e + 8) = 0;
        return e;
    }

    /// <summary>
    /// InitRestoreDDriveInt only sets up the crypt block CryptAPI, which lies past every
    /// field written here, so the order causes no overlap. The string fields sit 256 bytes apart
    /// (szContainer at 8, szBackup at 264, … 2056), and zeroing each first byte makes every one an empty C string.
    /// </summary>
    internal static TLSRestoreDDrive* InitRestoreDDrive(TLSRestoreDDrive* e)
    {
        // The embedded Int block is prepared first. The stores that follow set the int at 0,
        // bKeepBackup, the bytes at 5, 6 and 7, the first byte of each string field and the four
        // ints at 2420 to 2432. bKeepBackup and the bytes at 5 and 7 start at 1, and the byte at 6
        // starts at 0.
        InitRestoreDDriveInt(&e->Int);
        *(int*)e = 0;
        e->bKeepBackup = 1;
        *(sbyte*)((nint)e + 5) = 1;
        *(sbyte*)((nint)e + 6) = 0;
        *(sbyte*)((nint)e + 7) = 1;
        e->szContainer[0] = 0;
        e->szBackup[0] = 0;
        *(sbyte*)((nint)e + 520) = 0;
        *(sbyte*)((nint)e + 776) = 0;
        *(sbyte*)((nint)e + 1032) = 0;
        *(sbyte*)((nint)e + 1288) = 0;
        *(sbyte*)((nint)e + 1544) = 0;
        *(sbyte*)((nint)e + 1800) = 0;
        *(sbyte*)((nint)e + 2056) = 0;

        *(int*)((nint)e + 2420) = 0;
        *(int*)((nint)e + 2424) = 0;
        *(int*)((nint)e + 2428) = 0;
        *(int*)((nint)e + 2432) = 0;

        return e;
    }

    /// <summary>
    /// Only the CryptAPI block inside the record is initialized, through InitCryptAPI. The method
    /// returns e for chaining.
    /// </summary>
    internal static tag_TLSRestoreDDriveInt* InitRestoreDDriveInt(tag_TLSRestoreDDriveInt* e)
    {
        InitCryptAPI(&e->CryptAPI);
        return e;
    } 

    /// <summary>
    /// The string fields start at 9 (szName), 265, 521, 777 and 1033 (szKey), each 256 bytes apart. Writing a zero
    /// byte at each start empties the string without clearing the rest of the buffer.
    /// </summary>
    internal static PDriveItem* InitDriveItem(PDriveItem* e)
    {
        *(int*)e = 0;
        *(int*)((nint)e + 4) = 0;
        *(sbyte*)((nint)e + 8) = 1;
        // Before the strings, the ints at 0 and 4 are cleared and the byte at 8 is set to 1, the
        // only nonzero value stored. After the strings, the byte at 1544 and the ints at 1800,
        // 1808 and 1812 are cleared. Bytes between these offsets keep their values.
        e->szName[0] = 0;
        *(sbyte*)((nint)e + 265) = 0;
        *(sbyte*)((nint)e + 777) = 0;
        *(sbyte*)((nint)e + 521) = 0;
        e->szKey[0] = 0;
        *(sbyte*)((nint)e + 1544) = 0;
        *(int*)((nint)e + 1800) = 0;
        *(int*)((nint)e + 1808) = 0;
        *(int*)((nint)e + 1812) = 0;
        return e;
    }

    /// <summary>
    /// Marks the item valid and not a folder, empties each string field by its first byte, and
    /// clears qwSize and the ints at 2116, 2120, 2136 and 2140. A new item therefore reads as a
    /// valid entry of size zero with empty szName, szPath and szModified.
    /// </summary>
    internal static PAPMExplorerItem* InitExplorerItem(PAPMExplorerItem* e)
    {
        e->bValid = 1;
        e->bFolder = 0;
        *(sbyte*)((nint)e + 2) = 0;
        e->szName[0] = 0;
        *(sbyte*)((nint)e + 259) = 0;
        *(sbyte*)((nint)e + 515) = 0;
        e->szPath[0] = 0;
        *(sbyte*)((nint)e + 1282) = 0;
        *(sbyte*)((nint)e + 1538) = 0;
        e->szModified[0] = 0;
        *(sbyte*)((nint)e + 1859) = 0;
        *(int*)((nint)e + 2116) = 0;
        *(int*)((nint)e + 2120) = 0;
        e->qwSize = 0L;
        *(int*)((nint)e + 2136) = 0;
        *(int*)((nint)e + 2140) = 0;
        return e;
    }

    /// <summary>
    /// Releases the three pointers stored as 32-bit ints at offsets 16, 56 and 60: the first with
    /// delete and size 2144, the other two as string lists. Each slot is zeroed after release, so a
    /// second call finds zeros and frees nothing again.
    /// </summary>
    internal static void DestroySessionThread(TSharedDriveSessionThr* e)
    {
        if (*(int*)((nint)e + 16) != 0)
        {
            delete((void*)(*(int*)((nint)e + 16)), 2144u);
        }
        *(int*)((nint)e + 16) = 0;
        if (*(int*)((nint)e + 56) != 0)
        {
            DestroyLSStringList((TLSStringList*)(*(int*)((nint)e + 56)));
        }
        *(int*)((nint)e + 56) = 0;
        if (*(int*)((nint)e + 60) != 0)
        {
            DestroyLSStringList((TLSStringList*)(*(int*)((nint)e + 60)));
        }
        *(int*)((nint)e + 60) = 0;
    }

    /// <summary>
    /// Only a nonzero hDesign is passed to FreeGUIDesignHandle, and the field keeps its value after
    /// the call.
    /// </summary>
    internal static void DestroyGUIDesign(APMGUIDesign* e)
    {
        if (e->hDesign != 0)
        {
            FreeGUIDesignHandle(e->hDesign);
        }
        return;
    }

    /// <summary>
    /// DestroySessionThread always releases the owned members. The 580-byte block itself is freed
    /// only when bit 0 of flags is set. The method returns e either way.
    /// </summary>
    internal static void* DeleteSessionThread(TSharedDriveSessionThr* e, uint flags)
    {
        DestroySessionThread(e);
        if ((flags & 1U) != 0U)
        {
            delete(e, 580u);
        }
        return e;
    }

    /// <summary>
    /// Every store writes zero. The ints and flag bytes become 0, and the strings at 28, 284 and
    /// 560 become empty through their first byte.
    /// </summary>
    internal static TDDriveWatchThread* InitDriveWatchThread(TDDriveWatchThread* e)
    {
        *(int*)e = 0;
        *(int*)((nint)e + 4) = 0;
        *(int*)((nint)e + 8) = 0;
        *(int*)((nint)e + 12) = 0;
        *(int*)((nint)e + 16) = 0;
        *(int*)((nint)e + 20) = 0;
        *(int*)((nint)e + 24) = 0;
        *(sbyte*)((nint)e + 28) = 0;
        *(sbyte*)((nint)e + 284) = 0;
        *(int*)((nint)e + 540) = 0;
        *(int*)((nint)e + 544) = 0;
        *(int*)((nint)e + 548) = 0;
        *(int*)((nint)e + 552) = 0;
        *(int*)((nint)e + 556) = 0;
        *(sbyte*)((nint)e + 560) = 0;
        *(int*)((nint)e + 820) = 0;
        *(int*)((nint)e + 824) = 0;
        *(sbyte*)((nint)e + 828) = 0;
        *(sbyte*)((nint)e + 829) = 0;
        *(int*)((nint)e + 832) = 0;
        *(sbyte*)((nint)e + 836) = 0;
        *(int*)((nint)e + 840) = 0;
        return e;
    }

    /// <summary>
    /// Stores the three caller pointers as 32-bit values at offsets 8, 12 and 16, sets the int at 0
    /// to 0 and the byte at 4 to 1, and copies pCurPath into the buffer at 20 with strcpy, so the
    /// path must fit there. A null path leaves that buffer empty. DestroyModifyThread frees none of
    /// these pointers.
    /// </summary>
    internal static TSharedDriveModifyThr* InitModifyThread(TSharedDriveModifyThr* e, bool* pbThreadRunP, TLSOwner* pLSOwnerP, 
                                                        TSharedDrive* pSharedDriveP, sbyte* pCurPath)
    {
        *(int*)e = 0;
        *(sbyte*)((nint)e + 4) = 1;
        *(int*)((nint)e + 8) = (int)pbThreadRunP;
        *(int*)((nint)e + 12) = (int)pLSOwnerP;
        *(int*)((nint)e + 16) = (int)pSharedDriveP;
        if (pCurPath != null)
        {
            strcpy((sbyte*)((nint)e + 20), pCurPath);
        }
        else
        {
            *(sbyte*)((nint)e + 20) = 0;
        }
        return e;
    }

    /// <summary>
    /// This method has no body; DeleteModifyThread still calls it before freeing the block.
    /// </summary>
    internal static void DestroyModifyThread(TSharedDriveModifyThr* e)
    {
    }

    /// <summary>
    /// The index is compared as a uint, so a negative index wraps to a large value and is rejected
    /// too. Example: an Index of -1 becomes 4294967295, which is at least any list count, so null
    /// is returned. A null list also returns null.
    /// </summary>
    internal static PAPMExplorerItem* GetExplorerItem(TSharedDriveDrag* e, TLSList* pList, int Index)
    {
        if ((pList == null) || 
            LSListCount(pList) <= (uint)(Index))
        {
            return null;
        }
        else
        {
            return ((PAPMExplorerItem*)LSListItem(pList,(uint)(Index)));
        }
    }

    /// <summary>
    /// Same pattern as DeleteSessionThread: when bit 0 of flags is set, the 532-byte block is freed
    /// after DestroyModifyThread. The method returns e either way.
    /// </summary>
    internal static void* DeleteModifyThread(TSharedDriveModifyThr* e, uint flags)
    {
        DestroyModifyThread(e);
        if ((flags & 1U) != 0U)
        {
            delete(e, 532u);
        }
        return e;
    }

    /// <summary>
    /// Returns the result of SDQueryGUIState for hGUI unchanged.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool QueryGUIState(TSharedDrive* e)
    {
        return SDQueryGUIState(e->hGUI);
    }

    
    /// <summary>
    /// Passes hGUI and bStart to SDStartGUI and returns its result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StartGUI(TSharedDrive* e, [MarshalAs(UnmanagedType.U1)] bool bStart)
    {
        return SDStartGUI(e->hGUI, bStart);
    }

    /// <summary>
    /// The bool is turned into 0 or 1 before the comparison, so any stored nonzero value other than
    /// 1 is rewritten. Example: a stored 5 with bLocked true compares 5 with 1 and stores 1. Every
    /// non-null session returns true, whether or not it changed, and a null one returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SetSessionLocked(TSharedDrive* e, TDDSessionInfo* pSessionInfo, [MarshalAs(UnmanagedType.U1)] bool bLocked)
    {
        bool bRetVal = true;
        if (pSessionInfo == null)
        {
            bRetVal = false;
        }
        else
        {
            if (pSessionInfo->bLocked != ((bLocked) ? (byte)1 : (byte)0))
            {
                pSessionInfo->bLocked = (byte)(bLocked ? 1 : 0);
            }
            bRetVal = true;
        }
        return bRetVal;
    }

    /// <summary>
    /// A null or empty user name is rejected. The comparison ignores case, so a name that differs
    /// only in letter case is not written. The new name must fit szUserLocked.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SetSessionLockedUser(TSharedDrive *e, TDDSessionInfo *pSessionInfo, sbyte *pUserLocked)
    {
        bool bRetVal = true;
        if ((pSessionInfo == null) || 
            (pUserLocked == null) ||
            pUserLocked[0] == '\0')
        {
            bRetVal = false;
        }
        else
        {
            if ((_stricmp(pSessionInfo->szUserLocked, pUserLocked)) != 0)
            {
                strcpy(pSessionInfo->szUserLocked, pUserLocked);
            }
            // Returns true whether or not a copy was made.
            bRetVal = true;
        }
        return bRetVal;
    }

    /// <summary>
    /// Same contract as SetSessionLocked, but for bAction: the flag is stored as 0 or 1 and written
    /// only when it differs.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SetSessionAction(TSharedDrive* e, TDDSessionInfo* pSessionInfo, [MarshalAs(UnmanagedType.U1)] bool bAction)
    {
        bool bRetVal = true;
        if (pSessionInfo == null)
        {
            bRetVal = false;
        }
        else
        {
            if (pSessionInfo->bAction != ((bAction) ? (byte)1 : (byte)0))
            {
                pSessionInfo->bAction = (byte)(bAction ? 1 : 0);
            }
            bRetVal = true;
        }
        return bRetVal;
    }
    
    /// <summary>
    /// Same contract as SetSessionAction, but for bOnAction.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SetSessionOnAction(TSharedDrive* e, TDDSessionInfo* pSessionInfo, [MarshalAs(UnmanagedType.U1)] bool bOnAction)
    {
        bool bRetVal = true;
        if (pSessionInfo == null)
        {
            bRetVal = false;
        }
        else
        {
            if (pSessionInfo->bOnAction != ((bOnAction) ? (byte)1 : (byte)0))
            {
                pSessionInfo->bOnAction = (byte)(bOnAction ? 1 : 0);
            }
            bRetVal = true;
        }
        return bRetVal;
    }

    /// <summary>
    /// SDLockSession is called with false before the fields are wiped, so it still sees the old contents.
    /// memset clears 89 bytes starting at 32, which covers offsets 32 to 120. The ints hChangeEvent and
    /// iReserved2 are then cleared separately.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ResetSessionInfo(TSharedDrive* e, TreeNode pThisNode)
    {
        TDDSessionInfo* pSessionInfo;
        bool e_bRetVal = true;
        // SDGetSessionInfo finds the session record for the node. If none is found, the method
        // returns false and nothing is changed.
        pSessionInfo = SDGetSessionInfo(e, pThisNode);
        if (pSessionInfo != null)
        {
            e_bRetVal = true;
        }
        else
        {
            e_bRetVal = false;
        }
        if (e_bRetVal)
        {
            SDLockSession(e, pSessionInfo, false);
            memset((void*)((nint) pSessionInfo + 32), 0, 89u);
            // Bytes before offset 32 are not touched by the reset.
            pSessionInfo->iReserved2 = 0;
            pSessionInfo->hChangeEvent = 0;
        }
        return e_bRetVal;
    }

    /// <summary>
    /// The result of SDIsContainer is both stored in bCryptValid and returned. A null session returns true
    /// without calling SDIsContainer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateSessionCryptState(TLSOwner* pLSOwner, TDDSessionInfo* pSessionInfo)
    {
        bool e_bUp = true;
        if (pSessionInfo != null)
        {
            e_bUp = SDIsContainer(pLSOwner, pSessionInfo->szInfo);
            // Stored as 1 or 0, so a later reader sees the same answer as the return value.
            pSessionInfo->bCryptValid = (byte)(e_bUp ? 1 : 0);
        }
        return e_bUp;
    }
}
