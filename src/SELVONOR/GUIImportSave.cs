/*
 * Offers the user two caller-labelled choices and reports the pick as a tag_TLSEvent. The
 * constructor adds a reference to the owner and fetches product, user, config and skin through
 * LSInitDialog. It then loads the localized texts, preselects the first choice and applies the
 * skin. Forward turns the checked radio button into EVT_TEMPLATELOAD or EVT_TEMPLATESAVE, Cancel
 * sets EVT_DPABORT, and both close the form. Dispose(true) frees the native data through
 * ReleaseResources.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SELVONOR
{
    /// <summary>
    /// Asks whether to import an existing template or create a new one. The answer is left in
    /// m_LSEvent, which the caller reads after the dialog closes.
    /// </summary>
    unsafe public partial class GUIImportSave : System.Windows.Forms.Form
    {
        public sbyte* m_pProductID;
        public sbyte* m_pUsrNam;
        public bool m_bGlobalAbort;
        public bool* m_pbAbort;
        public TLSErrorInf* m_pLSErrorInf;
        public TLSFile* m_pLSFile;
        public HWND__* m_hWndParent;
        public TLSUserConfig* m_pLSUserConfig;
        public TLSErrHandler* m_pLSErrHandler;
        public TLSOwner* m_pLSOwner;
        public TLSSkin* m_pLSSkin;
        public uint m_dwOption;
        /// <summary>
        /// Only the pointer is kept for the radio button label; ReleaseResources does not free it,
        /// so the caller keeps ownership. The same holds for m_pSaveText.
        /// </summary>
        public sbyte* m_pImportText;
        public sbyte* m_pSaveText;
        /// <summary>
        /// Starts as EVT_DPABORT in the constructor, so closing without a button reports an abort.
        /// </summary>
        public tag_TLSEvent m_LSEvent;

        private System.Windows.Forms.Panel pnlInfoButton;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Panel pnlInfoHeader;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.PictureBox pictureBoxError;
        private System.Windows.Forms.RadioButton rbImport;
        private System.Windows.Forms.RadioButton rbSave;
        
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Same release order as the error dialog. Each pointer is cleared after release, so a
        /// repeated call does nothing.
        /// </summary>
        private void ReleaseResources() {
            if (m_pProductID != null) Module1.LSFree(m_pProductID);
            m_pProductID = null;
            if (m_pUsrNam != null) Module1.LSFree(m_pUsrNam);
            m_pUsrNam = null;
            if (m_pLSOwner != null) Module1.FreeLSOwner(m_pLSOwner);
            m_pLSOwner = null;
            if (m_pLSFile != null) Module1.DestroyFile(m_pLSFile);
            m_pLSFile = null;
            if (m_pLSUserConfig != null) Module1.delete(m_pLSUserConfig);
            m_pLSUserConfig = null;
            if (m_pLSSkin != null) { Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign); Module1.delete(m_pLSSkin); }
            m_pLSSkin = null;
            // InitializeComponent here never creates the container, so components stays null and
            // this branch is skipped.
            if (components != null) {
                components.Dispose();
            }
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Every design-time text set below is replaced in the constructor with text from the
        /// owner's text table or the caller.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIImportSave));
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnForward = new System.Windows.Forms.Button();
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBoxError = new System.Windows.Forms.PictureBox();
            this.rbImport = new System.Windows.Forms.RadioButton();
            this.rbSave = new System.Windows.Forms.RadioButton();
            this.pnlInfoButton.SuspendLayout();
            this.pnlInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlInfoButton
            // 
            this.pnlInfoButton.BackColor = System.Drawing.Color.Transparent;
            this.pnlInfoButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlInfoButton.BackgroundImage")));
            this.pnlInfoButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlInfoButton.Controls.Add(this.btnCancel);
            this.pnlInfoButton.Controls.Add(this.btnForward);
            this.pnlInfoButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlInfoButton.Location = new System.Drawing.Point(0, 180);
            this.pnlInfoButton.Name = "pnlInfoButton";
            this.pnlInfoButton.Size = new System.Drawing.Size(490, 68);
            this.pnlInfoButton.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(232, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 50);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "1Abbruch";
            this.btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnForward
            // 
            this.btnForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnForward.AutoSize = true;
            this.btnForward.BackColor = System.Drawing.Color.Transparent;
            this.btnForward.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnForward.Location = new System.Drawing.Point(361, 10);
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(120, 50);
            this.btnForward.TabIndex = 1;
            this.btnForward.Text = "1Weiter";
            this.btnForward.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnForward.UseVisualStyleBackColor = false;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // pnlInfoHeader
            // 
            this.pnlInfoHeader.BackColor = System.Drawing.Color.Transparent;
            this.pnlInfoHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlInfoHeader.BackgroundImage")));
            this.pnlInfoHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlInfoHeader.Controls.Add(this.lblInfo);
            this.pnlInfoHeader.Controls.Add(this.lblHeader);
            this.pnlInfoHeader.Controls.Add(this.pictureBoxError);
            this.pnlInfoHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfoHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlInfoHeader.Name = "pnlInfoHeader";
            this.pnlInfoHeader.Size = new System.Drawing.Size(490, 74);
            this.pnlInfoHeader.TabIndex = 6;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.lblInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfo.Location = new System.Drawing.Point(76, 35);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(31, 13);
            this.lblInfo.TabIndex = 10;
            this.lblInfo.Text = "1Info";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))));
            this.lblHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHeader.Location = new System.Drawing.Point(76, 9);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(97, 17);
            this.lblHeader.TabIndex = 9;
            this.lblHeader.Text = "1Überschrift";
            // 
            // pictureBoxError
            // 
            this.pictureBoxError.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxError.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxError.Image")));
            this.pictureBoxError.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxError.Location = new System.Drawing.Point(6, 6);
            this.pictureBoxError.Name = "pictureBoxError";
            this.pictureBoxError.Size = new System.Drawing.Size(60, 60);
            this.pictureBoxError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxError.TabIndex = 8;
            this.pictureBoxError.TabStop = false;
            // 
            // rbImport
            // 
            this.rbImport.AutoSize = true;
            this.rbImport.Location = new System.Drawing.Point(61, 102);
            this.rbImport.Name = "rbImport";
            this.rbImport.Size = new System.Drawing.Size(171, 17);
            this.rbImport.TabIndex = 7;
            this.rbImport.TabStop = true;
            this.rbImport.Text = "1Vorhandene Datei importieren";
            this.rbImport.UseVisualStyleBackColor = true;
            // 
            // rbSave
            // 
            this.rbSave.AutoSize = true;
            this.rbSave.Location = new System.Drawing.Point(61, 141);
            this.rbSave.Name = "rbSave";
            this.rbSave.Size = new System.Drawing.Size(127, 17);
            this.rbSave.TabIndex = 8;
            this.rbSave.TabStop = true;
            this.rbSave.Text = "1Neue Datei erstellen";
            this.rbSave.UseVisualStyleBackColor = true;
            // 
            // GUIImportSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(490, 248);
            this.Controls.Add(this.rbSave);
            this.Controls.Add(this.rbImport);
            this.Controls.Add(this.pnlInfoHeader);
            this.Controls.Add(this.pnlInfoButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GUIImportSave";
            this.ShowInTaskbar = false;
            this.Text = "GUIImportSave";
            this.pnlInfoButton.ResumeLayout(false);
            this.pnlInfoButton.PerformLayout();
            this.pnlInfoHeader.ResumeLayout(false);
            this.pnlInfoHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds the dialog: pImportText and pSaveText label the two choices. Until one is confirmed
        /// the answer is EVT_DPABORT.
        /// </summary>
        public GUIImportSave(TLSOwner* pLSOwner, sbyte* pImportText, sbyte* pSaveText)
        {
            // Must run first, because the following lines set properties on the controls it
            // creates.
            InitializeComponent();
            m_pLSOwner = pLSOwner;
            // A null owner is allowed; the reference taken here is released by FreeLSOwner in
            // ReleaseResources.
            if (m_pLSOwner != null) Module1.LSOwnerAddRef(m_pLSOwner);
            Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
            m_pImportText = pImportText;
            m_pSaveText = pSaveText;
            m_LSEvent = tag_TLSEvent.EVT_DPABORT;

            this.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_IS_TITLE"));
            lblHeader.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_IS_TITLE"));
            lblInfo.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_IS_INFO"));
            // The caller's native strings label the two choices and are only converted here.
            rbImport.Text = Module1.LSAnsiString(m_pImportText);
            rbSave.Text = Module1.LSAnsiString(m_pSaveText);
            btnForward.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_NEXT"));
            btnCancel.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_CANCEL"));
            // A user cannot uncheck a radio button by clicking, so with this preselection Forward
            // always finds one of the two checked.
            rbImport.Checked = true;
            Module1.LSApplySkin(m_pLSSkin, this);
        }

        /// <summary>
        /// The event is set before Close so that it is in place when the caller's ShowDialog
        /// returns.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            m_LSEvent = tag_TLSEvent.EVT_DPABORT;
            this.Close();
        }

        /// <summary>
        /// If neither radio button is checked, m_LSEvent keeps its earlier value. Closing through
        /// the title bar also leaves it unchanged.
        /// </summary>
        private void btnForward_Click(object sender, System.EventArgs e)
        {
            // Example: the user keeps the preselected import choice and presses Forward, so
            // m_LSEvent becomes EVT_TEMPLATELOAD.
            if (rbImport.Checked == true)
            {
                m_LSEvent = tag_TLSEvent.EVT_TEMPLATELOAD;
            }

            // Both radio buttons sit directly on the form, so at most one of them is checked and
            // these two branches never both apply.
            if (rbSave.Checked == true)
            {
                m_LSEvent = tag_TLSEvent.EVT_TEMPLATESAVE;
            }
            this.Close();
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // Native release happens only when disposing is true. The finally block guarantees
            // base.Dispose even if the release throws.
            if (disposing) {
                try {
                    // ReleaseResources clears each pointer it frees, so a second Dispose frees
                    // nothing twice.
                    ReleaseResources();
                }
                finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }
    }
}
