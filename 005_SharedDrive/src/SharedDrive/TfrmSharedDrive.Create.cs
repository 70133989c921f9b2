using System;
using System.Windows.Forms;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// Makes the owner, the user config, the drive state, the lists and the tools, then builds
        /// the controls.
        /// </summary>
        public unsafe TfrmSharedDrive()
        {
            m_pLSOwner = Module1.CreateLSOwner("SharedDrive");
            m_pProductID = Module1.LSGetProductID(m_pLSOwner);
            m_pUsrNam = Module1.LSGetUserName(m_pLSOwner);
            m_pLSUserConfig = (TLSUserConfig*)Module1.LSAlloc((uint)sizeof(TLSUserConfig));
            Module1.LSLoadUserConfig(m_pLSOwner, m_pLSUserConfig);
            m_pLSSkin = (TLSSkin*)Module1.LSAlloc((uint)sizeof(TLSSkin));
            m_pSharedDrive = (TSharedDrive*)Module1.LSAlloc((uint)sizeof(TSharedDrive));
            m_pSharedDrive->LSUserConfig = *m_pLSUserConfig;
            m_pTVFIDList = Module1.CreateLSList();
            m_FIDFileList = Module1.CreateLSList();
            m_pLSDragList = Module1.CreateLSStringList();
            m_pZenritorTools = (TZenritorTools*)Module1.LSAlloc((uint)sizeof(TZenritorTools));
            m_iCurColumn = 0;
            m_bEnable = true;

            LSInitializeComponent();

            m_tvSharedDrive = tvSharedDrive;

            lvSharedDrive.BeforeLabelEdit += lvSharedDrive_BeforeLabelEdit;
        }
    }
}
