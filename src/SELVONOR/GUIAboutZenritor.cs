/*
 * Builds the about dialog of a product. LSOwnerAddRef is called only for a non-null owner.
 * LSInitDialog then supplies the product id, user name, user config and skin that the rest of the
 * constructor reads. Labels and buttons get texts looked up by key through XLS_Text. The
 * registration part is chosen by XLS_IsRegOK and, when that fails, by XLS_IsTrialOK. Clicking the
 * mail picture opens the link that XLS_MAIL_Support gives.
 */
namespace SELVONOR
{
    using System;
    using System.Windows.Forms;

    public partial class GUIAboutZenritor
    {
        /// <summary>
        /// Builds the about dialog of pProductName (null: the owner's product id): version, system,
        /// and the registration state the licence check gives.
        /// </summary>
        public unsafe GUIAboutZenritor(TLSOwner* pLSOwner, sbyte* pProductName)
        {
            this.InitializeComponent();
            this.m_pLSOwner = pLSOwner;
            if (this.m_pLSOwner != null)
            {
                Module1.LSOwnerAddRef(this.m_pLSOwner);
            }
            Module1.LSInitDialog(this.m_pLSOwner, out this.m_pProductID, out this.m_pUsrNam, out this.m_pLSUserConfig, out this.m_pLSSkin);

            // Must follow LSInitDialog, because a null pProductName falls back to m_pProductID,
            // which that call fills.
            string sProduct = Module1.LSAnsiString(pProductName != null ? pProductName : this.m_pProductID);
            // The check always uses the owner's product id, even when pProductName names a
            // different product.
            bool bRegOK = Module1.XLS_IsRegOK(this.m_pLSOwner, this.m_pProductID, true);
            this.Text = string.Format(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_TITLE")), sProduct);
            // The version is that of the assembly holding this class, passed as the second format
            // argument after the product name.
            this.lblProgrammversion.Text = string.Format(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_VERSION")), sProduct, typeof(GUIAboutZenritor).Assembly.GetName().Version);
            this.lblOS.Text = Environment.OSVersion.VersionString;
            if (bRegOK)
            {
                this.lblRegUser.Text = string.Format(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_REGUSER")), Module1.LSAnsiString(this.m_pUsrNam));
                this.lblRegID.Text = Module1.LSAnsiString(this.m_pProductID);
            }
            else
            {
                this.lblRegUser.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_UNREG"));
                // When unregistered, lblRegID shows a trial state text instead of an id.
                this.lblRegID.Text = new string(Module1.XLS_Text(this.m_pLSOwner, Module1.XLS_IsTrialOK(this.m_pLSOwner, this.m_pProductID) ? "TXT_ABOUT_TRIAL" : "TXT_ABOUT_TRIAL_OFF"));
            }
            this.lblRegSince.Text = "";
            // The register button appears only while XLS_IsRegOK is false.
            this.btnReg.Visible = !bRegOK;
            this.lblAnbieter.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_PROVIDER"));
            this.lblAnbieterInfo.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_PROVIDERINFO"));
            this.lblAuthor.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_AUTHOR"));
            this.lblCopyright.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_COPYRIGHT"));
            this.linkHomepage.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "LINK_HOMEPAGE"));
            // Only bit 0 of pdwOpt decides: a value of 3 shows the link, 2 hides it.
            this.linkHomepage.Visible = (this.m_pLSUserConfig->pdwOpt & 1) != 0;
            this.btnWeiter.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_CLOSE"));
            this.btnReg.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_REGISTER"));
            this.btnSupport.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_SUPPORT"));
            this.btnShop.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_SHOP"));
            this.toolTip.SetToolTip(this.pictureBoxEMail, new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_ABOUT_MAIL")));
            // Comes last so the skin sees the final texts and visibility of every control.
            Module1.LSApplySkin(this.m_pLSSkin, this);
        }

        /// <summary>
        /// The mail picture writes to the support as the support button does.
        /// </summary>
        private unsafe void pictureBoxEMail_Click(object sender, EventArgs e)
        {
            Module1.LSOpenLink(this.m_pLSOwner, Module1.XLS_MAIL_Support(this.m_pLSOwner, 0), false);
        }
    }
}
