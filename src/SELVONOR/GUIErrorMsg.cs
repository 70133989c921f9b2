/*
 * Shows a message taken from native memory, with a picture, a header and buttons chosen from a
 * type word, and writes the user's answer back into a native error-info structure. The constructor
 * adds a reference to the owner, which ReleaseResources later frees with FreeLSOwner. It also
 * fills product, user, config and skin through LSInitDialog, then sets texts and button
 * visibility. The Yes, No and Close handlers store an answer in iAnswer and close the form.
 * FormClosing can then copy the message to the clipboard and record the "show next time" choice.
 * Dispose(true) frees the native data the form holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SELVONOR
{
    unsafe public partial class GUIErrorMsg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Timer tmrStartup;
        private System.Windows.Forms.RichTextBox memText;
        private System.Windows.Forms.Panel pnlInfoHeader;
        private System.Windows.Forms.PictureBox pictureBoxError;
        private System.Windows.Forms.Panel pnlInfoButton;
        private System.Windows.Forms.Button btnJa;
        private System.Windows.Forms.Button btnNein;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Panel pnlText;
        private System.Windows.Forms.RichTextBox redtMsg;
        private System.Windows.Forms.CheckBox chkbShowNext;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Filled by LSInitDialog and shown as both window title and lblInfo; freed with LSFree.
        /// </summary>
        public sbyte* m_pProductID;
        public sbyte* m_pUsrNam;
        /// <summary>
        /// When true, FormClosing copies the message text to the clipboard and empties the box, on
        /// every way of closing.
        /// </summary>
        public bool m_bClibboardMsg;
        public sbyte* m_pTmpStr;
        public int m_iDiffHeight;
        public bool m_bStartUpTimer;
        public bool m_bGlobalAbort;
        /// <summary>
        /// Not owned: ReleaseResources never frees it, so the caller must keep the structure alive
        /// until the dialog has closed.
        /// </summary>
        public TLSErrorInf* m_pLSErrorInf;
        public TLSFile* m_pLSFile;
        public HWND__* m_hWndParent;
        public TLSUserConfig* m_pLSUserConfig;
        public TLSErrHandler* m_pLSErrHandler;
        public TLSOwner* m_pLSOwner;
        /// <summary>
        /// Applied to the form as the constructor's last step; on release its GUIDesign is
        /// destroyed before the skin itself is deleted.
        /// </summary>
        public TLSSkin* m_pLSSkin;

        /// <summary>
        /// Releases the native buffers and structures this form holds. Each pointer is set to null
        /// after release, so a second call releases nothing twice.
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
            // GUIDesign lives inside the skin structure, so it has to be torn down while the skin
            // is still allocated.
            if (m_pLSSkin != null) { Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign); Module1.delete(m_pLSSkin); }
            m_pLSSkin = null;
            // The container only exists once InitializeComponent has run; it owns the timer and
            // image list.
            if (components != null) {
                components.Dispose();
            }
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GUIErrorMsg));
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBoxError = new System.Windows.Forms.PictureBox();
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.chkbShowNext = new System.Windows.Forms.CheckBox();
            this.btnNein = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnJa = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.pnlText = new System.Windows.Forms.Panel();
            this.memText = new System.Windows.Forms.RichTextBox();
            this.redtMsg = new System.Windows.Forms.RichTextBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tmrStartup = new System.Windows.Forms.Timer(this.components);
            this.pnlInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).BeginInit();
            this.pnlInfoButton.SuspendLayout();
            this.pnlText.SuspendLayout();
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
            // pnlInfoButton
            // 
            this.pnlInfoButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfoButton, "pnlInfoButton");
            this.pnlInfoButton.Controls.Add(this.chkbShowNext);
            this.pnlInfoButton.Controls.Add(this.btnNein);
            this.pnlInfoButton.Controls.Add(this.btnClose);
            this.pnlInfoButton.Controls.Add(this.btnJa);
            this.pnlInfoButton.Controls.Add(this.btnSave);
            this.pnlInfoButton.Name = "pnlInfoButton";
            // 
            // chkbShowNext
            // 
            resources.ApplyResources(this.chkbShowNext, "chkbShowNext");
            this.chkbShowNext.BackColor = System.Drawing.Color.Transparent;
            this.chkbShowNext.Name = "chkbShowNext";
            this.chkbShowNext.UseVisualStyleBackColor = false;
            // 
            // btnNein
            // 
            resources.ApplyResources(this.btnNein, "btnNein");
            this.btnNein.Name = "btnNein";
            this.btnNein.UseVisualStyleBackColor = true;
            this.btnNein.Click += new System.EventHandler(this.btnNein_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnJa
            // 
            resources.ApplyResources(this.btnJa, "btnJa");
            this.btnJa.Name = "btnJa";
            this.btnJa.UseVisualStyleBackColor = true;
            this.btnJa.Click += new System.EventHandler(this.btnJa_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlText
            // 
            this.pnlText.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pnlText.Controls.Add(this.memText);
            this.pnlText.Controls.Add(this.redtMsg);
            resources.ApplyResources(this.pnlText, "pnlText");
            this.pnlText.Name = "pnlText";
            // 
            // memText
            // 
            this.memText.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.memText, "memText");
            this.memText.Name = "memText";
            this.memText.ReadOnly = true;
            // 
            // redtMsg
            // 
            resources.ApplyResources(this.redtMsg, "redtMsg");
            this.redtMsg.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.redtMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.redtMsg.Name = "redtMsg";
            this.redtMsg.ReadOnly = true;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Dialog_Error_Fehler.png");
            this.imageList.Images.SetKeyName(1, "Dialog_Hinweis.png");
            this.imageList.Images.SetKeyName(2, "Dialog_Frage.png");
            this.imageList.Images.SetKeyName(3, "Dialog_Info.png");
            this.imageList.Images.SetKeyName(4, "aby_error.bmp");
            this.imageList.Images.SetKeyName(5, "aby_hinweis.bmp");
            this.imageList.Images.SetKeyName(6, "aby_frage.bmp");
            this.imageList.Images.SetKeyName(7, "aby_info.bmp");
            // 
            // tmrStartup
            // 
            this.tmrStartup.Tick += new System.EventHandler(this.tmrStartup_Tick);
            // 
            // GUIErrorMsg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlText);
            this.Controls.Add(this.pnlInfoButton);
            this.Controls.Add(this.pnlInfoHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GUIErrorMsg";
            this.Shown += new System.EventHandler(this.GUIErrorMsg_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIErrorMsg_FormClosing);
            this.pnlInfoHeader.ResumeLayout(false);
            this.pnlInfoHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxError)).EndInit();
            this.pnlInfoButton.ResumeLayout(false);
            this.pnlInfoButton.PerformLayout();
            this.pnlText.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Builds the message dialog: pText is the message, dwType (Module1.LS_MB_*) picks the picture
        /// and the buttons. The answer goes to pLSErrorInf; with an error ID there the "show next time"
        /// choice is offered.
        /// </summary>
        public GUIErrorMsg(TLSOwner* pLSOwner, TLSErrorInf* pLSErrorInf, sbyte* pText, uint dwType)
        {
            // Must run first, because every later line sets properties on controls it creates.
            InitializeComponent();
            m_pLSOwner = pLSOwner;
            // A null owner is allowed; a reference is taken only when one is given, matching the
            // null check in ReleaseResources.
            if (m_pLSOwner != null) Module1.LSOwnerAddRef(m_pLSOwner);
            Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
            // Only the pointer is kept; answers and the show-next choice are written into this
            // structure later.
            m_pLSErrorInf = pLSErrorInf;

            // Yes/no asks a question unless a picture is given; a single button informs.
            bool bYesNo = (dwType & 0x0F) == Module1.LS_MB_YESNO;
            // The low four bits pick the buttons and the next four the picture. A yes/no type with
            // no picture bits gets the question picture, index 2 and TXT_MB_QUESTION; any other
            // button value with no picture bits gets index 3 and TXT_MB_INFO.
            uint dwIcon = dwType & 0xF0;
            if (dwIcon == 0) dwIcon = bYesNo ? Module1.LS_MB_ICONQUESTION : Module1.LS_MB_ICONINFO;
            // Picture bits that match none of the three constants below keep these info defaults.
            // Only image indexes 0 to 3 are used here.
            int iImage = 3;
            string sHeader = "TXT_MB_INFO";
            if (dwIcon == Module1.LS_MB_ICONERROR) { iImage = 0; sHeader = "TXT_MB_ERROR"; }
            if (dwIcon == Module1.LS_MB_ICONWARNING) { iImage = 1; sHeader = "TXT_MB_WARNING"; }
            if (dwIcon == Module1.LS_MB_ICONQUESTION) { iImage = 2; sHeader = "TXT_MB_QUESTION"; }
            pictureBoxError.Image = imageList.Images[iImage];

            // Texts
            this.Text = Module1.LSAnsiString(m_pProductID);
            lblHeader.Text = new string(Module1.XLS_Text(m_pLSOwner, sHeader));
            lblInfo.Text = Module1.LSAnsiString(m_pProductID);
            // pText is only converted here; it is neither stored nor freed by this form.
            redtMsg.Text = Module1.LSAnsiString(pText);
            btnJa.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_YES"));
            btnNein.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_NO"));
            btnClose.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_CLOSE"));
            btnSave.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_SAVE"));
            chkbShowNext.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_SHOWNEXT"));
            // The text must be in SaveFileDialog filter form ("description|pattern"), otherwise
            // this assignment throws ArgumentException.
            saveFileDialog.Filter = new string(Module1.XLS_Text(m_pLSOwner, "TXT_MB_SAVEFILTER"));

            // Example: a yes/no type with the error picture shows Yes, No and Save and hides
            // Close.
            btnJa.Visible = bYesNo;
            btnNein.Visible = bYesNo;
            btnClose.Visible = !bYesNo;
            btnSave.Visible = dwIcon == Module1.LS_MB_ICONERROR;
            // A nonzero first character means a non-empty error ID; FormClosing uses the same test
            // before it stores the choice.
            chkbShowNext.Visible = m_pLSErrorInf != null && m_pLSErrorInf[0].m_pErrID[0] != 0;
            chkbShowNext.Checked = true;
            // Applied last so the skin works on the final texts and visibility.
            Module1.LSApplySkin(m_pLSSkin, this);
        }

        /// <summary>
        /// The answers go to the error info (iAnswer) before the dialog closes.
        /// </summary>
        private void DoJa()
        {
            // Close raises FormClosing, which therefore already sees the stored answer.
            if (m_pLSErrorInf != null) m_pLSErrorInf[0].iAnswer = (int)tag_TLSEvent.Yes;
            Close();
        }

        private void DoNein()
        {
            if (m_pLSErrorInf != null) m_pLSErrorInf[0].iAnswer = (int)tag_TLSEvent.No;
            Close();
        }

        private void DoCloseDialog()
        {
            // The single-button case answers LST_OK.
            if (m_pLSErrorInf != null) m_pLSErrorInf[0].iAnswer = (int)tag_TLSEvent.LST_OK;
            Close();
        }

        /// <summary>
        /// Saves the message as a text file the user chooses.
        /// </summary>
        private void DoSaveMsg()
        {
            // A cancelled dialog writes nothing. File.WriteAllText replaces an existing file, and
            // write errors are not caught here.
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                System.IO.File.WriteAllText(saveFileDialog.FileName, redtMsg.Text);
            }
        }

        /// <summary>
        /// Each button handler only forwards to its Do... method, so button clicks and other
        /// callers share one code path.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            DoCloseDialog();
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            DoSaveMsg();
        }

        private void btnNein_Click(object sender, System.EventArgs e)
        {
            DoNein();
        }

        private void btnJa_Click(object sender, System.EventArgs e)
        {
            DoJa();
        }

        private void GUIErrorMsg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Copying needs the text still present, so selection and copy come before the box is
            // cleared.
            if(m_bClibboardMsg)
            {
                redtMsg.SelectAll();
                redtMsg.Copy();
                redtMsg.SelectionLength = 0;
                redtMsg.Text = "";
            }

            // Check weather ErrorInformation Struct Pointer is set
            if(m_pLSErrorInf != null)
            {
                // Check whether an error ID is set

                if(m_pLSErrorInf[0].m_pErrID[0] != 0)
                {
                    // When bShowDPBead is set, the checkbox state is handed to Module1.SaveShowNextSetting
                    // together with the user and the error ID as an EVT_DPCONFIG event. Otherwise
                    // the choice is only kept in the structure.
                    if(m_pLSErrorInf[0].bShowDPBead != 0)
                    {
                        // In this branch bShowDPBead itself is left unchanged.
                        Module1.SaveShowNextSetting(m_pLSOwner, chkbShowNext.Checked, m_pLSErrorInf[0].m_pUser, m_pLSErrorInf[0].m_pErrID, (uint)tag_TLSEvent.EVT_DPCONFIG, -2147483647);
                    }
                    else
                    {
                        // The flag stores the inverse of the checkbox. Checked stores 0 and
                        // unchecked stores 1.
                        if(chkbShowNext.Checked == true)
                        {
                            m_pLSErrorInf[0].bShowDPBead = 0;
                        }
                        else
                        {
                            m_pLSErrorInf[0].bShowDPBead = 1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// TopMost is set only briefly, so the dialog comes up in front of other windows without
        /// staying above them.
        /// </summary>
        private void GUIErrorMsg_Shown(object sender, System.EventArgs e)
        {
            this.TopMost = true;
            tmrStartup.Enabled = true;
        }

        /// <summary>
        /// This timer fires once, after the default Timer interval of 100 ms, because its interval
        /// is never set. It then disables itself and drops TopMost again.
        /// </summary>
        private void tmrStartup_Tick(object sender, System.EventArgs e)
        {
            tmrStartup.Enabled = false;
            this.TopMost = false;
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native resources are released only on an explicit Dispose. The finally block still
            // runs base.Dispose when the release throws.
            if (disposing) {
                try {
                    // This also disposes the component container, which holds the timer and the
                    // image list.
                    ReleaseResources();
                }
                finally {
                    base.Dispose(true);
                }
            } else {
                // On the finalizer path only the base class is cleaned up, and the native pointers
                // are left alone.
                base.Dispose(false);
            }
        }

    }
}
