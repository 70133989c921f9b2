namespace SELVONOR
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class GUIAboutZenritor : System.Windows.Forms.Form
    {
        public unsafe sbyte* m_pProductID;
        public unsafe sbyte* m_pUsrNam;
        public unsafe HWND__* m_hWndParent;
        public unsafe TLSUserConfig* m_pLSUserConfig;
        public unsafe TLSErrHandler* m_pLSErrHandler;
        public unsafe TLSOwner* m_pLSOwner;
        public unsafe TLSSkin* m_pLSSkin;
        private System.Windows.Forms.Panel pnlInfoHeader;
        private System.Windows.Forms.PictureBox pictureBoxEMail;
        private System.Windows.Forms.LinkLabel linkHomepage;
        private System.Windows.Forms.Button btnTwitter;
        private System.Windows.Forms.Button btnFacebook;
        private System.Windows.Forms.Panel pnlInfoButton;
        private System.Windows.Forms.Button btnWeiter;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.Button btnShop;
        private System.Windows.Forms.Label lblProgrammversion;
        private System.Windows.Forms.Label lblAnbieter;
        private System.Windows.Forms.Label lblAnbieterInfo;
        private System.Windows.Forms.Label lblRegUser;
        private System.Windows.Forms.Label lblRegID;
        private System.Windows.Forms.Label lblRegSince;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblOS;
        public unsafe TLSFile* m_pLSFile;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Every pointer is nulled after release, so a second call releases nothing twice.
        /// </summary>
        private unsafe void ReleaseNativeResources()
        {

            if (this.m_pProductID != null)
            {
                Module1.LSFree(this.m_pProductID);
            }
            this.m_pProductID = null;
            if (this.m_pUsrNam != null)
            {
                Module1.LSFree(this.m_pUsrNam);
            }
            this.m_pUsrNam = null;
            // The owner is released before the config and skin it was set up with.
            if (this.m_pLSOwner != null)
            {
                Module1.FreeLSOwner(this.m_pLSOwner);
            }
            this.m_pLSOwner = null;
            if (this.m_pLSFile != null)
            {
                Module1.DestroyFile(this.m_pLSFile);
            }
            this.m_pLSFile = null;
            if (this.m_pLSUserConfig != null)
            {
                Module1.delete(this.m_pLSUserConfig);
            }
            this.m_pLSUserConfig = null;
            if (this.m_pLSSkin != null)
            {
                Module1.DestroyGUIDesign(&this.m_pLSSkin->GUIDesign);
                Module1.delete(this.m_pLSSkin);
            }
            this.m_pLSSkin = null;
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(GUIAboutZenritor));
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.lblOS = new System.Windows.Forms.Label();
            this.pictureBoxEMail = new System.Windows.Forms.PictureBox();
            this.linkHomepage = new System.Windows.Forms.LinkLabel();
            this.btnTwitter = new System.Windows.Forms.Button();
            this.btnFacebook = new System.Windows.Forms.Button();
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.btnReg = new System.Windows.Forms.Button();
            this.btnSupport = new System.Windows.Forms.Button();
            this.btnShop = new System.Windows.Forms.Button();
            this.btnWeiter = new System.Windows.Forms.Button();
            this.lblProgrammversion = new System.Windows.Forms.Label();
            this.lblAnbieter = new System.Windows.Forms.Label();
            this.lblAnbieterInfo = new System.Windows.Forms.Label();
            this.lblRegUser = new System.Windows.Forms.Label();
            this.lblRegID = new System.Windows.Forms.Label();
            this.lblRegSince = new System.Windows.Forms.Label();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.pictureBoxEMail).BeginInit();
            this.pnlInfoButton.SuspendLayout();
            this.SuspendLayout();
            this.pnlInfoHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.pnlInfoHeader, "pnlInfoHeader");
            this.pnlInfoHeader.Controls.Add(this.lblOS);
            this.pnlInfoHeader.Controls.Add(this.pictureBoxEMail);
            this.pnlInfoHeader.Controls.Add(this.linkHomepage);
            this.pnlInfoHeader.Controls.Add(this.btnTwitter);
            this.pnlInfoHeader.Controls.Add(this.btnFacebook);
            this.pnlInfoHeader.Name = "pnlInfoHeader";
            resources.ApplyResources(this.lblOS, "lblOS");
            this.lblOS.BackColor = System.Drawing.Color.Transparent;
            this.lblOS.ForeColor = System.Drawing.Color.Lavender;
            this.lblOS.Name = "lblOS";
            this.pictureBoxEMail.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxEMail, "pictureBoxEMail");
            this.pictureBoxEMail.Name = "pictureBoxEMail";
            this.pictureBoxEMail.TabStop = false;
            this.pictureBoxEMail.MouseLeave += new System.EventHandler(this.pictureBoxEMail_MouseLeave);
            this.pictureBoxEMail.Click += new System.EventHandler(this.pictureBoxEMail_Click);
            this.pictureBoxEMail.MouseHover += new System.EventHandler(this.pictureBoxEMail_MouseHover);
            resources.ApplyResources(this.linkHomepage, "linkHomepage");
            this.linkHomepage.BackColor = System.Drawing.Color.Transparent;
            this.linkHomepage.Name = "linkHomepage";
            this.linkHomepage.TabStop = true;
            this.linkHomepage.Click += new System.EventHandler(this.linkHomepage_Click);
            resources.ApplyResources(this.btnTwitter, "btnTwitter");
            this.btnTwitter.Name = "btnTwitter";
            this.btnTwitter.UseVisualStyleBackColor = true;
            this.btnTwitter.Click += new System.EventHandler(this.btnTwitter_Click);
            resources.ApplyResources(this.btnFacebook, "btnFacebook");
            this.btnFacebook.Name = "btnFacebook";
            this.btnFacebook.UseVisualStyleBackColor = true;
            this.btnFacebook.Click += new System.EventHandler(this.btnFacebook_Click);
            this.pnlInfoButton.BackColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.pnlInfoButton, "pnlInfoButton");
            this.pnlInfoButton.Controls.Add(this.btnReg);
            this.pnlInfoButton.Controls.Add(this.btnSupport);
            this.pnlInfoButton.Controls.Add(this.btnShop);
            this.pnlInfoButton.Controls.Add(this.btnWeiter);
            this.pnlInfoButton.Name = "pnlInfoButton";
            resources.ApplyResources(this.btnReg, "btnReg");
            this.btnReg.Name = "btnReg";
            this.btnReg.UseVisualStyleBackColor = true;
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            resources.ApplyResources(this.btnSupport, "btnSupport");
            this.btnSupport.Name = "btnSupport";
            this.btnSupport.UseVisualStyleBackColor = true;
            this.btnSupport.Click += new System.EventHandler(this.btnSupport_Click);
            resources.ApplyResources(this.btnShop, "btnShop");
            this.btnShop.Name = "btnShop";
            this.btnShop.UseVisualStyleBackColor = true;
            this.btnShop.Click += new System.EventHandler(this.btnShop_Click);
            resources.ApplyResources(this.btnWeiter, "btnWeiter");
            this.btnWeiter.Name = "btnWeiter";
            this.btnWeiter.UseVisualStyleBackColor = true;
            this.btnWeiter.Click += new System.EventHandler(this.btnWeiter_Click);
            resources.ApplyResources(this.lblProgrammversion, "lblProgrammversion");
            this.lblProgrammversion.BackColor = System.Drawing.Color.Transparent;
            this.lblProgrammversion.Name = "lblProgrammversion";
            resources.ApplyResources(this.lblAnbieter, "lblAnbieter");
            this.lblAnbieter.BackColor = System.Drawing.Color.Transparent;
            this.lblAnbieter.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAnbieter.Name = "lblAnbieter";
            resources.ApplyResources(this.lblAnbieterInfo, "lblAnbieterInfo");
            this.lblAnbieterInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblAnbieterInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAnbieterInfo.Name = "lblAnbieterInfo";
            resources.ApplyResources(this.lblRegUser, "lblRegUser");
            this.lblRegUser.BackColor = System.Drawing.Color.Transparent;
            this.lblRegUser.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblRegUser.Name = "lblRegUser";
            resources.ApplyResources(this.lblRegID, "lblRegID");
            this.lblRegID.BackColor = System.Drawing.Color.Transparent;
            this.lblRegID.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblRegID.Name = "lblRegID";
            resources.ApplyResources(this.lblRegSince, "lblRegSince");
            this.lblRegSince.BackColor = System.Drawing.Color.Transparent;
            this.lblRegSince.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblRegSince.Name = "lblRegSince";
            resources.ApplyResources(this.lblAuthor, "lblAuthor");
            this.lblAuthor.BackColor = System.Drawing.Color.Transparent;
            this.lblAuthor.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAuthor.Name = "lblAuthor";
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCopyright.Name = "lblCopyright";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.lblRegSince);
            this.Controls.Add(this.lblRegID);
            this.Controls.Add(this.lblRegUser);
            this.Controls.Add(this.lblAnbieterInfo);
            this.Controls.Add(this.lblAnbieter);
            this.Controls.Add(this.lblProgrammversion);
            this.Controls.Add(this.pnlInfoButton);
            this.Controls.Add(this.pnlInfoHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GUIAboutZenritor";
            this.ShowInTaskbar = false;
            this.pnlInfoHeader.ResumeLayout(false);
            this.pnlInfoHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) this.pictureBoxEMail).EndInit();
            this.pnlInfoButton.ResumeLayout(false);
            this.pnlInfoButton.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The hand cursor is set on the whole form and reset only on MouseLeave.
        /// </summary>
        private void pictureBoxEMail_MouseHover(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private unsafe void linkHomepage_Click(object sender, EventArgs e)
        {

            // Bit 0 of pdwOpt gates the homepage link; when it is
            // clear, clicking does nothing.
            if ((this.m_pLSUserConfig->pdwOpt & 1) != 0)
            {
                // Passing null with true lets the owner pick the homepage target itself, unlike
                // the other buttons, which pass an explicit text.
                Module1.LSOpenLink(this.m_pLSOwner, null, true);
            }
        }

        private unsafe void btnFacebook_Click(object sender, EventArgs e)
        {
            Module1.LSOpenLink(this.m_pLSOwner, Module1.XLS_TXT_FACEBOOKLINK(this.m_pLSOwner), false);
        }

        private unsafe void btnTwitter_Click(object sender, EventArgs e)
        {
            Module1.LSOpenLink(this.m_pLSOwner, Module1.XLS_TXT_TWITTERLINK(this.m_pLSOwner), false);
        }

        private void pictureBoxEMail_MouseLeave(object sender, EventArgs e)
        {

            this.Cursor = Cursors.Default;
        }

        private unsafe void btnReg_Click(object sender, EventArgs e)
        {
            Module1.LSShowRegDialog(this.m_pLSOwner, null, true, false);
        }

        private unsafe void btnSupport_Click(object sender, EventArgs e)
        {
            // The trailing 0 is passed through unchanged to the text lookup.
            Module1.LSOpenLink(this.m_pLSOwner, Module1.XLS_MAIL_Support(this.m_pLSOwner, 0), false);
        }

        private unsafe void btnShop_Click(object sender, EventArgs e)
        {
            // The shop button opens the registration page text, not a separate shop link.
            Module1.LSOpenLink(this.m_pLSOwner, Module1.XLS_TXT_REGISTRATIONSPAGE(this.m_pLSOwner, 0), false);
        }

        private void btnWeiter_Click(object sender, EventArgs e)
        {

            this.Close();
        }

        /// <summary>
        /// Native memory is released only on an explicit dispose; the finalizer path leaves it to
        /// the base class.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {

            if (disposing)
            {
                // The base dispose runs even if a native release throws.
                try
                {
                    this.ReleaseNativeResources();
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
