using System;
using System.Windows.Forms;

namespace SharedDrive
{
    public partial class TfrmSharedDrive : Form
    {
        /// <summary>
        /// Makes the owner, the user config and skin, the drive state, the lists and the tools, then
        /// builds the controls and applies the skin.
        /// </summary>
        public unsafe TfrmSharedDrive()
        {
            m_pLSOwner = Module1.CreateLSOwner("SharedDrive");
            Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
            m_pSharedDrive = (TSharedDrive*)Module1.LSAlloc((uint)sizeof(TSharedDrive));
            m_pSharedDrive->LSUserConfig = *m_pLSUserConfig;
            m_pSharedDrive->bSharedDriveRec = (byte)(Module1.LSIsUserAdmin(m_pLSOwner) ? 1 : 0);  /*  mit Administratorrechten  */
            m_pTVFIDList = Module1.CreateLSList();
            m_FIDFileList = Module1.CreateLSList();
            m_pLSDragList = Module1.CreateLSStringList();
            m_pZenritorTools = (TZenritorTools*)Module1.LSAlloc((uint)sizeof(TZenritorTools));
            m_iCurColumn = 0;
            m_bEnable = true;

            LSInitializeComponent();

            m_tvSharedDrive = tvSharedDrive;

            /*   Spalten der Liste: Name, Größe, Typ, Geändert (so sortiert lvSharedDrive_ColumnClick)   */
            columnHeader1.Text = Module1.LSGetText("TXT_SD_COL_NAME");
            columnHeader1.Width = 220;
            lvSharedDrive.Columns.Add(Module1.LSGetText("TXT_SD_COL_SIZE"), 90, HorizontalAlignment.Right);
            lvSharedDrive.Columns.Add(Module1.LSGetText("TXT_SD_COL_TYPE"), 80);
            lvSharedDrive.Columns.Add(Module1.LSGetText("TXT_SD_COL_CHANGED"), 120);

            lvSharedDrive.BeforeLabelEdit += lvSharedDrive_BeforeLabelEdit;

            Module1.LSApplySkin(m_pLSSkin, this);
        }
    }
}
