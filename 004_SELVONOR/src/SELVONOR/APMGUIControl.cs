namespace SELVONOR
{
    using System;
    using System.Windows.Forms;

    public partial class APMGUIControl
    {
        /// <summary>
        /// Builds the control for the owner with the owner's config and skin. It keeps the owner
        /// without a reference of its own: its cleanup gives none back.
        /// </summary>
        public unsafe APMGUIControl(TLSOwner* pLSOwner)
        {
            this.InitializeComponent();
            this.m_pLSOwner = pLSOwner;
            this.m_pProductID = Module1.LSGetProductID(this.m_pLSOwner);
            this.m_pUsrNam = Module1.LSGetUserName(this.m_pLSOwner);
            this.m_pLSUserConfig = (TLSUserConfig*)Module1.LSAlloc((uint)sizeof(TLSUserConfig));
            Module1.LSLoadUserConfig(this.m_pLSOwner, this.m_pLSUserConfig);
            this.m_pLSSkin = (TLSSkin*)Module1.LSAlloc((uint)sizeof(TLSSkin));
            Module1.LSLoadSkin(this.m_pLSOwner, this.m_pLSSkin);
            Module1.LSApplySkin(this.m_pLSSkin, this);
        }
    }
}
