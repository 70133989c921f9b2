/*
 * Runs a wipe job behind an invisible, borderless form that shows only a tray icon and its menu.
 * Once the form is shown, a startup timer passes the window handle and argument list to
 * Module1.DoWipe, then DoWipeClose raises the abort flags, waits for background work and starts a
 * close timer. Meanwhile a 200 ms check timer animates the busy tray icon through LSSetTrayIcon,
 * and the menu pauses, resumes, restarts, executes, opens settings or flags closing. State is
 * shared through the native TLSOwner record and Module1 globals such as g_bWipeBackgroundPause,
 * g_bWipeBackgroundClose and bAbortAll. LSPreMessage catches one application message and routes it
 * to DoShowNormal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObsaVex {
    public partial class TfrmDoWipe : Form {
        /// <summary>
        /// Builds the tray icon, menu and timers; the timers are added to components, so the form
        /// disposes them. Intervals are tmrStartUp 50 ms, tmrchkWipe 200 ms, tmrClose 500 ms,
        /// tmrWipe 1000 ms and tmrUpdate 50 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TfrmDoWipe));
            this.WipeTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemPause = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRestart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExecute = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.tmrWipe = new System.Windows.Forms.Timer(this.components);
            this.tmrchkWipe = new System.Windows.Forms.Timer(this.components);
            this.imgLstTrayIcon = new System.Windows.Forms.ImageList(this.components);
            this.tmrStartUp = new System.Windows.Forms.Timer(this.components);
            this.tmrClose = new System.Windows.Forms.Timer(this.components);
            this.lblLoading = new System.Windows.Forms.Label();
            this.tmrUpdate = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // WipeTray
            // 
            this.WipeTray.ContextMenuStrip = this.contextMenuStrip;
            resources.ApplyResources(this.WipeTray, "WipeTray");
            this.WipeTray.DoubleClick += new System.EventHandler(this.WipeTray_DoubleClick);
            this.WipeTray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.WipeTray_MouseClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPause,
            this.toolStripMenuItemRestart,
            this.toolStripMenuItemSettings,
            this.toolStripMenuItemExecute,
            this.toolStripMenuItem2,
            this.toolStripMenuItemClose});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip_ItemClicked);
            this.contextMenuStrip.MouseLeave += new System.EventHandler(this.contextMenuStrip_MouseLeave);
            // 
            // toolStripMenuItemPause
            // 
            this.toolStripMenuItemPause.Name = "toolStripMenuItemPause";
            resources.ApplyResources(this.toolStripMenuItemPause, "toolStripMenuItemPause");
            // 
            // toolStripMenuItemRestart
            // 
            this.toolStripMenuItemRestart.Name = "toolStripMenuItemRestart";
            resources.ApplyResources(this.toolStripMenuItemRestart, "toolStripMenuItemRestart");
            // 
            // toolStripMenuItemSettings
            // 
            this.toolStripMenuItemSettings.Name = "toolStripMenuItemSettings";
            resources.ApplyResources(this.toolStripMenuItemSettings, "toolStripMenuItemSettings");
            // 
            // toolStripMenuItemExecute
            // 
            this.toolStripMenuItemExecute.Name = "toolStripMenuItemExecute";
            resources.ApplyResources(this.toolStripMenuItemExecute, "toolStripMenuItemExecute");
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            resources.ApplyResources(this.toolStripMenuItemClose, "toolStripMenuItemClose");
            // 
            // tmrWipe
            // 
            this.tmrWipe.Interval = 1000;
            this.tmrWipe.Tick += new System.EventHandler(this.tmrWipe_Tick);
            // 
            // tmrchkWipe
            // 
            this.tmrchkWipe.Interval = 200;
            this.tmrchkWipe.Tick += new System.EventHandler(this.tmrchkWipe_Tick);
            // 
            // imgLstTrayIcon
            // 
            this.imgLstTrayIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstTrayIcon.ImageStream")));
            this.imgLstTrayIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLstTrayIcon.Images.SetKeyName(0, "Shredder_Tray_A-B.png");
            this.imgLstTrayIcon.Images.SetKeyName(1, "Shredder_Tray_A-B.png");
            this.imgLstTrayIcon.Images.SetKeyName(2, "Shredder_Tray_C-D.png");
            this.imgLstTrayIcon.Images.SetKeyName(3, "Shredder_Tray_C-D.png");
            this.imgLstTrayIcon.Images.SetKeyName(4, "Shredder_Tray_E-H.png");
            this.imgLstTrayIcon.Images.SetKeyName(5, "Shredder_Tray_F-I.png");
            this.imgLstTrayIcon.Images.SetKeyName(6, "Shredder_Tray_J-G.png");
            this.imgLstTrayIcon.Images.SetKeyName(7, "Shredder_Tray_E-H.png");
            this.imgLstTrayIcon.Images.SetKeyName(8, "Shredder_Tray_F-I.png");
            this.imgLstTrayIcon.Images.SetKeyName(9, "Shredder_Tray_J-G.png");
            this.imgLstTrayIcon.Images.SetKeyName(10, "a.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(11, "b.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(12, "c.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(13, "d.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(14, "e.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(15, "f.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(16, "g.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(17, "h.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(18, "i.bmp");
            this.imgLstTrayIcon.Images.SetKeyName(19, "j.bmp");
            // 
            // tmrStartUp
            // 
            this.tmrStartUp.Interval = 50;
            this.tmrStartUp.Tick += new System.EventHandler(this.tmrStartUp_Tick);
            // 
            // tmrClose
            // 
            this.tmrClose.Interval = 500;
            this.tmrClose.Tick += new System.EventHandler(this.tmrClose_Tick);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblLoading.Name = "lblLoading";
            // 
            // tmrUpdate
            // 
            this.tmrUpdate.Interval = 50;
            this.tmrUpdate.Tick += new System.EventHandler(this.tmrUpdate_Tick);
            // 
            // TfrmDoWipe
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblLoading);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TfrmDoWipe";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TfrmDoWipe_FormClosing);
            this.Load += new System.EventHandler(this.TfrmDoWipe_Load);
            this.Shown += new System.EventHandler(this.TfrmDoWipe_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TfrmDoWipe_Paint);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		protected unsafe override void WndProc(ref Message m)
		{
			// When OnMsgApp returns true, the default window procedure is not run for that
			// message.
			if(!OnMsgApp(m))
				base.WndProc(ref m);
		}

		public bool DoShowNormal()
		{
			// Sets the close flag only while the tray icon is visible; the result is true either
			// way.
			if(WipeTray.Visible)
			{
				Module1.g_bWipeBackgroundClose = true;
			}
			return true;
		}

		public unsafe string LSSetTextWithLen(sbyte* pStr, int iMaxLen) {
			string cStr = null;
			// A null pointer or a zero length gives null, not an empty string.
			if(pStr==null || iMaxLen==0)
				return cStr;
			// Works on a copy so that writing the terminator never changes the caller's buffer; if
			// LSAlloc fails the result stays null.
			sbyte* pBuf = (sbyte*)Module1.LSAlloc(Module1.strlen(pStr) + 1);
			if(pBuf != null)
			{
				Module1.strcpy(pBuf, pStr);
				// Truncation places a terminator at iMaxLen, so for "ABCDEF" with iMaxLen 3 the
				// result is "ABC"; shorter text is kept whole.
				if(Module1.strlen(pBuf)>iMaxLen)
				{
					*(pBuf + iMaxLen) = 0x00;
				}
				cStr = new String(pBuf);
				if(pBuf != null)
				{
					Module1.LSFree(pBuf);
				}
				pBuf = null;
			}
			return cStr;
		}

		public unsafe string LSSetTextWithLen(string pStr, int iMaxLen) {
			string cStr = null;
			sbyte* pBuf = null;
			if(pStr==null || iMaxLen==0)
				return cStr;
			// Converts to ANSI first, so iMaxLen counts ANSI bytes, not .NET characters; the
			// unmanaged copy is freed before returning.
			pBuf = (sbyte*)Marshal.StringToHGlobalAnsi(pStr);
			if(pBuf != null)
			{
				if(Module1.strlen(pBuf)>iMaxLen)
				{
					*(pBuf + iMaxLen) = 0x00;
				}
				cStr = new String(pBuf);
			}
			Marshal.FreeHGlobal((IntPtr)pBuf);
			pBuf = null;
			return cStr;
		}

		/// <summary>
		/// Any exception from InitializeComponent becomes a false result, and the form may then be
		/// only partly built.
		/// </summary>
		public bool LSInitializeComponent() {
			bool bResult = true;
			try {
				InitializeComponent();
			} catch {
				bResult = false;
			}
			return bResult;
		}

		public unsafe bool LSSetTrayIcon(uint dwIconID, int iTrayIcon) {
			Icon TheIcon = null;
			bool bResult = true;
			// A negative iTrayIcon leaves the stored icon number unchanged; icon IDs 1 and 2 then
			// overwrite g_dwCurTrayIcon anyway.
			if(iTrayIcon >= 0)
			{
				Module1.g_dwCurTrayIcon = (uint)iTrayIcon;
				Module1.g_iIconIndex = iTrayIcon;
			}
			// IDs 1, 2 and 4 to 9 map to the preloaded icons; any other ID, or an icon field still
			// null, gives a false result and leaves the tray icon as it was.
			switch(dwIconID)
			{
				case 1:
					TheIcon = pIconWait;
					Module1.g_dwCurTrayIcon = 1;
					break;
				case 2:
					TheIcon = pIconPause;
					Module1.g_dwCurTrayIcon = 2;
					break;
				case 4:
					TheIcon = pIconBusy1;
					break;
				case 5:
					TheIcon = pIconBusy2;
					break;
				case 6:
					TheIcon = pIconBusy3;
					break;
				case 7:
					TheIcon = pIconBusy4;
					break;
				case 8:
					TheIcon = pIconBusy5;
					break;
				case 9:
					TheIcon = pIconBusy6;
					break;
			}
			if(TheIcon != null)
			{
				bResult = true;
			}
			else
			{
				bResult = false;
			}
			if(bResult)
			{
				try {
					WipeTray.Icon = TheIcon;
				} catch {
					bResult = false;
				}
			}
			// Messages are pumped even when no icon was set, so timer ticks and menu clicks can
			// run inside this call.
			System.Windows.Forms.Application.DoEvents();
			Module1.LSProcessMessages(0, 0, 0);
			return bResult;
		}

		public uint LSGetTrayIcon() {
			return Module1.g_dwCurTrayIcon;
		}

		public unsafe bool DoWipePause() {
			bool bResult = true;
			// The item is disabled while its state and caption are swapped, so it cannot be
			// clicked twice in the middle.
			toolStripMenuItemPause.Enabled = false;
			if(Module1.g_bWipeBackgroundPause)
			{
				// On resume the abort flags drop back to the close flag, so a close requested
				// during the pause keeps the job aborted.
				m_bGlobalAbort = Module1.g_bWipeBackgroundClose;
				if(m_pLSOwner != null)
				{
					m_pLSOwner->bAbortAll = (byte)(Module1.g_bWipeBackgroundClose ? 1 : 0);
				}
				Module1.g_bWipeBackgroundPause = false;
				toolStripMenuItemPause.Text = new String(Module1.XLS_BTN_PAUSE(m_pLSOwner));
			}
			else
			{
				// Pausing is done by setting the abort flags; the caption then switches to the
				// XLS_BTN_FORTFAHREN text.
				m_bGlobalAbort = true;
				if(m_pLSOwner != null)
				{
					m_pLSOwner->bAbortAll = 1;
				}
				Module1.g_bWipeBackgroundPause = true;
				toolStripMenuItemPause.Text = new String(Module1.XLS_BTN_FORTFAHREN(m_pLSOwner));
			}
			toolStripMenuItemPause.Enabled = true;
			return bResult;
		}

		public unsafe bool DoWipeClose() {
			uint dwZeit = 0;
			bool bResult = true;
			toolStripMenuItemClose.Enabled = false;
			// A paused job is resumed first to clear the pause flag, and the abort flags are then
			// forced on below.
			if(Module1.g_bWipeBackgroundPause)
			{
				DoWipePause();
			}
			if(m_pLSOwner != null && m_pLSOwner->bAbortAll == 0)
			{
				m_pLSOwner->bAbortAll = 1;
			}
			m_bGlobalAbort = true;
			if(!Module1.g_bWipeBackgroundClose)
			{
				Module1.g_bWipeBackgroundClose = true;
			}
			// Stops every work timer and hides the tray icon before the wait, so no tick restarts
			// work or changes the icon during shutdown.
			tmrchkWipe.Enabled = false;
			tmrWipe.Enabled = false;
			tmrStartUp.Enabled = false;
			tmrStartUp.Interval = 20;
			WipeTray.Visible = false;
			dwZeit = 50;
			// Waits at most 50 rounds of LSSleep(100), about five seconds, for background work to
			// finish, then one more second before closing.
			while((Module1.g_bWipeBackgroundDriveThrRun || Module1.g_bWipeBackGround) && dwZeit > 0)
			{
				Module1.LSSleep(100);
				if(dwZeit > 0)
					dwZeit = dwZeit-1;
			}
			Module1.LSSleep(1000);
			// Closing goes through tmrClose, 500 ms later, so Close runs from a timer tick and not
			// inside the startup tick that called this method.
			tmrClose.Start();
			return bResult;
		}

		private void contextMenuStrip_ItemClicked(System.Object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			this.contextMenuStrip.Close();
			Module1.LSSleep(100);
			// Items are matched by their current caption rather than by reference, which still
			// finds the Pause item after its caption changes; if two items shared a caption, the
			// first test in this chain would win.
			if(e!=null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemPause.Text)
			{
				DoWipePause();
			}
			else
			    if(e!=null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemExecute.Text)
			    {
					DoWipeExecute();
				}
				else
					if(e!=null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemRestart.Text)
					{
						DoWipeRestart();
					}
					else
						if(e!=null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemSettings.Text)
						{
							DoWipeEinstellungen();
						}
						else
							if(e!=null && e.ClickedItem != null && e.ClickedItem.Text == toolStripMenuItemClose.Text)
							{
								// Close only raises the flag; the shutdown itself is left to the
								// code that reads it.
								Module1.g_bWipeBackgroundClose = true;
							}
		}

		private unsafe void TfrmDoWipe_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(m_pLSOwner != null && m_pLSOwner->bLSDebug != 0)
			{
				m_pLSOwner->bLSDebug = 0;
			}
			if(m_pLSOwner != null)
			{
				// Closing is allowed only while the owner field iCompilation is nonzero;
				// otherwise it is cancelled, yet the steps below still run.
				if(m_pLSOwner->iCompilation != 0)
					e.Cancel = false;
				else 
					e.Cancel = true;
			}
			tmrchkWipe.Enabled = false;
			tmrWipe.Enabled = false;
			if(!Module1.g_bWipeBackgroundClose)
			{
				Module1.g_bWipeBackgroundClose = true;
			}
			if(m_pLSOwner != null && m_pLSOwner->bAbortAll == 0)
			{
				m_pLSOwner->bAbortAll = 1;
			}
			if(m_pLSOwner != null)
			{
				*(int*)&m_pLSOwner->hWindow = (int)m_hWndParent;
			}
		}

		private void TfrmDoWipe_Shown(System.Object sender, System.EventArgs e)
		{
			// The form stays invisible, and the work is deferred to a timer so that Shown returns
			// and the message loop runs before DoWipe starts.
			this.Opacity = 0;
			this.tmrStartUp.Enabled = true;
			this.tmrUpdate.Enabled = false;
		}

		private unsafe void tmrStartUp_Tick(System.Object sender, System.EventArgs e)
		{
			// The timer turns itself off so that the wipe starts only once; tmrchkWipe is enabled
			// before DoWipe so the icon can animate while it runs.
			tmrStartUp.Enabled = false;
			this.Visible = false;
			bool bRestartProc = true;
			bool bResult = true;
			tmrchkWipe.Enabled = true;
			if(m_pLSOwner != null)
			{
				*(int*)&m_pLSOwner->hWindow = (int)this.Handle.ToPointer();
			}
			// DoWipe is called directly in this tick, and DoWipeClose follows at once after it
			// returns, whatever bResult holds.
			bResult = Module1.DoWipe(m_pLSOwner, (HWND__*)this.Handle.ToPointer(), m_pLSArgList, 1, m_bRegAccessAdm, bRestartProc, 0, m_pLSWipeGUI, Module1.g_dwStatus, 0, 0);
			DoWipeClose();
		}

		private void tmrchkWipe_Tick(System.Object sender, System.EventArgs e)
		{
			bool bResult = true;
			// Disabled during the tick because LSSetTrayIcon pumps messages and could otherwise
			// re-enter this handler.
			tmrchkWipe.Enabled = false;
			if(Module1.g_dwStatus != uint.MaxValue)
			{
				// A status of uint.MaxValue skips everything; status 0 switches to the main wipe
				// timer, and that stops the icon animation for good.
				if(Module1.g_dwStatus == 0x00)
				{
					m_bOnMainWipeTimer = true;
					tmrWipe.Enabled = true;
				}
				else
				{
					if(!m_bOnMainWipeTimer)
					{
						// The countdown is reset to 2 after each icon change, so the icon advances
						// on every third tick, about every 600 ms.
						if(m_dwUpdateTray > 0)
							m_dwUpdateTray = m_dwUpdateTray-1;
						if(m_dwBusy != uint.MaxValue && m_dwUpdateTray== 0 && WipeTray.Visible && m_bInitWipeTray == bResult)
						{
							m_dwUpdateTray = 2;
							// Cycles through busy icons 4 to 9 and back to 4; any other value of
							// m_dwBusy shows icon 4 and continues at 5, while uint.MaxValue turns
							// the animation off.
							switch(m_dwBusy)
							{
								case 4:
									this.LSSetTrayIcon(4, -1);
									m_dwBusy = 5;
									break;
								case 5:
									this.LSSetTrayIcon(5, -1);
									m_dwBusy = 6;
									break;
								case 6:
									this.LSSetTrayIcon(6, -1);
									m_dwBusy = 7;
									break;
								case 7:
									this.LSSetTrayIcon(7, -1);
									m_dwBusy = 8;
									break;
								case 8:
									this.LSSetTrayIcon(8, -1);
									m_dwBusy = 9;
									break;
								case 9:
									this.LSSetTrayIcon(9, -1);
									m_dwBusy = 4;
									break;
								default:
									this.LSSetTrayIcon(4, -1);
									m_dwBusy = 5;
									break;
							}
						}
					}
				}
			}
			tmrchkWipe.Enabled = true;
		}

		private void tmrClose_Tick(System.Object sender, System.EventArgs e)
		{
			tmrClose.Stop();
			Close();
		}

		private void contextMenuStrip_MouseLeave(System.Object sender, System.EventArgs e)
		{
			this.contextMenuStrip.Close();
			Module1.LSSleep(100);
		}

		private void WipeTray_MouseClick(object sender, MouseEventArgs e)
		{
		}

		private void TfrmDoWipe_Paint(object sender, PaintEventArgs e)
		{
		}

		private void TfrmDoWipe_Load(object sender, EventArgs e)
		{
			this.BackColor = m_BackColor;
			// With the transparency key equal to the background colour, the form background is not
			// drawn, leaving only its controls.
			TransparencyKey = this.BackColor;
		}

		private void tmrUpdate_Tick(object sender, EventArgs e)
		{
			// The timer only stops itself, and Shown keeps it disabled.
			tmrUpdate.Stop();
		}

		protected unsafe override void Dispose(bool disposing) {
			if(disposing)
			{
				// base.Dispose runs even if ReleaseResources throws.
				try { ReleaseResources(); } finally { base.Dispose(true); }
			}
			else
			{
				base.Dispose(false);
			}
		}

		private System.Windows.Forms.NotifyIcon WipeTray;  
		private System.ComponentModel.IContainer components;
		public System.Drawing.Image pImageWait;
		public System.Drawing.Image pImagePause;
		public System.Drawing.Image pImageBusy1;
		public System.Drawing.Image pImageBusy2;
		public System.Drawing.Image pImageBusy3;
		public System.Drawing.Image pImageBusy4;
		public System.Drawing.Image pImageBusy5;
		public System.Drawing.Image pImageBusy6;
		public System.Drawing.Icon pIconWait;
		public System.Drawing.Icon pIconPause;
		public System.Drawing.Icon pIconBusy1;
		public System.Drawing.Icon pIconBusy2;
		public System.Drawing.Icon pIconBusy3;
		public System.Drawing.Icon pIconBusy4;
		public System.Drawing.Icon pIconBusy5;
		public System.Drawing.Icon pIconBusy6;
		private System.Windows.Forms.Timer tmrWipe;
		private System.Windows.Forms.Timer tmrchkWipe;
		private System.Windows.Forms.ImageList imgLstTrayIcon;
		public Color m_BackColor;
		public Brush m_BrushColor;
		public bool m_bInitWipeTray;
		public unsafe TLSUserConfig* m_pLSUserConfig;
		public unsafe TLSTools* m_pLSTools;
		public unsafe TZenritorTools* m_pZenritorTools;
		public unsafe TLSWipeGUI* m_pLSWipeGUI;
		public unsafe TLSStringList* pLSArgList;
		public uint m_dwAccessID;
		/// <summary>
		/// Next busy icon ID for tmrchkWipe, in the range 4 to 9; uint.MaxValue stops the
		/// animation.
		/// </summary>
		public uint m_dwBusy;
		/// <summary>
		/// Ticks left before the next icon change.
		/// </summary>
		public uint m_dwUpdateTray;
		/// <summary>
		/// Set once the status reaches 0; after that, tmrchkWipe no longer animates the icon.
		/// </summary>
		public bool m_bOnMainWipeTimer;
		public bool m_bStartUpTimer;
		public bool m_bFreeOLE;
		public bool m_bAskAsAdmin;
		public bool m_bRegAccessHig;
		public bool m_bRegAccessAdm;
		public unsafe HWND__* m_hWndParent;
		public unsafe TLSStringList* m_pLSArgList;
		public bool m_bGlobalAbort;
		public unsafe TLSErrHandler* m_pLSErrHandler;
		/// <summary>
		/// Native owner record shared with Module1; its abort and window fields are written by this
		/// form and may be null.
		/// </summary>
		public unsafe TLSOwner* m_pLSOwner;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPause;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRestart;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSettings;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.Timer tmrStartUp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExecute;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.Timer tmrUpdate;
		private System.Windows.Forms.Timer tmrClose;
	}

	/// <summary>
	/// Application message filter that holds one reference on the native owner record from
	/// construction until Dispose.
	/// </summary>
	unsafe public class LSPreMessage : System.Windows.Forms.IMessageFilter, System.IDisposable {
		private TLSOwner* m_pLSOwner;
		private TfrmDoWipe m_pOwner;
		public LSPreMessage(TLSOwner* pLSOwner, TfrmDoWipe pOwner) {
			m_pLSOwner = pLSOwner;
			if(m_pLSOwner != null)
			{
				// The AddRef here is paired with the LSOwnerRelease in ReleaseOwner.
				Module1.LSOwnerAddRef(m_pLSOwner);
			}
			m_pOwner = pOwner;
		}

		private void ReleaseOwner() {
			if(m_pLSOwner != null)
			{
				Module1.LSOwnerRelease(m_pLSOwner);
			}
			// Clearing the pointer makes a second Dispose release nothing, so the reference count
			// drops only once.
			m_pLSOwner = null;
		}

		public virtual bool PreFilterMessage(ref System.Windows.Forms.Message m) {
			bool Result = false;
			// Returning true consumes message 0x7F3 so it is not dispatched further; every other
			// message passes through.
			if(m.Msg == 0x7F3)
			{
				Result = true;
				m_pOwner.DoShowNormal();
			}
			return Result;
		}

		protected virtual void Dispose(bool disposing) {
			if(disposing)
			{
				ReleaseOwner();
			}
		}
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this); }
	}

}
