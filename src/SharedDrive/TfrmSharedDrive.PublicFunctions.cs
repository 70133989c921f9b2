/*
 * Helpers used by the form's handlers. They cover ANSI string truncation, bounds-checked access to
 * the owner's item lists, building shell item ID lists, and turning the tree into a list or
 * searching it. They also hold the On* actions behind the menu and window buttons. The PIDL
 * functions treat an ID list as a chain of records, each starting with its byte size cb and ended
 * by a 2-byte record with cb 0; NextPIDL is the step all of them use. OnClosedApp is the shutdown
 * sequence: it stops the timers, closes the volume and the notification thread, saves the window
 * rectangle, closes the crypto handles and gives the owner its window handles back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Security;
using System.Security.Permissions;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {

        /// <summary>
        /// Copies the native string into an LSAlloc buffer, writes a 0 at byte iMaxLen, and returns
        /// the result as a managed string. Example: "abcdef" with iMaxLen 3 gives "abc". A null
        /// pointer or iMaxLen 0 returns null.
        /// </summary>
        public unsafe string LSSetTextWithLen(sbyte* pStr, int iMaxLen)
        {
            sbyte* pTemp;

            string pRetValue = null;

            if (pStr == null || iMaxLen == 0)
            {
                return pRetValue;
            }

            // The extra byte holds the terminating zero that strcpy writes.
            pTemp = (sbyte*)Module1.LSAlloc(Module1.strlen(pStr) + 1);

            if (pTemp != null)
            {
                Module1.strcpy(pTemp, pStr);

                if ((int)Module1.strlen(pTemp) > iMaxLen)
                {
                    *(pTemp + iMaxLen) = 0;
                }

                pRetValue = new string(pTemp);

                if (pTemp != null)
                {
                    Module1.LSFree(pTemp);
                }

                pTemp = null;
            }

            return pRetValue;
        }

        /// <summary>
        /// Same truncation for a managed string, done on a temporary ANSI copy that is freed with
        /// FreeHGlobal. The cut is counted in bytes of that ANSI copy.
        /// </summary>
        public unsafe string LSSetTextWithLen(string pStr, int iMaxLen)
        {
            sbyte* pTemp;

            string pRetValue = null;

            if (pStr == null || iMaxLen == 0)
            {
                return pRetValue;
            }

            pTemp = (sbyte*)Marshal.StringToHGlobalAnsi(pStr);

            if (pTemp != null)
            {
                if ((int)Module1.strlen(pTemp) > iMaxLen)
                {
                    *(pTemp + iMaxLen) = 0;
                }

                pRetValue = new string(pTemp);
            }

            Marshal.FreeHGlobal((IntPtr)pTemp);

            pTemp = null;

            return pRetValue;
        }

        /// <summary>
        /// Runs the designer setup and reports any exception as false instead of throwing. On .NET
        /// Framework the attribute lets this catch also receive corrupted-state exceptions.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public bool LSInitializeComponent() 
        {
            bool bRetValue = true;

            try 
            {
                this.InitializeComponent();
            }

            catch 
            {
                bRetValue = false;
            }
            
            return bRetValue;
        }

        public unsafe PAPMExplorerItem * GetExplorerItem(TLSList* pList, int Index)
        {
            PAPMExplorerItem *pTempItem;

            // An Index equal to the count is past the end, as in GetDriveItem.
            if (pList == null || (Module1.LSListCount(pList) <= (uint)Index))
            {
                // A negative Index turns into a large value when cast to uint, so it also yields
                // null.
                pTempItem = null;
            }

            else
            {
                pTempItem = (PAPMExplorerItem*)Module1.LSListItem(pList, (uint)Index);
            }

            return pTempItem;
        }

        public unsafe PDriveItem* GetDriveItem(TLSList* pTVFIDList, int Index)
        {
            PDriveItem* pTVItem;

            // Null list, negative Index or Index at or beyond the count give null.
            if (pTVFIDList != null && (uint)Index < Module1.LSListCount(pTVFIDList))
            {
                pTVItem = (PDriveItem*)Module1.LSListItem(pTVFIDList, (uint)Index);
            }

            else
            {
                pTVItem = null;
            }

            return pTVItem;
        }

        public unsafe _ITEMIDLIST* NextPIDL(_ITEMIDLIST* IDList)
        {
            _ITEMIDLIST* pidItem = IDList;
            // Advances by the current record's cb bytes without checking for the terminator, so
            // callers test cb for 0 before stepping.
            pidItem = (_ITEMIDLIST*)(((sbyte*)pidItem) + IDList->cb);
        
            return pidItem;
        }

        public unsafe int GetPIDLSize(_ITEMIDLIST* IDList)
        {
            // The result includes the 2-byte terminator. Example: records of 20 and 14 bytes give
            // 36. A null list gives 0.
            int pIDSize = 0;

            if (IDList != null)
            {
                pIDSize = 2;

                while (IDList->cb != 0)
                {
                    pIDSize += IDList->cb;
                    IDList = NextPIDL(IDList);
                }
            }

            return pIDSize;
        }

        public unsafe _ITEMIDLIST* StripLastID(_ITEMIDLIST* IDList)
        {
            _ITEMIDLIST* pidItem;

           pidItem = IDList;

            if (IDList != null)
            {
                // Stops on the last non-empty record and zeroes its cb, cutting it off in place.
                // The pointer returned is that record, not the start of the list. An empty list
                // comes back unchanged.
                while (IDList->cb != 0)
                {
                    pidItem = IDList;
                    IDList = NextPIDL(IDList);
                }

                /* TerminatePIDL */
                pidItem->cb = 0;
            }

            return pidItem;
        }

        public unsafe _ITEMIDLIST* CopyPIDL(_ITEMIDLIST* IDList)
        {
            _ITEMIDLIST *pidItem;

            int iSize = 0;

            // The whole chain, terminator included, is copied into a CreatePIDL buffer; nothing is
            // copied if CreatePIDL returns null.
            iSize = GetPIDLSize(IDList);

            pidItem = CreatePIDL(iSize);

            if (pidItem != null)
            {
                Module1.memcpy(pidItem, IDList, Convert.ToUInt32(iSize));
            }

            return pidItem;
        }


        public unsafe _ITEMIDLIST* ConcatPIDLs(_ITEMIDLIST* IDList1, _ITEMIDLIST* IDList2)
        {
            _ITEMIDLIST* pidItem;

            int iSize1 = 0, iSize2 = 0;

            if (IDList1 != null)
            {
                // The first list loses its terminator so the second list's records follow it
                // directly. Example: sizes 36 and 22 give 34 + 22 = 56 bytes. A null first list
                // gives a plain copy of the second.
                iSize1 = GetPIDLSize(IDList1) - 2;
            }

            else
            {
                iSize1 = 0;
            }

            iSize2 = GetPIDLSize(IDList2);

            pidItem = CreatePIDL(iSize1 + iSize2);


            if (pidItem != null)
            {
                if (IDList1 != null)
                {
                    Module1.memcpy(pidItem, IDList1, Convert.ToUInt32(iSize1));
                }

                Module1.memcpy((sbyte *)pidItem + iSize1, IDList2, Convert.ToUInt32(iSize2));
            }

            return pidItem;
        }

        public ListViewItem GetFirstSelcted(ListView pLV)
        {
            ListViewItem pItem = null;
            System.Collections.IEnumerator pEnum = null;

            bool bEscape = false;

            pItem = null;

            // Returns the first non-null entry of SelectedItems; a null list, no items or no
            // selection give null.
            if (pLV != null && pLV.Items.Count > 0 && pLV.SelectedItems != null && pLV.SelectedItems.Count > 0)
            {
                pEnum = pLV.SelectedItems.GetEnumerator();

                while (pEnum.MoveNext() && !bEscape)
                {
                    pItem = (ListViewItem)pEnum.Current;

                    if (pItem != null)
                    {
                        return pItem;
                    }
                }
            }

            return null;
        }

        public unsafe bool DoConvertTreeView2List(TreeView ptv, TreeNodeCollection pNodes, TLSList* pLSList, uint dwType, bool bOwnAlloc)
        {
            bool bRetValue;

            bRetValue = true;

            // Returns false when there is neither a tree nor a node collection, or no target list.
            // Otherwise it returns true whatever CallRecursive adds.
            if ((ptv == null && pNodes == null) || (pLSList == null))
            {
                bRetValue = false;
            }

            if (bRetValue)
            {
                CallRecursive(ptv, pNodes, pLSList, dwType, bOwnAlloc);
            }

            return bRetValue;
        }

        public unsafe void CallRecursive(TreeView treeView, TreeNodeCollection pNodes, TLSList *pLSList, uint dwType, bool bOwnAlloc)
        {
            System.Collections.IEnumerator aNodeEnum = null;
            TreeNodeCollection pNodeList = null;
            TreeNode pNode = null;

            // Given nodes take priority over the tree's root nodes. Each node goes to SetRecursive
            // with the same list, type and allocation flag.
            if (pNodes != null)
            {
                pNodeList = pNodes;
            }
            else
            {
                pNodeList = treeView.Nodes;
            }

            aNodeEnum = pNodeList.GetEnumerator();

            try
            {
                while (aNodeEnum != null && aNodeEnum.MoveNext())
                {
                    pNode = (TreeNode)aNodeEnum.Current;

                    SetRecursive(pNode, pLSList, dwType, bOwnAlloc);
                }
            }

            finally
            {
            }
        }

        public unsafe TreeNode DoFindTreeViewNode(TreeView ptv, void* pItem, uint dwType)
        {
            TreeNode pNode = null;

            // Returns null unless the tree and the item are non-null and dwType is nonzero.
            if (ptv != null && pItem != null && (dwType > 0))
            {
                pNode = CallFindRecursive(ptv, pItem, dwType);
            }

            return pNode;
        }

        public static unsafe TreeNode SetFindRecursive(TreeNode treeNode, void *pItem, uint dwType)
        {
            bool bCheckOK;

            TSharedDriveItem pItemTag = null;

            TreeNode pNodeFound = null;

            TreeNode pFoundNodeTemp = null;
            System.Collections.IEnumerator aNodeEnum = null;
            TreeNode pChildNode = null;


            if (treeNode != null && pItem != null && (dwType > 0))
            {
                // Preorder depth-first search: a node is tested before its children and the first
                // match wins. Only dwType 1 can match; any other type visits every node and
                // returns null.
                bCheckOK = true;

                switch (dwType)
                {
                    case 1:
                        {
                            PDriveItem* pItemSearch = (PDriveItem*)pItem;

                            pItemTag = (TSharedDriveItem)treeNode.Tag;

                            // Drive items are compared case-insensitively by szKey.
                            if ((pItemTag != null) && (pItemTag.pDriveItem != null)
                                && Module1._stricmp(pItemTag.pDriveItem->szKey, pItemSearch->szKey) == 0)
                            {
                                bCheckOK = true;
                            }
                            else
                            {
                                bCheckOK = false;
                            }

                        }
                        break;

                    default:
                        {
                            bCheckOK = false;
                        }
                        break;
                }

                /* Object compared to Item */

                if (bCheckOK)
                {
                    pNodeFound = treeNode;
                    return pNodeFound;
                }

                aNodeEnum = treeNode.Nodes.GetEnumerator();

                try
                {
                    while (aNodeEnum.MoveNext())
                    {
                        pChildNode = (TreeNode)aNodeEnum.Current;

                        pFoundNodeTemp = SetFindRecursive(pChildNode, pItem, dwType);

                        if (pFoundNodeTemp != null)
                        {
                            return pFoundNodeTemp;
                        }
                    }
                }
                finally
                {

                }
            }

            return null;
        }

        public unsafe TreeNode CallFindRecursive(TreeView ptv, void *pItem, uint dwType)
        {
            TreeNode pNode;
            System.Collections.IEnumerator aNodeEnum = null;
            TreeNodeCollection pNodesFin = null;
            TreeNode pNodeFin;

            // Root nodes are searched in order, and the first non-null result is returned.
            pNodesFin = ptv.Nodes;

            aNodeEnum = pNodesFin.GetEnumerator();

            try
            {
                while (aNodeEnum.MoveNext())
                {
                    pNodeFin = (TreeNode)aNodeEnum.Current;

                    pNode = SetFindRecursive(pNodeFin, pItem, dwType);

                    if (pNode != null)
                    {
                        return pNode;
                    }
                }
            }

            finally
            {
            }

            return null;
        }


        public unsafe bool OnFacebook()
        {
            bool bRetValue = true;
     
            // Opens the owner's link text, then pauses 100 ms. OnTwitter below follows the same
            // pattern.
            bRetValue = Module1.LSOpenLink(m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(m_pLSOwner), false);
        
            Module1.LSSleep(100);

            return bRetValue;
        }

        public unsafe bool OnTwitter()
        {
            bool bRetValue = true;
     
            bRetValue = Module1.LSOpenLink(m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(m_pLSOwner), false);
        
            Module1.LSSleep(100);

            return bRetValue;
        }

        public unsafe bool OnHomepage()
        {
            bool bRetValue = true;

            // Opens the home page only when bit 0 (value 1) of pdwOpt is set; otherwise it returns
            // true without opening anything.
            if ((m_pLSUserConfig->pdwOpt & 1) == 1)
            {
                bRetValue = Module1.LSOpenLink(m_pLSOwner, null, true);
            }
        
            return bRetValue;
        }

        public unsafe bool OnReg()
        {
            byte kOs;
            byte kRes;
            byte kAdm;
            bool bRetValue = true;
                                                                          
            // The dialog's result becomes the return value. Afterwards the toolbar is recomputed.
            bRetValue = Module1.LSShowRegDialog(m_pLSOwner, null, true);

            // Run-as-admin shows when bSharedDriveRec is 0 and run-as-user when it is nonzero,
            // each only if elevation is available. At most one of them is visible.
            if (Convert.ToUInt32(m_pSharedDrive->bSharedDriveRec) == 0 && Module1.LSIsElevationAvailable(m_pLSOwner))
            {
                kRes = 1;
            }
            else
            {
                kRes = 0;
            }

            tbbtnRunAsAdmin.Visible = (kRes != 0);

            if (Convert.ToUInt32(m_pSharedDrive->bSharedDriveRec) != 0 && Module1.LSIsElevationAvailable(m_pLSOwner))
            {
                kAdm = 1;
            }
            else
            {
                kAdm = 0;
            }

            tbbtnRunAsUser.Visible = (kAdm != 0);

            // The register button stays visible until the registration check passes.
            btnReg.Visible = (!Module1.XLS_IsRegOK(m_pLSOwner, m_pProductID, true));

            if (m_pLSOwner != null)
            {
                if (m_pLSOwner->boSARAH == 0 && m_pSharedDrive->LSUserConfig.bChkUpdate != 0)
                {
                    kOs = 1;
                }
                else
                {
                    kOs = 0;
                }

                tbbtnChkUpdate.Visible = (kOs != 0);
            }
            else
            {
                tbbtnChkUpdate.Visible = false;
            }

            tbbtnAbout.Visible = true;
            tbbtnHelp.Visible = true;
            tbbtnUpdate.Visible = true;

            return bRetValue;
        }

        public unsafe bool OnAbout()
        {
            bool bRetValue = true;

            bRetValue = Module1.LSShowAbout(m_pLSOwner, null, Module1.XLS_TXT_BZN_SHAREDDRIVE(m_pLSOwner), false);

            return bRetValue;
        }

        public unsafe bool OnHelp()
        {
            bool bRetValue = true;

            bRetValue = Module1.LSOpenLink(m_pLSOwner, Module1.XLS_PROGRAM_INFO_URL(m_pLSOwner, null), true);

            return bRetValue;
        }

        public unsafe bool OnCloseApp()
        {
            bool bRetValue;

            // bAutoPaste records whether the window was minimized at this moment.
            if (WindowState == FormWindowState.Minimized)
            {
                m_pSharedDrive->bAutoPaste = 1;
            }
            else
            {
                m_pSharedDrive->bAutoPaste = 0;
            }

            // The designer sets ControlBox to false, so this normally starts tmrClose and Close
            // follows 500 ms later.
            if (ControlBox == false)
            {
                tmrClose.Start();
            }

            bRetValue = true;

            return bRetValue;
        }

        /*   Closed   */
        public unsafe bool OnClosedApp()
        {
            bool bRetValue;

            // Close and minimize are disabled during shutdown so they cannot start a second one.
            // Both are enabled again at the end.
            btnClose.Enabled = false;
            btnMinimize.Enabled = btnClose.Enabled;

            /*   Ladebalken einblenden   */
            progressBar.Maximum = 100;
            progressBar.Minimum = 0;
            progressBar.Step = 10;
            progressBar.Value = 30;

            /***  Sicherungskopieneinfügungs-Event stoppen                                   */
            tmrPaste.Stop();

            /***  Überprüfen-Timer stoppen                                                        */
            tmrChkButtons.Stop();

            /***  Aktualisieren-Timer stoppen                                                        */
            tmrUpdate.Stop();

            /***  Ticker Schließen stoppen                                                      */
            tmrClose.Stop();

            /***  Schließen-Intervall stoppen                                                    */
            tmrAutoClose.Stop();

            /***  Einstellungsänderungsereignis stoppen   */
            Module1.SDStopChangeEvent(m_pSharedDrive, 0);

            /***  Datenträger schließen   */
            Module1.SDCloseVolume(m_pSharedDrive);

            m_pSharedDrive->bClosed = 1;
 
            if (m_pLSOwner != null)
            {
                m_pLSOwner->bAbortAll = 1;
            }

            /***  Notification-Thread schließen  */
            Module1.DoCloseLSNotifyThread(m_pLSOwner, &(m_pSharedDrive->dwHandle));

            // The progress bar moves 30, then 60, then 100 across the shutdown steps.
            progressBar.Value = 60;

            /***  Fenstergeometrie sichern    */
            APMSaveWindowRect();


            /***  Arbeitsspeicher freigeben    */
            Module1.DoSymmCryptClose(m_pLSOwner, 3, m_pSharedDrive->hCrypter);

            Module1.DoSymmCryptClose(m_pLSOwner, 4, m_pSharedDrive->hCrypter);

            progressBar.Value = progressBar.Maximum;

            if (m_pLSOwner != null)
            {
                m_pLSOwner->bLSDebug = 0;
            }

            /*  Old Alt Gauge recovery...  */
            if (m_pLSOwner != null)
            {
                // Gives back the gauge handle that SharedDriveTray_MouseClick replaced when bOnTop
                // was set.
                m_pLSOwner->hWndGauge = m_hWndOldAltGauge;
            }
    
            if (m_pLSOwner != null)
            {
                m_pLSOwner->hWndForeground = m_hWndParent;
            }

            btnClose.Enabled = true;
            btnMinimize.Enabled = btnClose.Enabled;

            bRetValue = true;

            return bRetValue;
        }

        public bool DoSelectAllLVItems()
        {
            ListViewItem pItem = null;
            System.Collections.IEnumerator pEnum = null;

            bool bRetValue;

            pEnum = lvSharedDrive.Items.GetEnumerator();

            // Each newly selected item raises ItemSelectionChanged, which re-runs DoSetEnableLV.
            // The method always returns true.
            while (pEnum.MoveNext())
            {
                pItem = (ListViewItem)pEnum.Current;

                if (pItem != null)
                {
                    pItem.Selected = true;
                }
            }

            bRetValue = true;

            return bRetValue;
        }
    }
}
