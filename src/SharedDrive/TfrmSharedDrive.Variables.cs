using System;
using System.Windows.Forms;

using System.Security;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// Native drive state; most handlers use it without checking for null.
        /// </summary>
        public unsafe TSharedDrive* m_pSharedDrive;
        public TreeView m_tvSharedDrive;

        public unsafe TLSStringList* m_pLSDragList;
      
        public unsafe sbyte *m_pCaptionStr;
        public unsafe sbyte *m_pProductID;
        public unsafe sbyte *m_pUsrNam;
 
        public unsafe HWND__* m_hWndOldAltGauge;
        public unsafe HWND__* m_hWndParent;

        /*   Handles  */
        public unsafe TLSUserConfig *m_pLSUserConfig;
	    public unsafe TLSErrHandler *m_pLSErrHandler;
        public unsafe TLSOwner *m_pLSOwner;
        public unsafe TLSSkin *m_pLSSkin;

        /*  ZenritorTools   */
        public unsafe tag_TLSLngFil *m_pSelFiles;
        public uint m_dwSelFiles;

        /*   Visible nach Containerwechsel / Mutlitasking   */
        public bool m_bNotifyTrayOK;
        public bool m_bOnShowFromTray;

        /*  Recovery   */
        public bool m_bRecovery;	

        /*  internal Structs   */
        public unsafe TZenritorTools *m_pZenritorTools;

        /// <summary>
        /// m_bGlobalAbort is the managed abort flag, set together with the owner's bAbortAll.
        /// </summary>
        public unsafe bool m_bGlobalAbort, m_bCallAsAdminInt, m_bGaugeBusy;

        /// <summary>A close came while a copy ran (m_bGaugeBusy): the window closes once the copy has stopped.</summary>
        public bool m_bCloseAfterCopy;

        public uint m_dwAutoClose, m_dwAutoCloseDefault;

        /*  Structs   */
        public unsafe TLSTools* m_pLSTools;
        public unsafe TLSFile* m_pLSFile;

        public unsafe TShellAPI *m_pShellAPI;
        public bool m_bExpanding;  /*   Explorer-Browser: Explorer-Baum (link) auf dem voller - Mehrfachauswahl = pro Bereich ist 1 Wert    */
        public bool m_bSort;  /*    Sortiert der Explorer-Browser    */

        /*  Der ListBrowser    */
        public unsafe TLSList *m_pTVFIDList;	   /*  (TDriveItem*) TreeView-Item (je Drive)    */
        public unsafe TLSList *m_FIDFileList;	   /*  (TAPMExplorerItem*) ListView-Item (je Drive&Verzeichnis)    */	
        public unsafe _ITEMIDLIST *m_FPIDL;		   /*  PIDL nChildNode    */
        public unsafe IShellFolder *m_FIDesktopFolder;		  /*  IShellFolder AktVol    */
        public unsafe IShellFolder *m_FIShellFolder;		  /*  IShellFolder BaseFolder    */
        public unsafe sbyte *m_pCurIntPath;	   /*  Pseudo-Path [intern]    */
        public unsafe sbyte *m_pCurExtPath;	   /*  Volume Path [extern]    */
        public unsafe sbyte *m_MsgStr;						  /*  SARAH (Speach-Notification-Dialog-System)-MSG    */

        /*  Drag/Dropped    */
        public unsafe TSharedDriveDrag *m_pSharedDriveDrag;

        /// <summary>
        /// This window style is applied again when the window is restored from the tray.
        /// </summary>
        public int m_lOldStyle;

        public int m_iMouseX;
        public int m_iMouseY;
        public int m_xDown;
        public int m_yDown;
        public bool m_bMouseDown;
        public bool m_bEnable;
        public bool m_bMinimized;
        /// <summary>
        /// This is true only after a mouse click on a tree node, and is cleared when the window is
        /// shown from the tray.
        /// </summary>
        public bool m_bValidAfterSelect;
        public bool m_bTrayModeActive;

        public bool m_bDefTrayModeActive;
        public bool m_bLeftPressed;

        public int m_MouseX;
        public int m_MouseY;
        public bool m_bOnMsgUpdate;

        /// <summary>
        /// This is true between a left press on the title strip and deactivation; while it is set,
        /// dragging moves the form.
        /// </summary>
        public bool m_bLocPointValid;
        public System.Drawing.Point m_LocPoint;

        public FormBorderStyle m_FormBorderStyle;
        /// <summary>The normal bounds while the window is maximized (btnMaximize_Click).</summary>
        public System.Drawing.Rectangle m_rcNormal;
        /// <summary>
        /// The boxed column index of the last sort; it is read with Convert.ToInt32.
        /// </summary>
        public ValueType m_iCurColumn;
    }
}
