namespace SELVONOR
{
    using System;
    using System.Windows.Forms;

    public partial class APMGUIControl
    {
        /// <summary>
        /// Builds the control for the owner with the owner's config and skin. It keeps the owner
        /// without a reference of its own: its cleanup gives none back. No ApplyColors overload takes
        /// a user control, so the skin is kept but not applied.
        /// </summary>
        public unsafe APMGUIControl(TLSOwner* pLSOwner)
        {
            this.InitializeComponent();
            this.m_pLSOwner = pLSOwner;
            Module1.LSInitDialog(this.m_pLSOwner, out this.m_pProductID, out this.m_pUsrNam, out this.m_pLSUserConfig, out this.m_pLSSkin);
        }
    }
}
