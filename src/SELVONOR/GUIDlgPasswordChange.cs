/*
 * Runs a Windows Forms dialog in which a new password is typed twice, rated for quality, and
 * copied into a caller-supplied native buffer when OK closes it with matching entries. In
 * scrambler mode, two 50 ms timers post random key codes into whichever password field has focus.
 * Meanwhile, keys classified as real are recorded into two 257-byte native buffers, and
 * GetPassword1/GetPassword2 read those buffers instead of the text boxes. Eight picture boxes post
 * fixed key-down/key-up pairs into the focused field while the scrambler is paused. Shown swaps
 * the owner's window handle for this dialog's handle, and ReleaseResources, reached through
 * Dispose(true), restores it and frees the native allocations. After closing, the caller reads
 * m_bRetVal, m_bLoopAgain, m_bReinitWithScrambler and m_bGlobalAbort to decide what happens next.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using System.Windows;
using System.Windows.Forms;

using System.Resources;

namespace SELVONOR
{
    public partial class GUIDlgPasswordChange : Form
    {
        /// <summary>
        /// Native buffer of 257 bytes from LSAlloc in the constructor that collects the characters
        /// of real keys typed into the first field in scrambler mode. GetPassword1 reads it, it is
        /// zeroed on closing and on a mode switch, and ReleaseResources frees it.
        /// </summary>
        unsafe sbyte* m_pszScramblePass1;
        unsafe sbyte* m_pszScramblePass2;

        /// <summary>
        /// Tick counter shared by both scrambler timers; it climbs from 0 to 5 and then wraps back
        /// to 0.
        /// </summary>
        uint m_dwScrambleCount;
        /// <summary>
        /// Between decoys this holds the tick count at which the next decoy fires, taken from
        /// FLS_GetRandom(5). Inside a firing tick it briefly holds the candidate key code from
        /// FLS_GetRandom(128). Both timers share it.
        /// </summary>
        uint m_dwScrambleCode;
        /// <summary>
        /// Receives the return value of LSScrambleKey and is reset to 0 whenever the scramble
        /// buffers are zeroed.
        /// </summary>
        uint m_dwPassScramble;

        /// <summary>
        /// Set by a field's KeyDown and cleared by its KeyUp, so a key-up acts only when the same
        /// field also saw the key-down. For example, an Enter pressed elsewhere and released here
        /// does nothing.
        /// </summary>
        bool m_bValidKey1;
        bool m_bValidKey2;
        /// <summary>
        /// Arming flags: when true, the next real key-down or picture key in that field may start
        /// its timer. Leave and the mode switch set them, and starting the timer clears them.
        /// </summary>
        bool m_bStartScrambler1;
        bool m_bStartScrambler2;
        /// <summary>
        /// Each tick re-enables its timer only while its flag is true. Leave, closing, and a field
        /// that has reached the decoy length limit all clear it.
        /// </summary>
        bool m_bRestartTimer1;
        bool m_bRestartTimer2;
        /// <summary>
        /// Raised just before a timer posts a decoy and cleared by a later non-Enter key-up in the
        /// matching field. While it is set, the field's Leave handler blocks in 100 ms sleeps.
        /// </summary>
        bool m_bMemScbler1;
        bool m_bMemScbler2;

        /// <summary>
        /// m_bScrambler is the current mode and is switched off briefly by the picture handlers.
        /// m_bScramblerActiv stays as constructed and must also be true for a tick to post.
        /// m_bNoScrambler also stays as constructed, and it decides whether passwords are read from
        /// the text boxes or from the scramble buffers.
        /// </summary>
        bool m_bScrambler;
        bool m_bScramblerActiv;
        bool m_bNoScrambler;
        bool m_bStartUpTimer;

        /// <summary>
        /// Caller's output buffer, which this class does not own and does not free. FormClosing
        /// writes into it at most m_dwPasswordSize bytes through LSCopyText.
        /// </summary>
        unsafe sbyte* m_pPassword;
        unsafe sbyte* m_pProductID;
        unsafe sbyte* m_pUsrNam;
        uint m_dwPasswordSize;

        /// <summary>
        /// Filled by LSInitDialog. ReleaseResources destroys its embedded GUIDesign before deleting
        /// it.
        /// </summary>
        unsafe TLSSkin* m_pLSSkin;

        /// <summary>
        /// Starts as evntCancel, so closing through the window frame is treated like Cancel. Only
        /// btnOk_Click sets evntContinue.
        /// </summary>
        tag_TLSEvent m_LSEvent;

        /// <summary>
        /// Owner's original hWindow, saved in Shown and written back in ReleaseResources.
        /// </summary>
        unsafe HWND__* m_hWndParent;

        unsafe TLSUserConfig* m_pLSUserConfig;
        unsafe TLSErrHandler* m_pLSErrHandler;
        /// <summary>
        /// Gets an extra reference in the constructor when it is non-null, and ReleaseResources
        /// hands it to FreeLSOwner.
        /// </summary>
        unsafe TLSOwner* m_pLSOwner;

        /// <summary>
        /// Results for the caller, valid after closing. m_bReinitWithScrambler means the mode was
        /// switched and the dialog should be rebuilt. m_bRetVal means the password was accepted.
        /// m_bLoopAgain means OK was given with empty or unequal entries.
        /// </summary>
        public bool m_bReinitWithScrambler;
        public bool m_bRetVal;
        public bool m_bLoopAgain;

        /// <summary>
        /// True only when none of the three other results is set, for example after Cancel or
        /// closing through the frame.
        /// </summary>
        public bool m_bGlobalAbort;

        Label lblQualiProzent;
        TextBox edtPassword2;
        ProgressBar pbQuali;
        System.Windows.Forms.Timer tmrScrambler2;
        PictureBox imgPass8;
        Panel pnlInfoHeader;
        Label lblInfo;
        Label lblHeader;
        PictureBox pictureBoxError;
        Button btnCancel;
        Panel pnlInput;
        PictureBox imgPass5;
        PictureBox imgPass6;
        PictureBox imgPass7;
        PictureBox imgPass2;
        PictureBox imgPass3;
        PictureBox imgPass4;
        PictureBox imgPass1;
        Button btnChangeSymmSystem;
        System.Windows.Forms.Timer tmrScrambler1;
        Panel pnlInfoButton;
        Button btnOk;
        CheckBox chkUseScrambler;
        Panel pnlUnten;
        Label stPassword;
        Panel pnlText;
        Button btnExtKeybd;
        TextBox edtPassword1;
        Button btnPasswortSichtbar;
        ToolTip toolTip;
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Frees every native allocation the dialog owns and nulls each pointer afterwards, so a
        /// second call skips what is already gone. It is reached only through Dispose(true).
        /// m_pPassword belongs to the caller and is left alone.
        /// </summary>
        unsafe void ReleaseResources()
        {
            if (m_pszScramblePass1 != null)
            {
                Module1.LSFree(m_pszScramblePass1);
                m_pszScramblePass1 = null;
            }

            if (m_pszScramblePass2 != null)
            {
                Module1.LSFree(m_pszScramblePass2);
                m_pszScramblePass2 = null;
            }

            if (m_pProductID != null)
            {
                Module1.LSFree(m_pProductID);
                m_pProductID = null;
            }

            if (m_pUsrNam != null)
            {
                Module1.LSFree(m_pUsrNam);
                m_pUsrNam = null;
            }

            // Scramble state is zeroed so none of it survives the dialog.
            m_dwScrambleCode = 0;
            m_dwScrambleCount = 0;
            m_dwPassScramble = 0;

            // This puts back the parent handle saved in the Shown handler. It must happen before
            // the owner is passed to FreeLSOwner and set to null, because the pointer cannot be read once
            // it has been cleared.
            if (m_pLSOwner != null)
            {
                *(int*)&m_pLSOwner->hWindow = (int)m_hWndParent;
                Module1.FreeLSOwner(m_pLSOwner);
                m_pLSOwner = null;
            }

            // User configuration from LSInitDialog, released with Module1.delete.
            if (m_pLSUserConfig != null)
            {
                Module1.delete(m_pLSUserConfig);
                m_pLSUserConfig = null;
            }

            if (m_pLSSkin != null)
            {
                // GUIDesign is a member inside the skin, so its address is valid only until the
                // skin itself is deleted on the next line.
                Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign);
                Module1.delete(m_pLSSkin);
                m_pLSSkin = null;
            }

            // Disposes the container that holds both timers and the tooltip.
            if (components != null)
                components.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            // OnMsgApp sees each message first, and a message it handles never reaches the default
            // form processing.
            if (!OnMsgApp(m))
                base.WndProc(ref m);
        }

        /// <summary>
        /// Designer layout: both scrambler timers get a 50 ms interval, and the quality bar starts
        /// at 50 until Shown recalculates it. KeyPress on both fields and TextChanged on
        /// edtPassword2 are wired in the constructor, not here.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIDlgPasswordChange));
            this.imgPass8 = new System.Windows.Forms.PictureBox();
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.pbQuali = new System.Windows.Forms.ProgressBar();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBoxError = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.imgPass5 = new System.Windows.Forms.PictureBox();
            this.imgPass6 = new System.Windows.Forms.PictureBox();
            this.imgPass7 = new System.Windows.Forms.PictureBox();
            this.imgPass2 = new System.Windows.Forms.PictureBox();
            this.imgPass3 = new System.Windows.Forms.PictureBox();
            this.imgPass4 = new System.Windows.Forms.PictureBox();
            this.imgPass1 = new System.Windows.Forms.PictureBox();
            this.btnChangeSymmSystem = new System.Windows.Forms.Button();
            this.tmrScrambler1 = new System.Windows.Forms.Timer(this.components);
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkUseScrambler = new System.Windows.Forms.CheckBox();
            this.pnlUnten = new System.Windows.Forms.Panel();
            this.stPassword = new System.Windows.Forms.Label();
            this.pnlText = new System.Windows.Forms.Panel();
            this.lblQualiProzent = new System.Windows.Forms.Label();
            this.edtPassword2 = new System.Windows.Forms.TextBox();
            this.btnExtKeybd = new System.Windows.Forms.Button();
            this.edtPassword1 = new System.Windows.Forms.TextBox();
            this.btnPasswortSichtbar = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tmrScrambler2 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.imgPass8)).BeginInit();
            this.pnlInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
            this.pnlInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPass1)).BeginInit();
            this.pnlInfoButton.SuspendLayout();
            this.pnlUnten.SuspendLayout();
            this.pnlText.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgPass8
            // 
			this.imgPass8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.imgPass8, "imgPass8");
			this.imgPass8.Name = "imgPass8";
			this.imgPass8.TabStop = false;
			this.imgPass8.Click += new System.EventHandler(this.imgPass8_Click);
            // 
            // pnlInfoHeader
            // 
			this.pnlInfoHeader.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfoHeader, "pnlInfoHeader");
			this.pnlInfoHeader.Controls.Add(this.pbQuali);
			this.pnlInfoHeader.Controls.Add(this.lblInfo);
			this.pnlInfoHeader.Controls.Add(this.lblHeader);
			this.pnlInfoHeader.Controls.Add(this.pictureBoxError);
			this.pnlInfoHeader.Name = "pnlInfoHeader";
            // 
            // pbQuali
            // 
            resources.ApplyResources(this.pbQuali, "pbQuali");
			this.pbQuali.Name = "pbQuali";
			this.pbQuali.Value = 50;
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
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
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
            // btnChangeSymmSystem
            // 
            resources.ApplyResources(this.btnChangeSymmSystem, "btnChangeSymmSystem");
			this.btnChangeSymmSystem.Name = "btnChangeSymmSystem";
			this.btnChangeSymmSystem.UseVisualStyleBackColor = true;
			this.btnChangeSymmSystem.Click += new System.EventHandler(this.btnChangeSymmSystem_Click);
            // 
            // tmrScrambler1
            // 
			this.tmrScrambler1.Interval = 50;
			this.tmrScrambler1.Tick += new System.EventHandler(this.tmrScrambler1_Tick);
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
            // chkUseScrambler
            // 
            resources.ApplyResources(this.chkUseScrambler, "chkUseScrambler");
			this.chkUseScrambler.BackColor = System.Drawing.Color.Transparent;
			this.chkUseScrambler.Name = "chkUseScrambler";
			this.chkUseScrambler.UseVisualStyleBackColor = false;
			this.chkUseScrambler.Click += new System.EventHandler(this.chkUseScrambler_Click);
            // 
            // pnlUnten
            // 
            resources.ApplyResources(this.pnlUnten, "pnlUnten");
			this.pnlUnten.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlUnten.Controls.Add(this.chkUseScrambler);
			this.pnlUnten.Name = "pnlUnten";
            // 
            // stPassword
            // 
            resources.ApplyResources(this.stPassword, "stPassword");
			this.stPassword.Name = "stPassword";
            // 
            // pnlText
            // 
			this.pnlText.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.pnlText.Controls.Add(this.lblQualiProzent);
			this.pnlText.Controls.Add(this.edtPassword2);
			this.pnlText.Controls.Add(this.btnExtKeybd);
			this.pnlText.Controls.Add(this.edtPassword1);
			this.pnlText.Controls.Add(this.btnPasswortSichtbar);
			this.pnlText.Controls.Add(this.stPassword);
			this.pnlText.Controls.Add(this.pnlUnten);
			this.pnlText.Controls.Add(this.pnlInput);
            resources.ApplyResources(this.pnlText, "pnlText");
			this.pnlText.Name = "pnlText";
            // 
            // lblQualiProzent
            // 
            resources.ApplyResources(this.lblQualiProzent, "lblQualiProzent");
			this.lblQualiProzent.ForeColor = System.Drawing.Color.Green;
			this.lblQualiProzent.Name = "lblQualiProzent";
            // 
            // edtPassword2
            // 
			this.edtPassword2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.edtPassword2, "edtPassword2");
			this.edtPassword2.Name = "edtPassword2";
			this.edtPassword2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edtPassword2_KeyDown);
			this.edtPassword2.Leave += new System.EventHandler(this.edtPassword2_Leave);
			this.edtPassword2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtPassword2_KeyUp);
            // 
            // btnExtKeybd
            // 
            resources.ApplyResources(this.btnExtKeybd, "btnExtKeybd");
			this.btnExtKeybd.BackColor = System.Drawing.Color.Transparent;
			this.btnExtKeybd.Name = "btnExtKeybd";
			this.btnExtKeybd.UseVisualStyleBackColor = false;
			this.btnExtKeybd.Click += new System.EventHandler(this.btnExtKeybd_Click);
            // 
            // edtPassword1
            // 
			this.edtPassword1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.edtPassword1, "edtPassword1");
			this.edtPassword1.Name = "edtPassword1";
			this.edtPassword1.TextChanged += new System.EventHandler(this.edtPassword1_TextChanged);
			this.edtPassword1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edtPassword1_KeyDown);
			this.edtPassword1.Leave += new System.EventHandler(this.edtPassword1_Leave);
			this.edtPassword1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtPassword1_KeyUp);
            // 
            // btnPasswortSichtbar
            // 
            resources.ApplyResources(this.btnPasswortSichtbar, "btnPasswortSichtbar");
			this.btnPasswortSichtbar.Name = "btnPasswortSichtbar";
			this.btnPasswortSichtbar.UseVisualStyleBackColor = true;
			this.btnPasswortSichtbar.Click += new System.EventHandler(this.btnPasswortSichtbar_Click);
            // 
            // tmrScrambler2
            // 
			this.tmrScrambler2.Interval = 50;
			this.tmrScrambler2.Tick += new System.EventHandler(this.tmrScrambler2_Tick);
            // 
            // GUIDlgPasswordChange
            // 
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlInfoHeader);
			this.Controls.Add(this.pnlInfoButton);
			this.Controls.Add(this.pnlText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GUIDlgPasswordChange";
			this.Shown += new System.EventHandler(this.GUIDlgPasswordChange_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIDlgPasswordChange_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.imgPass8)).EndInit();
			this.pnlInfoHeader.ResumeLayout(false);
			this.pnlInfoHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
			this.pnlInput.ResumeLayout(false);
			this.pnlInput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgPass5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imgPass1)).EndInit();
			this.pnlInfoButton.ResumeLayout(false);
			this.pnlInfoButton.PerformLayout();
			this.pnlUnten.ResumeLayout(false);
			this.pnlUnten.PerformLayout();
			this.pnlText.ResumeLayout(false);
			this.pnlText.PerformLayout();
			this.ResumeLayout(false);
        }

        /// <summary>
        /// Toggles the visibility of the entries. A masked field, shown as '*' or '#', becomes
        /// plain text. A plain field gets the mask of the current mode, for example '#' in
        /// scrambler mode. The tooltip always names what the next click will do.
        /// </summary>
        private unsafe void btnPasswortSichtbar_Click(object sender, EventArgs e)
        {
            switch (edtPassword1.PasswordChar)
            {
                // Currently plain text, so mask it again with the character for the current mode.
                case '\0':
                    if (m_bScrambler)
                        edtPassword1.PasswordChar = '#';
                    else
                        edtPassword1.PasswordChar = '*';

                    toolTip.SetToolTip(btnPasswortSichtbar, new string(Module1.XLS_TXT_PW_IN_PLAIN(m_pLSOwner)));
                    break;

                case '*':
                    edtPassword1.PasswordChar = '\0';

                    toolTip.SetToolTip(btnPasswortSichtbar, new string(Module1.XLS_TXT_PW_HIDE(m_pLSOwner)));
                    break;

                // '#' in scrambler mode lands here and, like '*', switches to plain text.
                default:
                    edtPassword1.PasswordChar = '\0';

                    toolTip.SetToolTip(btnPasswortSichtbar, new string(Module1.XLS_TXT_PW_HIDE(m_pLSOwner)));
                    break;
            }

            // The second field always copies the first, so both entries are shown or hidden
            // together.
            edtPassword2.PasswordChar = edtPassword1.PasswordChar;
            edtPassword1.Focus();
        }

        /// <summary>
        /// Acts only on a key whose key-down this field also saw (m_bValidKey1). Any other key
        /// releases a Leave handler waiting on m_bMemScbler1.
        /// </summary>
        private unsafe void edtPassword1_KeyUp(object sender, KeyEventArgs e)
        {

            if (m_bValidKey1)
            {
                // On Enter in the first field, the scrambler is stopped and SetDlgFocus is called with the
                // second field and the dialog. On Enter in the second field, the dialog is
                // confirmed as if OK had been pressed.
                if (e.KeyValue == 13)
                {
                    // The first scrambler is stopped before focus moves, so no decoy is posted
                    // during the change of field.
                    tmrScrambler1.Enabled = false;

                    if (sender == edtPassword1)
                    {
                        Module1.SetDlgFocus((HWND__*)edtPassword2.Handle.ToPointer(),
                                   (HWND__*)this.Handle.ToPointer());
                    }
                    else if (sender == edtPassword2)
                    {
                        this.btnOk_Click(sender, e);
                    }
                }
                else
                {
                    // A non-Enter key-up here clears m_bMemScbler1, which ends the wait loop in
                    // edtPassword1_Leave.
                    if (m_bMemScbler1)
                        m_bMemScbler1 = false;
                }
            }

            // Cleared whether or not the key acted, so the next key-up needs its own key-down
            // first.
            m_bValidKey1 = false;
        }

        /// <summary>
        /// Mirrors edtPassword1_KeyUp for the second field, using m_bValidKey2, tmrScrambler2 and
        /// m_bMemScbler2. Enter here goes to btnOk_Click even while OK is disabled, and FormClosing
        /// then decides whether the entries match.
        /// </summary>
        private unsafe void edtPassword2_KeyUp(object sender, KeyEventArgs e)
        {
            if (m_bValidKey2)
            {
                if (e.KeyValue == 13)
                {
                    tmrScrambler2.Enabled = false;

                    if (sender == edtPassword1)
                    {
                        Module1.SetDlgFocus((HWND__*)edtPassword2.Handle.ToPointer(),
                                   (HWND__*)this.Handle.ToPointer());
                    }
                    else if (sender == edtPassword2)
                    {
                        // Calls btnOk_Click directly, bypassing the button's Enabled state. This
                        // is how an OK with unequal entries can reach FormClosing and set
                        // m_bLoopAgain.
                        this.btnOk_Click(sender, e);
                    }
                }
                else
                {
                    if (m_bMemScbler2)
                        m_bMemScbler2 = false;
                }
            }

            m_bValidKey2 = false;
        }

        /// <summary>
        /// Stops the first field's timer, arms it for the next real key, and then blocks in 100 ms
        /// steps until m_bMemScbler1 is cleared. The picture handlers also call it directly to
        /// pause the scrambler before they post keys.
        /// </summary>
        private void edtPassword1_Leave(object sender, EventArgs e)
        {
            m_bRestartTimer1 = false;
            m_bStartScrambler1 = true;
            tmrScrambler1.Enabled = false;
            while (m_bMemScbler1)
                Module1.LSSleep(100);
        }

        /// <summary>
        /// Same as edtPassword1_Leave for the second field, using tmrScrambler2 and m_bMemScbler2.
        /// </summary>
        private void edtPassword2_Leave(object sender, EventArgs e)
        {
            m_bRestartTimer2 = false;
            m_bStartScrambler2 = true;
            tmrScrambler2.Enabled = false;
            while (m_bMemScbler2)
                Module1.LSSleep(100);
        }

        /// <summary>
        /// Posts three fixed key-down/key-up pairs into the focused field with the scrambler
        /// paused. It disables all eight pictures while it runs, stops the field's timer through
        /// its Leave handler, sleeps 100 ms after each pair, restores the mode, and then restarts
        /// the field's timer if it is armed.
        /// </summary>
        private unsafe void imgPass1_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            // With neither field focused, focus moves to the first field. If that fails, both
            // checks below stay false and the method returns without posting anything.
            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            // All eight pictures are disabled so a second click cannot start another posting
            // sequence while this one sleeps.
            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            // With m_bScrambler false, no tick posts a decoy and no key-down restarts a timer
            // between the posted pairs.
            m_bScrambler = false;

            // Calling the Leave handler stops the timer, sets m_bStartScrambler1, and waits out
            // any pending decoy before the real keys are posted.
            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            // Messages 256 and 257 are WM_KEYDOWN and WM_KEYUP. The key values are posted exactly
            // as written, with an lParam of 0.
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 72, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 106, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 33, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 32, 0);
            Module1.LSSleep(100); 
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 57, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 42, 0);
            Module1.LSSleep(100); 

            // Restores the saved mode. Because the Leave call above armed m_bStartScrambler1,
            // scrambler mode normally restarts the timer here.
            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }
                

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            // After a final 100 ms pause, the pictures are enabled again.
            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass2_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 98, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 73, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 64, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 114, 0);
            Module1.LSSleep(100); 
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 41, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 43, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass3_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 104, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 110, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 100, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 40, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 45, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 36, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass4_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 87, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 100, 0);
            Module1.LSSleep(100); 
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 61, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 51, 0);
            Module1.LSSleep(100); 
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 60, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 52, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass5_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;


            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 120, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 103, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 33, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 97, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 124, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 121, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass6_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 58, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 107, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 59, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 97, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 49, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 118, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass7_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 73, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 90, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 63, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 97, 0);
            Module1.LSSleep(100); 
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 96, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 110, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Same sequence as imgPass1_Click, with its own three key pairs.
        /// </summary>
        private unsafe void imgPass8_Click(object sender, EventArgs e)
        {
            TextBox tbxTextBox = null;
            bool bScramblerActiv = m_bScrambler;

            if ((!edtPassword1.Focused) && (!edtPassword2.Focused))
                edtPassword1.Focus();

            if (edtPassword1.Focused)
                tbxTextBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxTextBox = edtPassword2;

            if (tbxTextBox == null)
                return;

            this.imgPass1.Enabled = false;
            this.imgPass2.Enabled = false;
            this.imgPass3.Enabled = false;
            this.imgPass4.Enabled = false;
            this.imgPass5.Enabled = false;
            this.imgPass6.Enabled = false;
            this.imgPass7.Enabled = false;
            this.imgPass8.Enabled = false;

            m_bScrambler = false;

            if (edtPassword1.Focused)
                this.edtPassword1_Leave(sender, e);

            if (edtPassword2.Focused)
                this.edtPassword2_Leave(sender, e);

            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 67, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 114, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 4294967207, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 32, 0);
            Module1.LSSleep(100);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 256, 40, 0);
            Module1.PostMessageW((HWND__*)tbxTextBox.Handle.ToPointer(), 257, 80, 0);
            Module1.LSSleep(100);

            m_bScrambler = bScramblerActiv;
            if (m_bScrambler && edtPassword1.Focused && m_bStartScrambler1 && !tmrScrambler1.Enabled)
            {
                m_bRestartTimer1 = true;
                m_bStartScrambler1 = false;
                tmrScrambler1.Enabled = m_bScrambler;
            }

            if (m_bScrambler && edtPassword2.Focused && m_bStartScrambler2 && !tmrScrambler2.Enabled)
            {
                m_bRestartTimer2 = true;
                m_bStartScrambler2 = false;
                tmrScrambler2.Enabled = m_bScrambler;
            }

            Module1.LSSleep(100);
            this.imgPass1.Enabled = true;
            this.imgPass2.Enabled = true;
            this.imgPass3.Enabled = true;
            this.imgPass4.Enabled = true;
            this.imgPass5.Enabled = true;
            this.imgPass6.Enabled = true;
            this.imgPass7.Enabled = true;
            this.imgPass8.Enabled = true;
        }

        /// <summary>
        /// Acts only when the check box disagrees with m_bScrambler. It resets fields, buffers and
        /// scramble counters for the new mode, then closes with m_bReinitWithScrambler set.
        /// FormClosing then skips the password copy and leaves m_bGlobalAbort false, so the caller
        /// can build a new dialog in the chosen mode.
        /// </summary>
        private unsafe void chkUseScrambler_Click(object sender, EventArgs e)
        {
            if (m_bScrambler != chkUseScrambler.Checked)
            {
                m_bScrambler = chkUseScrambler.Checked;

                // The on-screen keyboard button is offered only outside scrambler mode.
                btnExtKeybd.Visible = !m_bScrambler;

                edtPassword1.Text = "";
                edtPassword2.Text = "";

                // Both fields are armed, so the first real key in either one can start its timer.
                m_bStartScrambler1 = true;
                m_bStartScrambler2 = true;

                if (m_bScrambler)
                {
                    m_dwScrambleCount = 0;
                    m_dwPassScramble = 0;
                    m_dwScrambleCode = Module1.FLS_GetRandom(5);

                    // Zeroes all 257 bytes of each buffer, the same size LSAlloc reserved.
                    Module1.memset(m_pszScramblePass1, 0, 257);
                    Module1.memset(m_pszScramblePass2, 0, 257);
                }

                if (m_bScrambler)
                    edtPassword1.PasswordChar = '#';
                else
                    edtPassword1.PasswordChar = '*';

                if (m_bScrambler)
                    edtPassword2.PasswordChar = '#';
                else
                    edtPassword2.PasswordChar = '*';


                // m_bNoScrambler is not changed here, so the dialog cannot switch how it reads
                // passwords; the rebuild does that.
                m_bReinitWithScrambler = true;
                this.Close();
            }
        }

        /// <summary>
        /// Only records the choice and closes. Whether the entries are accepted is decided in
        /// FormClosing.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            m_LSEvent = tag_TLSEvent.evntContinue;
            this.Close();
        }

        /// <summary>
        /// Records Cancel. FormClosing then leaves m_bRetVal and m_bLoopAgain false, which sets
        /// m_bGlobalAbort.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_LSEvent = tag_TLSEvent.evntCancel;
            this.Close();
        }

        /// <summary>
        /// Each tick disables its own timer first and re-enables it at the end only if
        /// m_bRestartTimer1 allows it. It posts into whichever field has focus, not only the first
        /// one.
        /// </summary>
        private unsafe void tmrScrambler1_Tick(object sender, EventArgs e)
        {
            TextBox tbxActivTBox = null;

            tmrScrambler1.Enabled = false;

            if (edtPassword1.Focused)
                tbxActivTBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxActivTBox = edtPassword2;

            // A decoy is due when the counter reaches the wait code. For example, with a code of
            // 3, the counter goes 0→1→2→3 over three ticks, the fourth tick fires, and the counter
            // restarts at 1.
            if (m_bScrambler && m_bScramblerActiv && m_dwScrambleCount == m_dwScrambleCode && tbxActivTBox != null)
            {
                m_dwScrambleCode = Module1.FLS_GetRandom(128);

                // Only candidate codes in 48–57, 65–90 or 96–111 are posted. Any other draw skips
                // this round but still gets a fresh wait code below.
                if ((m_dwScrambleCode >= 48 && m_dwScrambleCode <= 57)
                    || (m_dwScrambleCode >= 65 && m_dwScrambleCode <= 90)
                    || (m_dwScrambleCode >= 96 && m_dwScrambleCode <= 111))
                {
                    // The field text is copied to an ANSI buffer only to measure its length, and
                    // the copy is freed in both branches.
                    sbyte* pszActivPass = (sbyte*)Marshal.StringToHGlobalAnsi(tbxActivTBox.Text).ToPointer();
                    // MaxLength is 256, so decoys are posted only while the field holds fewer than
                    // 64 characters. At the limit, the timer stays off until a Leave re-arms it.
                    if (m_bScrambler && pszActivPass != null && Module1.strlen(pszActivPass) < tbxActivTBox.MaxLength / 4)
                    {
                        // Decoys are posted only while this dialog is the active window.
                        if (Module1.GetActiveWindow() == (HWND__*)this.Handle.ToPointer())
                        {
                            m_bMemScbler1 = true;
                            Module1.PostMessageEx((HWND__*)tbxActivTBox.Handle.ToPointer(), (ushort)m_dwScrambleCode, true);
                            // Kept so that the KeyDown handlers tell the decoy from a picture key.
                            m_DecoyKeys.Add(m_dwScrambleCode);
                        }
                    }
                    else if (m_bRestartTimer1)
                    {
                        m_bRestartTimer1 = false;
                    }

                    Marshal.FreeHGlobal((IntPtr)pszActivPass);
                    pszActivPass = null;
                }

                // Whether or not a key was posted, a new wait code is drawn and counting starts
                // again.
                m_dwScrambleCount = 0;
                m_dwScrambleCode = Module1.FLS_GetRandom(5);
            }

            // The counter runs from 0 to 5 and wraps. A wait code that is never reached leaves
            // that timer without decoys until another handler resets the code.
            if (m_dwScrambleCount < 5)
            {
                m_dwScrambleCount++;
            }
            else
            {
                m_dwScrambleCount = 0;
            }

            tmrScrambler1.Enabled = m_bRestartTimer1;
        }

        /// <summary>
        /// Same as tmrScrambler1_Tick, but with m_bMemScbler2 and m_bRestartTimer2. It shares
        /// m_dwScrambleCount and m_dwScrambleCode with the first timer.
        /// </summary>
        private unsafe void tmrScrambler2_Tick(object sender, EventArgs e)
        {
            TextBox tbxActivTBox = null;

            tmrScrambler2.Enabled = false;

            if (edtPassword1.Focused)
                tbxActivTBox = edtPassword1;

            if (edtPassword2.Focused)
                tbxActivTBox = edtPassword2;

            if (m_bScrambler && m_bScramblerActiv && m_dwScrambleCount == m_dwScrambleCode && tbxActivTBox != null)
            {
                m_dwScrambleCode = Module1.FLS_GetRandom(128);

                if ((m_dwScrambleCode >= 48 && m_dwScrambleCode <= 57)
                    || (m_dwScrambleCode >= 65 && m_dwScrambleCode <= 90)
                    || (m_dwScrambleCode >= 96 && m_dwScrambleCode <= 111))
                {
                    sbyte* pszActivPass = (sbyte*)Marshal.StringToHGlobalAnsi(tbxActivTBox.Text).ToPointer();
                    if (m_bScrambler && pszActivPass != null && Module1.strlen(pszActivPass) < tbxActivTBox.MaxLength / 4)
                    {
                        if (Module1.GetActiveWindow() == (HWND__*)this.Handle.ToPointer())
                        {
                            m_bMemScbler2 = true;
                            Module1.PostMessageEx((HWND__*)tbxActivTBox.Handle.ToPointer(), (ushort)m_dwScrambleCode, true);
                            // Kept so that the KeyDown handlers tell the decoy from a picture key.
                            m_DecoyKeys.Add(m_dwScrambleCode);
                        }
                    }
                    else if (m_bRestartTimer2)
                    {
                        m_bRestartTimer2 = false;
                    }

                    Marshal.FreeHGlobal((IntPtr)pszActivPass);
                    pszActivPass = null;
                }

                m_dwScrambleCount = 0;
                m_dwScrambleCode = Module1.FLS_GetRandom(5);
            }

            if (m_dwScrambleCount < 5)
            {
                m_dwScrambleCount++;
            }
            else
            {
                m_dwScrambleCount = 0;
            }

            tmrScrambler2.Enabled = m_bRestartTimer2;
        }

        /// <summary>
        /// Points the owner at this dialog, refreshes the quality display and the OK state for the
        /// still-empty fields, and puts the cursor in the first field.
        /// </summary>
        private unsafe void GUIDlgPasswordChange_Shown(object sender, EventArgs e)
        {
            if (m_pLSOwner != null)
            {
                // The owner's hWindow is kept in m_hWndParent and replaced
                // with this dialog's handle. ReleaseResources writes it back before releasing the owner, so
                // these two steps must stay paired: if either one is removed, the owner is left
                // holding the handle of a window that no longer exists.
                m_hWndParent = (HWND__*)*(int*)&m_pLSOwner->hWindow;
                *(int*)&m_pLSOwner->hWindow = (int)this.Handle.ToPointer();
            }

            // With empty entries, this sets the quality to 0 and disables OK before the user types
            // anything.
            this.edtPassword1_TextChanged(null, e);
            this.edtPassword1.Focus();
        }

        /// <summary>
        /// Builds the dialog for the owner: the new password is typed twice, pInfo stands above, and
        /// on OK the password goes to pPassword (dwPasswordSize bytes). With bScrambler the scrambler
        /// mixes decoy keys into the fields while the real keys are kept in m_pszScramblePass1/2.
        /// </summary>
        public unsafe GUIDlgPasswordChange(TLSOwner* pLSOwner, sbyte* pInfo, sbyte* pPassword, uint dwPasswordSize, bool bScrambler)
        {
            // The controls must exist before any of them are filled in below.
            InitializeComponent();
            m_pLSOwner = pLSOwner;
            // The owner is kept past the caller's own reference, and ReleaseResources balances
            // this with FreeLSOwner.
            if (m_pLSOwner != null)
                Module1.LSOwnerAddRef(m_pLSOwner);
            Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
            m_pPassword = pPassword;
            m_dwPasswordSize = dwPasswordSize;
            // Each buffer has one byte more than the 256 characters a field accepts.
            m_pszScramblePass1 = (sbyte*)Module1.LSAlloc(257);
            m_pszScramblePass2 = (sbyte*)Module1.LSAlloc(257);
            m_bScrambler = bScrambler;
            m_bNoScrambler = !bScrambler;
            m_bScramblerActiv = bScrambler;
            // Draws the first wait code before the first tick.
            m_dwScrambleCode = Module1.FLS_GetRandom(5);
            // Only the second field starts out armed, because the first field's timer is started
            // directly at the end of the constructor.
            m_bStartScrambler2 = true;
            m_LSEvent = tag_TLSEvent.evntCancel;

            // Texts
            this.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_PWC_TITLE"));
            lblHeader.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_PWC_HEADER"));
            // pInfo is a native ANSI string and is converted, not looked up as a text key.
            lblInfo.Text = Module1.LSAnsiString(pInfo);
            stPassword.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_PWC_LABEL"));
            chkUseScrambler.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_PW_SCRAMBLER"));
            btnOk.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_OK"));
            btnCancel.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_CANCEL"));
            btnChangeSymmSystem.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_CIPHER"));
            toolTip.SetToolTip(btnPasswortSichtbar, new string(Module1.XLS_TXT_PW_IN_PLAIN(m_pLSOwner)));
            toolTip.SetToolTip(btnExtKeybd, new string(Module1.XLS_Text(m_pLSOwner, "TXT_PW_KEYBOARD")));

            chkUseScrambler.Checked = m_bScrambler;
            btnExtKeybd.Visible = !m_bScrambler;
            // 256 characters fit each scramble buffer; decoys stop at a quarter of it.
            edtPassword1.MaxLength = 256;
            edtPassword2.MaxLength = 256;
            edtPassword1.PasswordChar = m_bScrambler ? '#' : '*';
            edtPassword2.PasswordChar = edtPassword1.PasswordChar;
            if (m_bScrambler)
            {
                // The fields get the scrambler's extra setup only when the dialog is built in
                // scrambler mode.
                Module1.LSScrambleField(edtPassword1);
                Module1.LSScrambleField(edtPassword2);
            }
            edtPassword1.KeyPress += new KeyPressEventHandler(this.edtPassword_KeyPress);
            edtPassword2.KeyPress += new KeyPressEventHandler(this.edtPassword_KeyPress);
            // The match of both entries decides OK, so the second field updates the display as well.
            edtPassword2.TextChanged += new EventHandler(this.edtPassword1_TextChanged);
            // The range 0 to 100 matches the iQuali values computed in edtPassword1_TextChanged.
            pbQuali.Minimum = 0;
            pbQuali.Maximum = 100;
            // The skin is applied after every text and control property is set.
            Module1.LSApplySkin(m_pLSSkin, this);

            // The scrambler of the first field ticks from the start; it posts only into a focused field.
            m_bRestartTimer1 = m_bScrambler;
            tmrScrambler1.Enabled = m_bScrambler;
        }

        // The scramblers' decoys, told from the keys typed.
        Module1.TLSDecoyKeys m_DecoyKeys = new Module1.TLSDecoyKeys();

        /// <summary>
        /// Every key message of the fields passes here before a field sees it.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // The decoy tracker sees each key message before the KeyDown and KeyPress handlers,
            // which then rely on its classification.
            m_DecoyKeys.Preview(ref m);
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// The LS message 2035 (show the program) brings the dialog to the front; every other message
        /// goes on to the form.
        /// </summary>
        private bool OnMsgApp(Message m)
        {
            if (m.Msg == 2035)
            {
                // Restores a minimized dialog before activating it. Returning true keeps the
                // message from the default form processing.
                this.WindowState = FormWindowState.Normal;
                this.Activate();
                return true;
            }
            return false;
        }

        private unsafe string GetPassword1()
        {
            // In scrambler mode the recorded real keys are returned, not the field text, which
            // also contains the posted decoys.
            return m_bNoScrambler ? edtPassword1.Text : Module1.LSAnsiString(m_pszScramblePass1);
        }

        private unsafe string GetPassword2()
        {
            return m_bNoScrambler ? edtPassword2.Text : Module1.LSAnsiString(m_pszScramblePass2);
        }

        /// <summary>
        /// The quality of the first entry: its length (12 characters make the full share) times the
        /// share of the four kinds of characters it uses (small, capital, digit, other). OK is enabled
        /// only while both entries match and are not empty.
        /// </summary>
        private unsafe void edtPassword1_TextChanged(object sender, EventArgs e)
        {
            // Worked example: "abc12" has length 5, so 5*100/12 = 41. It uses lowercase letters
            // and digits, 2 kinds, so 41*2/4 = 20, shown in red. "Abcdef12!xyz" reaches 100*4/4 =
            // 100, shown in green.
            string sPassword1 = GetPassword1();
            string sPassword2 = GetPassword2();
            int iKinds = 0;
            if (sPassword1.IndexOfAny("abcdefghijklmnopqrstuvwxyz".ToCharArray()) >= 0) iKinds++;
            if (sPassword1.IndexOfAny("ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray()) >= 0) iKinds++;
            if (sPassword1.IndexOfAny("0123456789".ToCharArray()) >= 0) iKinds++;
            foreach (char c in sPassword1)
            {
                // Any non-alphanumeric character, or any character above 127 such as an accented
                // letter, counts once as the fourth kind.
                if (!char.IsLetterOrDigit(c) || c > 127)
                {
                    iKinds++;
                    break;
                }
            }
            // Integer division truncates at each step. Math.Min caps the length share at 100, so
            // 12 or more characters count as full length.
            int iQuali = Math.Min(100, sPassword1.Length * 100 / 12) * iKinds / 4;
            pbQuali.Value = iQuali;
            lblQualiProzent.Text = string.Format(new string(Module1.XLS_Text(m_pLSOwner, "TXT_PW_QUALITY")), iQuali);
            if (iQuali < 50)
                lblQualiProzent.ForeColor = System.Drawing.Color.Red;
            else if (iQuali < 75)
                lblQualiProzent.ForeColor = System.Drawing.Color.DarkOrange;
            else
                lblQualiProzent.ForeColor = System.Drawing.Color.Green;
            // Comparing the two scrambled or plain entries decides the OK button. The quality
            // rating has no effect on it.
            btnOk.Enabled = (sPassword1.Length > 0) && (sPassword1 == sPassword2);
        }

        /// <summary>
        /// m_bValidKey1 (m_bValidKey2) lets the key-up of this key act; the rest is OnPasswordKeyDown.
        /// </summary>
        private void edtPassword1_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks the key-down so the matching KeyUp handler may act on it.
            m_bValidKey1 = true;
            OnPasswordKeyDown(edtPassword1, e, tmrScrambler1, ref m_bStartScrambler1, ref m_bRestartTimer1);
        }

        private void edtPassword2_KeyDown(object sender, KeyEventArgs e)
        {
            m_bValidKey2 = true;
            OnPasswordKeyDown(edtPassword2, e, tmrScrambler2, ref m_bStartScrambler2, ref m_bRestartTimer2);
        }

        /// <summary>
        /// A key down in the field edt, whose scrambler is tmr. A posted key is a decoy when the
        /// scrambler posted its code, else a picture key; keys from the keyboard are always real, and
        /// the first one after the field was left starts its scrambler again.
        /// </summary>
        private void OnPasswordKeyDown(TextBox edt, KeyEventArgs e, System.Windows.Forms.Timer tmr, ref bool bStartScrambler, ref bool bRestartTimer)
        {
            // The scrambler's key-down hook runs only when the dialog was built in scrambler mode.
            if (!m_bNoScrambler)
                Module1.LSScrambleKeyDown(edt, e);
            // The tracker classifies the key first, so bPostedKey below refers to this key.
            m_DecoyKeys.KeyDown(e);
            // Only a key that was not posted can start an armed, stopped timer. This stops a decoy
            // from restarting the scrambler by itself.
            if (!m_DecoyKeys.bPostedKey && m_bScrambler && bStartScrambler && !tmr.Enabled)
            {
                bRestartTimer = true;
                bStartScrambler = false;
                tmr.Enabled = m_bScrambler;
            }
        }

        /// <summary>
        /// In scrambler mode the character of every real key is recorded in the field's scramble
        /// buffer; the decoys' characters stay in the field only.
        /// </summary>
        private unsafe void edtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters from decoys are skipped, so the scramble buffer holds only what the user
            // typed or clicked.
            if (!m_bNoScrambler && !m_DecoyKeys.IsDecoyChar)
                m_dwPassScramble = Module1.LSScrambleKey(sender == edtPassword1 ? m_pszScramblePass1 : m_pszScramblePass2, e.KeyChar);
        }

        /// <summary>
        /// The on-screen keyboard types into the field without key logger access to the keyboard.
        /// </summary>
        private unsafe void btnExtKeybd_Click(object sender, EventArgs e)
        {
            // Focus goes back to the first field so the on-screen keyboard types into it.
            Module1.LSShellOpen(m_pLSOwner, "osk");
            edtPassword1.Focus();
        }

        private unsafe void btnChangeSymmSystem_Click(object sender, EventArgs e)
        {
            // The choice is handed to LSChooseSymmSystem, and the entries stay as they are.
            Module1.LSChooseSymmSystem(m_pLSOwner, this);
            edtPassword1.Focus();
        }

        /// <summary>
        /// On OK with both entries equal and not empty the password goes to the caller's buffer and
        /// m_bRetVal is set. OK without such entries (Enter in the second field) sets m_bLoopAgain, so
        /// the caller asks again. Fields and scramble buffers are cleared on every way out.
        /// </summary>
        private unsafe void GUIDlgPasswordChange_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The password is read before the fields and buffers are cleared at the end of this
            // handler.
            string sPassword1 = GetPassword1();
            // Both timers are stopped first so no decoy is posted while the dialog closes.
            m_bRestartTimer1 = false;
            m_bRestartTimer2 = false;
            tmrScrambler1.Enabled = false;
            tmrScrambler2.Enabled = false;
            m_bRetVal = false;
            // A mode switch also closes through here, but it never copies a password.
            if (m_LSEvent == tag_TLSEvent.evntContinue && !m_bReinitWithScrambler)
            {
                if (sPassword1.Length > 0 && sPassword1 == GetPassword2())
                {
                    // With no output buffer, the entry still counts as accepted.
                    if (m_pPassword != null)
                        Module1.LSCopyText(m_pPassword, sPassword1, m_dwPasswordSize);
                    m_bRetVal = true;
                }
                else
                {
                    m_bLoopAgain = true;
                }
            }
            // Cancel, a frame close, or any other close without a result sets this. An OK with
            // unequal entries sets m_bLoopAgain instead.
            m_bGlobalAbort = !m_bRetVal && !m_bLoopAgain && !m_bReinitWithScrambler;
            // Every way out zeroes both buffers and clears the fields, so no entered characters
            // remain in the dialog.
            Module1.memset(m_pszScramblePass1, 0, 257);
            Module1.memset(m_pszScramblePass2, 0, 257);
            m_dwPassScramble = 0;
            edtPassword1.Text = "";
            edtPassword2.Text = "";
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                // The native release runs only on an explicit Dispose. The finally block ensures
                // the base class is disposed even if ReleaseResources throws.
                if (disposing)
                    this.ReleaseResources();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
