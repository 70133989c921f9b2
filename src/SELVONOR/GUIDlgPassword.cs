/*
 * A password dialog that takes a password and, on OK, copies it into a native buffer the caller
 * passes in, then reports the outcome through public flags. The password can be typed, entered
 * with eight picture buttons that each post a fixed series of key messages to the field, or typed
 * on the on-screen keyboard. In scrambler mode a 50 ms timer posts random decoy keystrokes to the
 * focused field. KeyDown and KeyPress, helped by m_DecoyKeys, record only the real characters into
 * a separate 257-byte native buffer, and FormClosing hands that buffer back instead of the field
 * text. Switching the scrambler checkbox closes the dialog with m_bReinitWithScrambler set, and
 * Dispose(true) runs Cleanup to release what the constructor obtained.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Resources;

namespace SELVONOR
{
	public partial class GUIDlgPassword : Form
	{
		/* Private global variables */

		unsafe private sbyte* m_pszScramblePass = null;
		/// <summary>
		/// Tick counter that runs 0 to 5 and wraps. A decoy is tried on the tick where it equals
		/// m_dwScrambleCode.
		/// </summary>
		uint  m_dwScrambleCount = 0;
		uint  m_dwScrambleCode  = 0;
		/// <summary>
		/// Last result of LSScrambleKey. It is reset to zero whenever the scramble buffer is wiped.
		/// </summary>
		uint  m_dwPassScramble  = 0;
		/// <summary>
		/// Armed by edtPassword_Leave and the checkbox. While it is set, the next real key or
		/// picture click restarts the stopped timer and disarms it again.
		/// </summary>
		bool  m_bStartScrambler = false;
		/// <summary>
		/// Decides whether tmrScrambler_Tick re-enables the timer at its end. Leave, FormClosing
		/// and an over-long field clear it, which ends the cycle after the current tick.
		/// </summary>
		bool  m_bRestartTimer   = false;
		/// <summary>
		/// Set just before a decoy is posted and cleared by the next key-up. edtPassword_Leave
		/// waits on it.
		/// </summary>
		bool  m_bMemScbler      = false;
		/// <summary>
		/// Follows the checkbox. The picture handlers clear it while they post their keys, so a
		/// tick that still runs cannot post decoys in between.
		/// </summary>
		bool  m_bScrambler      = false;
		/// <summary>
		/// Fixed at construction. The tick needs it, together with m_bScrambler, before it tries a
		/// decoy.
		/// </summary>
		bool  m_bScramblerActiv = false;
		/// <summary>
		/// Fixed at construction and not changed by the checkbox. It decides whether keys are
		/// recorded into the scramble buffer and which text FormClosing hands back.
		/// </summary>
		bool  m_bNoScrambler    = false;
		bool  m_bStartUpTimer   = false;
		/// <summary>
		/// The caller's output buffer of m_dwPasswordSize bytes. It is written only on OK and is
		/// never freed here.
		/// </summary>
		unsafe private sbyte* m_pPassword = null;
		/// <summary>
		/// Product ID and user name both come from LSInitDialog and are freed with LSFree in
		/// Cleanup.
		/// </summary>
		unsafe private sbyte* m_pProductID = null;
		unsafe private sbyte* m_pUsrNam = null;
		uint  m_dwPasswordSize = 0;
		/// <summary>
		/// Filled by LSInitDialog and applied in the constructor. Cleanup destroys its embedded
		/// GUIDesign before deleting it.
		/// </summary>
		unsafe private TLSSkin* m_pLSSkin = null;
		tag_TLSEvent m_LSEvent = new tag_TLSEvent();
		/// <summary>
		/// The owner's window handle, saved by the Shown handler when the owner is pointed at this
		/// dialog. Cleanup writes it back.
		/// </summary>
		unsafe private HWND__* m_hWndParent = null;
		unsafe private TLSUserConfig* m_pLSUserConfig = null;
		unsafe private TLSErrHandler* m_pLSErrHandler = null;
		unsafe private TLSOwner* m_pLSOwner = null;

		const uint WM_KEYDOWN = 0x0100;
		const uint WM_KEYUP   = 0x0101;

		/* Public global variables */
		public bool m_bReinitWithScrambler = false;
		/// <summary>
		/// Set in FormClosing and read after the dialog closes. OK gives m_bRetVal true and
		/// m_bGlobalAbort false. Cancel or the window frame gives false and true. A scrambler
		/// switch gives false for both.
		/// </summary>
		public bool m_bRetVal = false;
		public bool m_bGlobalAbort = false;

		/* Controls */
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel pnlInfoHeader;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.PictureBox pictureBoxError;
		private System.Windows.Forms.Panel pnlText;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnChangeSymmSystem;
		private System.Windows.Forms.Panel pnlInfoButton;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Panel pnlInput;
		private System.Windows.Forms.PictureBox imgPass1;
		private System.Windows.Forms.PictureBox imgPass8;
		private System.Windows.Forms.PictureBox imgPass5;
		private System.Windows.Forms.PictureBox imgPass6;
		private System.Windows.Forms.PictureBox imgPass7;
		private System.Windows.Forms.PictureBox imgPass2;
		private System.Windows.Forms.PictureBox imgPass3;
		private System.Windows.Forms.PictureBox imgPass4;
		private System.Windows.Forms.Panel pnlUnten;
		private System.Windows.Forms.CheckBox chkUseScrambler;
		private System.Windows.Forms.Label stPassword;
		private System.Windows.Forms.Button btnPasswortSichtbar;
		private System.Windows.Forms.TextBox edtPassword;
		private System.Windows.Forms.Button btnExtKeybd;
		private System.Windows.Forms.Timer tmrScrambler;
		private System.ComponentModel.IContainer components;

		/* Private methods */

		unsafe private void Cleanup()
		{
			//Free memory
			if(m_pszScramblePass != null)
				Module1.LSFree(m_pszScramblePass);
			// Each pointer is nulled after it is freed, so a second Cleanup finds nothing left to
			// free.
			m_pszScramblePass = null;
			if(m_pProductID != null)
				Module1.LSFree(m_pProductID);
			m_pProductID = null;
			if(m_pUsrNam != null)
				Module1.LSFree(m_pUsrNam);
			m_pUsrNam = null;
			m_dwScrambleCode  = 0;
			m_dwScrambleCount = 0;
			m_dwPassScramble  = 0;

			//Free handicap
			if(m_pLSOwner != null)
			{
				// The saved handle goes back into the owner before the owner is handed to
				// FreeLSOwner.
				m_pLSOwner->hWindow = m_hWndParent;
				Module1.FreeLSOwner(m_pLSOwner);
				m_pLSOwner = null;
			}
			// m_pPassword is not freed, because it belongs to the caller.
			if(m_pLSUserConfig != null)
				Module1.delete(m_pLSUserConfig);
			m_pLSUserConfig = null;
			if(m_pLSSkin != null)
			{
				// The design lives inside the skin, so it is destroyed before the skin is deleted.
				Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign);
				Module1.delete(m_pLSSkin);
			}
			m_pLSSkin = null;
			if(components != null)
				components.Dispose();
		}

		/// <summary>
		/// Message 2035 is consumed by OnMsgApp and never reaches the base procedure. Every other
		/// message takes the normal path.
		/// </summary>
		unsafe protected override void WndProc(ref Message m)
		{
			if(!OnMsgApp(m))
				base.WndProc(ref m);
		}

		
		/// <summary>
		/// Creates the controls and wires their events. Layout and texts come from the form's
		/// resources. The 50 ms tmrScrambler interval sets the scrambler's tick rate.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIDlgPassword));
			this.pnlInfoHeader = new System.Windows.Forms.Panel();
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.pictureBoxError = new System.Windows.Forms.PictureBox();
			this.pnlText = new System.Windows.Forms.Panel();
			this.btnExtKeybd = new System.Windows.Forms.Button();
			this.edtPassword = new System.Windows.Forms.TextBox();
			this.btnPasswortSichtbar = new System.Windows.Forms.Button();
			this.stPassword = new System.Windows.Forms.Label();
			this.pnlUnten = new System.Windows.Forms.Panel();
			this.chkUseScrambler = new System.Windows.Forms.CheckBox();
			this.pnlInput = new System.Windows.Forms.Panel();
			this.imgPass8 = new System.Windows.Forms.PictureBox();
			this.imgPass5 = new System.Windows.Forms.PictureBox();
			this.imgPass6 = new System.Windows.Forms.PictureBox();
			this.imgPass7 = new System.Windows.Forms.PictureBox();
			this.imgPass2 = new System.Windows.Forms.PictureBox();
			this.imgPass3 = new System.Windows.Forms.PictureBox();
			this.imgPass4 = new System.Windows.Forms.PictureBox();
			this.imgPass1 = new System.Windows.Forms.PictureBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnChangeSymmSystem = new System.Windows.Forms.Button();
			this.pnlInfoButton = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.tmrScrambler = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlInfoHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
			this.pnlText.SuspendLayout();
			this.pnlUnten.SuspendLayout();
			this.pnlInput.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgPass8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass1)).BeginInit();
			this.pnlInfoButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlInfoHeader
			// 
			this.pnlInfoHeader.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pnlInfoHeader, "pnlInfoHeader");
			this.pnlInfoHeader.Controls.Add(this.lblInfo);
			this.pnlInfoHeader.Controls.Add(this.lblHeader);
			this.pnlInfoHeader.Controls.Add(this.pictureBoxError);
			this.pnlInfoHeader.Name = "pnlInfoHeader";
			// 
			// lblInfo
			// 
			resources.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.BackColor = System.Drawing.Color.Transparent;
			this.lblInfo.Name = "lblInfo";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.BackColor = System.Drawing.Color.Transparent;
			this.lblHeader.Name = "lblHeader";
			// 
			// pictureBoxError
			// 
			this.pictureBoxError.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBoxError, "pictureBoxError");
			this.pictureBoxError.Name = "pictureBoxError";
			this.pictureBoxError.TabStop = false;
			// 
			// pnlText
			// 
			this.pnlText.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.pnlText.Controls.Add(this.btnExtKeybd);
			this.pnlText.Controls.Add(this.edtPassword);
			this.pnlText.Controls.Add(this.btnPasswortSichtbar);
			this.pnlText.Controls.Add(this.stPassword);
			this.pnlText.Controls.Add(this.pnlUnten);
			this.pnlText.Controls.Add(this.pnlInput);
			resources.ApplyResources(this.pnlText, "pnlText");
			this.pnlText.Name = "pnlText";
			// 
			// btnExtKeybd
			// 
			resources.ApplyResources(this.btnExtKeybd, "btnExtKeybd");
			this.btnExtKeybd.BackColor = System.Drawing.Color.Transparent;
			this.btnExtKeybd.Name = "btnExtKeybd";
			this.btnExtKeybd.UseVisualStyleBackColor = false;
			this.btnExtKeybd.Click += new System.EventHandler(this.btnExtKeybd_Click);
			// 
			// edtPassword
			// 
			this.edtPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.edtPassword, "edtPassword");
			this.edtPassword.Name = "edtPassword";
			this.edtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edtPassword_KeyDown);
			this.edtPassword.Leave += new System.EventHandler(this.edtPassword_Leave);
			this.edtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtPassword_KeyUp);
			// 
			// btnPasswortSichtbar
			// 
			resources.ApplyResources(this.btnPasswortSichtbar, "btnPasswortSichtbar");
			this.btnPasswortSichtbar.Name = "btnPasswortSichtbar";
			this.btnPasswortSichtbar.UseVisualStyleBackColor = true;
			this.btnPasswortSichtbar.Click += new System.EventHandler(this.btnPasswortSichtbar_Click);
			// 
			// stPassword
			// 
			resources.ApplyResources(this.stPassword, "stPassword");
			this.stPassword.Name = "stPassword";
			// 
			// pnlUnten
			// 
			resources.ApplyResources(this.pnlUnten, "pnlUnten");
			this.pnlUnten.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlUnten.Controls.Add(this.chkUseScrambler);
			this.pnlUnten.Name = "pnlUnten";
			// 
			// chkUseScrambler
			// 
			resources.ApplyResources(this.chkUseScrambler, "chkUseScrambler");
			this.chkUseScrambler.BackColor = System.Drawing.Color.Transparent;
			this.chkUseScrambler.Name = "chkUseScrambler";
			this.chkUseScrambler.UseVisualStyleBackColor = false;
			this.chkUseScrambler.Click += new System.EventHandler(this.chkUseScrambler_Click);
			// 
			// pnlInput
			// 
			resources.ApplyResources(this.pnlInput, "pnlInput");
			this.pnlInput.Controls.Add(this.imgPass8);
			this.pnlInput.Controls.Add(this.imgPass5);
			this.pnlInput.Controls.Add(this.imgPass6);
			this.pnlInput.Controls.Add(this.imgPass7);
			this.pnlInput.Controls.Add(this.imgPass2);
			this.pnlInput.Controls.Add(this.imgPass3);
			this.pnlInput.Controls.Add(this.imgPass4);
			this.pnlInput.Controls.Add(this.imgPass1);
			this.pnlInput.Name = "pnlInput";
			// 
			// imgPass8
			// 
			this.imgPass8.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass8, "imgPass8");
			this.imgPass8.Name = "imgPass8";
			this.imgPass8.TabStop = false;
			this.imgPass8.Click += new System.EventHandler(this.imgPass8_Click);
			// 
			// imgPass5
			// 
			this.imgPass5.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass5, "imgPass5");
			this.imgPass5.Name = "imgPass5";
			this.imgPass5.TabStop = false;
			this.imgPass5.Click += new System.EventHandler(this.imgPass5_Click);
			// 
			// imgPass6
			// 
			this.imgPass6.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass6, "imgPass6");
			this.imgPass6.Name = "imgPass6";
			this.imgPass6.TabStop = false;
			this.imgPass6.Click += new System.EventHandler(this.imgPass6_Click);
			// 
			// imgPass7
			// 
			this.imgPass7.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass7, "imgPass7");
			this.imgPass7.Name = "imgPass7";
			this.imgPass7.TabStop = false;
			this.imgPass7.Click += new System.EventHandler(this.imgPass7_Click);
			// 
			// imgPass2
			// 
			this.imgPass2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass2, "imgPass2");
			this.imgPass2.Name = "imgPass2";
			this.imgPass2.TabStop = false;
			this.imgPass2.Click += new System.EventHandler(this.imgPass2_Click);
			// 
			// imgPass3
			// 
			this.imgPass3.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass3, "imgPass3");
			this.imgPass3.Name = "imgPass3";
			this.imgPass3.TabStop = false;
			this.imgPass3.Click += new System.EventHandler(this.imgPass3_Click);
			// 
			// imgPass4
			// 
			this.imgPass4.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass4, "imgPass4");
			this.imgPass4.Name = "imgPass4";
			this.imgPass4.TabStop = false;
			this.imgPass4.Click += new System.EventHandler(this.imgPass4_Click);
			// 
			// imgPass1
			// 
			this.imgPass1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.imgPass1, "imgPass1");
			this.imgPass1.Name = "imgPass1";
			this.imgPass1.TabStop = false;
			this.imgPass1.Click += new System.EventHandler(this.imgPass1_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnChangeSymmSystem
			// 
			resources.ApplyResources(this.btnChangeSymmSystem, "btnChangeSymmSystem");
			this.btnChangeSymmSystem.Name = "btnChangeSymmSystem";
			this.btnChangeSymmSystem.UseVisualStyleBackColor = true;
			this.btnChangeSymmSystem.Click += new System.EventHandler(this.btnChangeSymmSystem_Click);
			// 
			// pnlInfoButton
			// 
			this.pnlInfoButton.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pnlInfoButton, "pnlInfoButton");
			this.pnlInfoButton.Controls.Add(this.btnCancel);
			this.pnlInfoButton.Controls.Add(this.btnChangeSymmSystem);
			this.pnlInfoButton.Controls.Add(this.btnOk);
			this.pnlInfoButton.Name = "pnlInfoButton";
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// tmrScrambler
			// 
			this.tmrScrambler.Interval = 50;
			this.tmrScrambler.Tick += new System.EventHandler(this.tmrScrambler_Tick);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlInfoHeader);
			this.Controls.Add(this.pnlText);
			this.Controls.Add(this.pnlInfoButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GUIDlgPassword";
			this.Shown += new System.EventHandler(this.GUIDlgPassword_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIDlgPassword_FormClosing);
			this.pnlInfoHeader.ResumeLayout(false);
			this.pnlInfoHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
			this.pnlText.ResumeLayout(false);
			this.pnlText.PerformLayout();
			this.pnlUnten.ResumeLayout(false);
			this.pnlUnten.PerformLayout();
			this.pnlInput.ResumeLayout(false);
			this.pnlInput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgPass8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass1)).EndInit();
			this.pnlInfoButton.ResumeLayout(false);
			this.pnlInfoButton.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// While the dialog is open, the owner's window handle is swapped for this dialog's handle,
		/// so later calls made with m_pLSOwner see this window. Cleanup restores the saved handle.
		/// </summary>
		unsafe private void GUIDlgPassword_Shown(object sender, EventArgs e)
		{
			if(m_pLSOwner != null)
			{
				//Set default handle to this window
				m_hWndParent = m_pLSOwner->hWindow;
				m_pLSOwner->hWindow = (HWND__*)this.Handle.ToPointer();
			}
			// The field gets focus because the tick posts decoys only while the field is focused.
			edtPassword.Focus();
		}
		

		/// <summary>
		/// This only records the event. The password is copied in FormClosing, which Close
		/// triggers.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			m_LSEvent = tag_TLSEvent.LST_OK;
			Close();
		}


		/// <summary>
		/// This has the same effect as closing by the window frame, because m_LSEvent starts as
		/// LST_CANCEL.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_LSEvent = tag_TLSEvent.LST_CANCEL;
			Close();
		}


		/// <summary>
		/// A plain field gets '#' in scrambler mode or '*' otherwise. Any masking character, '#'
		/// included, makes the field plain again, and the tooltip always names the next action.
		/// </summary>
		unsafe private void btnPasswortSichtbar_Click(object sender, EventArgs e)
		{
			switch(edtPassword.PasswordChar)
			{
				case '\x0000':
					if(m_bScrambler)
					{
						edtPassword.PasswordChar = '#';
					}
					else
					{
						edtPassword.PasswordChar = '*';
					}
					toolTip.SetToolTip(btnPasswortSichtbar, new String(Module1.XLS_TXT_PW_IN_PLAIN(m_pLSOwner)));
					break;
				case '*':
					edtPassword.PasswordChar = '\x0000';
					toolTip.SetToolTip(btnPasswortSichtbar, new String(Module1.XLS_TXT_PW_HIDE(m_pLSOwner)));
					break;
				default:
					edtPassword.PasswordChar = '\x0000';
					toolTip.SetToolTip(btnPasswortSichtbar, new String(Module1.XLS_TXT_PW_HIDE(m_pLSOwner)));
					break;
			}
			// The button click moved focus away and stopped the scrambler through Leave. It
			// resumes with the next real key.
			edtPassword.Focus();
		}


		unsafe private void tmrScrambler_Tick(object sender, EventArgs e)
		{
			// The timer is off for the length of the tick and is re-enabled at its end only while
			// m_bRestartTimer holds.
			tmrScrambler.Enabled = false;
			// A decoy is tried only when the counter meets the code. Example: after a focused
			// attempt the counter ends the tick at 1, so with a new code of 3 the next attempt
			// comes two ticks, or 100 ms, later.
			if(m_bScrambler 
				&& m_bScramblerActiv 
				&& (m_dwScrambleCount == m_dwScrambleCode))
			{
				if(edtPassword.Focused)
				{
					// Generate new code for scramble
					m_dwScrambleCode = Module1.FLS_GetRandom(128);
					// Only codes in these three ranges are posted. Any other draw skips this round
					// but still resets the counter and draws a new code below.
					if((m_dwScrambleCode >= 48 && m_dwScrambleCode <= 57)
						|| (m_dwScrambleCode >= 65 && m_dwScrambleCode <= 90)
						|| (m_dwScrambleCode >= 96 && m_dwScrambleCode <= 111))
					{
						// Get pointer to a string in ansi format

						sbyte* password = (sbyte*)Marshal.StringToHGlobalAnsi(edtPassword.Text).ToPointer();
						
						// The length of the ANSI copy must stay below MaxLength / 4, which is 64
						// with the constructor's 256. A longer field falls to the else branch,
						// which ends the timer cycle.
						if(password != null 
							&& m_bScrambler 
							&& Module1.strlen(password) < edtPassword.MaxLength / 4)
						{
							// Posting happens only while this dialog is the active window.
							if(Module1.GetActiveWindow() == this.Handle.ToPointer())
							{
								// Set before the post and cleared in edtPassword_KeyUp, so
								// edtPassword_Leave can wait until the posted decoy keystroke has
								// been handled; without a post no key-up would clear it.
								m_bMemScbler = true;
								Module1.PostMessageEx((HWND__*)this.edtPassword.Handle.ToPointer(), (ushort)m_dwScrambleCode, true);
								// Kept so that edtPassword_KeyDown tells the decoy from a picture key
								m_DecoyKeys.Add(m_dwScrambleCode);
							}
						}
						else if(m_bRestartTimer)
						{
							// Stop scrambler
							m_bRestartTimer = false;
						}
						// The unmanaged ANSI copy is freed whether or not a decoy was posted.
						Marshal.FreeHGlobal((IntPtr)password);
						password = null;
					}
					// The reset and the redraw happen on every focused match, even when the drawn
					// code was out of range.
					m_dwScrambleCount = 0;
					// Generate new next code to change password
					m_dwScrambleCode  = Module1.FLS_GetRandom(5);
				}
			}
			// At 5 the counter goes back to 0, and below 5 it is incremented.
			if(m_dwScrambleCount < 5)
			{
				m_dwScrambleCount++;
			}
			else
			{
				m_dwScrambleCount = 0;
			}
			// This is false once Leave, FormClosing or the else branch above has cleared
			// m_bRestartTimer, and the timer then stays stopped.
			tmrScrambler.Enabled = m_bRestartTimer;
		}


		/// <summary>
		/// Any key-up clears the flag, which ends the wait loop in edtPassword_Leave.
		/// </summary>
		private void edtPassword_KeyUp(object sender, KeyEventArgs e)
		{
			if(m_bMemScbler)
			{
				m_bMemScbler = false;
			}
		}


		unsafe private void chkUseScrambler_Click(object sender, EventArgs e)
		{
			// Acts only when the checkbox state differs from the current mode.
			if(m_bScrambler != chkUseScrambler.Checked)
			{
				m_bScrambler = chkUseScrambler.Checked;
				btnExtKeybd.Visible = !m_bScrambler;
				edtPassword.Text = "";
				m_bStartScrambler = true;
				if(m_bScrambler)
				{
					// Scrambler initialize
					m_dwScrambleCount = 0;
					m_dwPassScramble  = 0;
					m_dwScrambleCode  = Module1.FLS_GetRandom(5);
					// The buffer is wiped over its full 257 bytes, the size allocated in the
					// constructor.
					Module1.memset(m_pszScramblePass, 0, 257);
				}
				if (m_bScrambler)
					edtPassword.PasswordChar = '#';
				else
					edtPassword.PasswordChar = '*';
				// With this flag set, FormClosing reports neither OK nor abort, so the caller can
				// tell a mode switch from the other outcomes.
				m_bReinitWithScrambler = true;
				Close();
			}
		}


		/// <summary>
		/// Stops the scrambler and arms m_bStartScrambler so the next real key or picture click
		/// restarts it. It then waits in 100 ms steps until a posted decoy's key-up has cleared
		/// m_bMemScbler. The picture handlers also call it directly.
		/// </summary>
		private void edtPassword_Leave(object sender, EventArgs e)
		{
			m_bRestartTimer   = false;
			m_bStartScrambler = true;
			tmrScrambler.Enabled = false;
			while(m_bMemScbler)
			{
				Module1.LSSleep(100);
			}
		}


		/// <summary>
		/// Enters one picture key. The scrambler is paused, three key-down/key-up pairs with fixed
		/// codes are posted to the field 100 ms apart, and the scrambler is resumed.
		/// </summary>
		unsafe private void imgPass1_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			// All eight pictures are disabled so that a second click cannot mix its keys into this
			// series.
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			// Leave is called by hand because the field keeps focus. It stops the timer, arms
			// m_bStartScrambler and waits for a pending decoy.
			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			// The keys are queued, not sent. They reach edtPassword_KeyDown as posted keys that
			// were not registered as decoys, so they count as real characters and do not restart
			// the timer there.
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x48, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x6A, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x21, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x20, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x39, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x2A, 0);
			Module1.LSSleep(100);
			// The mode is restored before the restart check, which needs the original value.
			m_bScrambler = istScramblerAnUndAktiv;
			// The timer resumes only in scrambler mode, with the field focused and
			// m_bStartScrambler armed. Disarming the flag keeps KeyDown from restarting the timer
			// a second time.
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			// The pictures are re-enabled only after the last pause.
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass2_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x62, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x49, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x40, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x72, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x29, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x2B, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass3_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;
			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x68, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x6E, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x64, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x28, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x2D, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x24, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass4_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;
			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x57, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x64, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x3D, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x33, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x3C, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x34, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass5_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x78, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x67, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x21, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x61, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x7C, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x79, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass6_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;

			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x3A, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x6B, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x3B, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x61, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x31, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x76, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass7_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;
			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x49, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x5A, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x3F, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x61, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x60, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x6E, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}


		/// <summary>
		/// Same steps as imgPass1_Click, with its own three key pairs.
		/// </summary>
		unsafe private void imgPass8_Click(object sender, EventArgs e)
		{
			bool istScramblerAnUndAktiv = m_bScrambler;
			if(!edtPassword.Focused)
			{
				edtPassword.Focus();
			}
			imgPass1.Enabled = false;
			imgPass2.Enabled = false;
			imgPass3.Enabled = false;
			imgPass4.Enabled = false;
			imgPass5.Enabled = false;
			imgPass6.Enabled = false;
			imgPass7.Enabled = false;
			imgPass8.Enabled = false;
			m_bScrambler = false;

			if(edtPassword.Focused)
			{
				edtPassword_Leave(sender, e);
			}

			IntPtr tmp;
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x43, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x72, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0xFFFFFFA7, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x20, 0);
			Module1.LSSleep(100);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYDOWN, 0x28, 0);
			tmp = edtPassword.Handle;
			Module1.PostMessageW((HWND__*)tmp.ToPointer(), WM_KEYUP, 0x50, 0);
			Module1.LSSleep(100);
			m_bScrambler = istScramblerAnUndAktiv;
			if(m_bScrambler && edtPassword.Focused && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
			Module1.LSSleep(100);
			imgPass1.Enabled = true;
			imgPass2.Enabled = true;
			imgPass3.Enabled = true;
			imgPass4.Enabled = true;
			imgPass5.Enabled = true;
			imgPass6.Enabled = true;
			imgPass7.Enabled = true;
			imgPass8.Enabled = true;
		}

		/// <summary>
		/// Builds the dialog for the owner: pInfo stands above the field, and on OK the password typed
		/// goes to pPassword (dwPasswordSize bytes). With bScrambler the scrambler mixes decoy keys into
		/// the field while the real keys are kept apart in m_pszScramblePass.
		/// </summary>
		unsafe public GUIDlgPassword(TLSOwner* pLSOwner, sbyte* pInfo, sbyte* pPassword, uint dwPasswordSize, bool bScrambler)
		{
			// This must run first, because every line below sets properties on the controls it
			// creates.
			InitializeComponent();
			m_pLSOwner = pLSOwner;
			if(m_pLSOwner != null)
				Module1.LSOwnerAddRef(m_pLSOwner);
			// Fills product ID, user name, user config and skin, and Cleanup releases all four.
			Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
			m_pPassword = pPassword;
			m_dwPasswordSize = dwPasswordSize;
			// Sized for 256 characters plus a terminator. The checkbox handler and FormClosing
			// wipe the same 257 bytes.
			m_pszScramblePass = (sbyte*)Module1.LSAlloc(257);
			m_bScrambler = bScrambler;
			m_bNoScrambler = !bScrambler;
			m_bScramblerActiv = bScrambler;
			m_dwScrambleCode = Module1.FLS_GetRandom(5);
			// The default result, so any way of closing other than OK counts as cancel.
			m_LSEvent = tag_TLSEvent.LST_CANCEL;

			//Texts
			this.Text = new String(Module1.XLS_Text(m_pLSOwner, "TXT_PW_TITLE"));
			lblHeader.Text = new String(Module1.XLS_Text(m_pLSOwner, "TXT_PW_HEADER"));
			// pInfo is read as an ANSI string.
			lblInfo.Text = Module1.LSAnsiString(pInfo);
			stPassword.Text = new String(Module1.XLS_Text(m_pLSOwner, "TXT_PW_LABEL"));
			chkUseScrambler.Text = new String(Module1.XLS_Text(m_pLSOwner, "TXT_PW_SCRAMBLER"));
			btnOk.Text = new String(Module1.XLS_Text(m_pLSOwner, "BTN_OK"));
			btnCancel.Text = new String(Module1.XLS_Text(m_pLSOwner, "BTN_CANCEL"));
			btnChangeSymmSystem.Text = new String(Module1.XLS_Text(m_pLSOwner, "BTN_CIPHER"));
			toolTip.SetToolTip(btnPasswortSichtbar, new String(Module1.XLS_TXT_PW_IN_PLAIN(m_pLSOwner)));
			toolTip.SetToolTip(btnExtKeybd, new String(Module1.XLS_Text(m_pLSOwner, "TXT_PW_KEYBOARD")));

			chkUseScrambler.Checked = m_bScrambler;
			btnExtKeybd.Visible = !m_bScrambler;
			// 256 characters fit the scramble buffer; decoys stop at a quarter of it
			edtPassword.MaxLength = 256;
			if(m_bScrambler)
				edtPassword.PasswordChar = '#';
			else
				edtPassword.PasswordChar = '*';
			if(m_bScrambler)
				Module1.LSScrambleField(edtPassword);
			// KeyPress feeds the scramble buffer and relies on KeyDown having classified the same
			// key just before.
			edtPassword.KeyPress += new KeyPressEventHandler(this.edtPassword_KeyPress);
			Module1.LSApplySkin(m_pLSSkin, this);

			// The scrambler ticks from the start; it posts only while the field has the focus
			m_bRestartTimer = m_bScrambler;
			tmrScrambler.Enabled = m_bScrambler;
		}

		/* The scrambler's decoys, told from the keys typed */
		Module1.TLSDecoyKeys m_DecoyKeys = new Module1.TLSDecoyKeys();

		/// <summary>
		/// Every key message of the field passes here before the field sees it.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			m_DecoyKeys.Preview(ref m);
			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// The LS message 2035 (show the program) brings the dialog to the front; every other message
		/// goes on to the form.
		/// </summary>
		private bool OnMsgApp(Message m)
		{
			if(m.Msg == 2035)
			{
				this.WindowState = FormWindowState.Normal;
				this.Activate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Enter confirms as OK does. A posted key is a decoy when the scrambler posted its code, else a
		/// picture key; keys from the keyboard are always real, and the first one after the field was
		/// left starts the scrambler again.
		/// </summary>
		private void edtPassword_KeyDown(object sender, KeyEventArgs e)
		{
			// Return triggers OK and stops here, so the key is neither recorded nor classified.
			if(e.KeyCode == Keys.Return)
			{
				btnOk_Click(sender, e);
				return;
			}
			// LSScrambleKeyDown runs only when the dialog was built in scrambler mode.
			if(!m_bNoScrambler)
				Module1.LSScrambleKeyDown(edtPassword, e);
			// The key is classified before the restart check below reads bPostedKey.
			m_DecoyKeys.KeyDown(e);
			// Only a key from the keyboard may restart a stopped scrambler, and only while
			// m_bStartScrambler is armed. Posted decoys and picture keys never restart it.
			if(!m_DecoyKeys.bPostedKey && m_bScrambler && m_bStartScrambler && !tmrScrambler.Enabled)
			{
				m_bRestartTimer   = true;
				m_bStartScrambler = false;
				tmrScrambler.Enabled = m_bScrambler;
			}
		}

		/// <summary>
		/// In scrambler mode the character of every real key is recorded in m_pszScramblePass; the
		/// decoys' characters stay in the field only.
		/// </summary>
		unsafe private void edtPassword_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!m_bNoScrambler && !m_DecoyKeys.IsDecoyChar)
			{
				m_dwPassScramble = Module1.LSScrambleKey(m_pszScramblePass, e.KeyChar);
			}
		}

		/// <summary>
		/// The on-screen keyboard types into the field without key logger access to the keyboard.
		/// </summary>
		unsafe private void btnExtKeybd_Click(object sender, EventArgs e)
		{
			Module1.LSShellOpen(m_pLSOwner, "osk");
			// Focus returns to the field. The scrambler, stopped when the button took focus,
			// resumes with the next real key.
			edtPassword.Focus();
		}

		unsafe private void btnChangeSymmSystem_Click(object sender, EventArgs e)
		{
			Module1.LSChooseSymmSystem(m_pLSOwner, this);
			// Focus returns to the field. The scrambler, stopped when the button took focus,
			// resumes with the next real key.
			edtPassword.Focus();
		}

		/// <summary>
		/// On OK the password typed (without decoys) goes to the caller's buffer and m_bRetVal is set;
		/// the field and the scramble buffer are cleared on every way out.
		/// </summary>
		unsafe private void GUIDlgPassword_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The timer is stopped first so that no decoy lands in the field while its text is
			// read.
			m_bRestartTimer = false;
			tmrScrambler.Enabled = false;
			// A scrambler switch overrides an OK event, so a switch never counts as a confirmed
			// password.
			m_bRetVal = (m_LSEvent == tag_TLSEvent.LST_OK) && !m_bReinitWithScrambler;
			m_bGlobalAbort = !m_bRetVal && !m_bReinitWithScrambler;
			if(m_bRetVal && m_pPassword != null)
			{
				// The mode fixed at construction picks the source: the field text as shown, or the
				// scramble buffer holding only real keys.
				if(m_bNoScrambler)
					Module1.LSCopyText(m_pPassword, edtPassword.Text, m_dwPasswordSize);
				else
					Module1.LSCopyText(m_pPassword, Module1.LSAnsiString(m_pszScramblePass), m_dwPasswordSize);
			}
			edtPassword.Text = "";
			// The wipe runs after the copy above, on every close.
			Module1.memset(m_pszScramblePass, 0, 257);
			m_dwPassScramble = 0;
		}

		/// <summary>
		/// Native memory is freed only on the disposing path. base.Dispose runs in finally, so the
		/// form is disposed even if Cleanup throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				try
				{
					Cleanup();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
