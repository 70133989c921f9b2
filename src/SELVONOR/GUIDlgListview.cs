namespace SELVONOR
{
    using System;
    using System.Windows.Forms;

    public partial class GUIDlgListview
    {
        /// <summary>
        /// Builds the choice among the dwInList entries of pLSInList (name and information) with pInfo
        /// above them. The entry named pDefault is selected; OK copies the chosen name to pSelected
        /// (260 bytes). With dwTimeOut the seconds count down in lblTimer and the default is taken at
        /// 0; without it (0) there is no countdown.
        /// </summary>
        public unsafe GUIDlgListview(TLSOwner* pLSOwner, sbyte* pInfo, tag_TLSSelFil* pLSInList, uint dwInList, sbyte* pDefault, sbyte* pSelected, uint dwTimeOut)
        {
            this.InitializeComponent();
            this.m_pLSOwner = pLSOwner;
            if (this.m_pLSOwner != null)
            {
                Module1.LSOwnerAddRef(this.m_pLSOwner);
            }
            Module1.LSInitDialog(this.m_pLSOwner, out this.m_pProductID, out this.m_pUsrNam, out this.m_pLSUserConfig, out this.m_pLSSkin);
            this.m_pLSInList = pLSInList;
            this.m_dwInList = dwInList;
            this.m_pDefault = pDefault;
            this.m_pSelected = pSelected;
            this.m_dwTimeOut = dwTimeOut;
            this.m_LSEvent = tag_TLSEvent.XLS_CancelEV;
            this.m_bGlobalAbort = true;

            this.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_LV_TITLE"));
            this.lblHeader.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_LV_HEADER"));
            this.lblInfo.Text = Module1.LSAnsiString(pInfo);
            this.btnOk.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_OK"));
            this.btnCancel.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "BTN_CANCEL"));
            this.chkbShowNext.Text = new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_SHOWNEXT"));
            this.chkbShowNext.Visible = this.m_pLSErrorInf != null && this.m_pLSErrorInf->m_pErrID[0] != 0;
            this.lblTimer.Text = string.Format(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_LV_TIMER")), this.m_dwTimeOut);
            this.lblTimer.Visible = this.m_dwTimeOut != 0;
            this.lvInfo.Columns.Add(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_LV_NAME")), 180);
            this.lvInfo.Columns.Add(new string(Module1.XLS_Text(this.m_pLSOwner, "TXT_LV_INFO")), 240);
            for (uint i = 0; i < this.m_dwInList; i++)
            {
                ListViewItem item = this.lvInfo.Items.Add(Module1.LSAnsiString(this.m_pLSInList[i].szName));
                item.SubItems.Add(Module1.LSAnsiString(this.m_pLSInList[i].szInfo));
            }
            this.btnOk.Enabled = this.DoSelectDefault();
            Module1.LSApplySkin(this.m_pLSSkin, this);
        }

        /// <summary>
        /// Selects the entry named m_pDefault (without regard to case); false when there is none.
        /// </summary>
        private unsafe bool DoSelectDefault()
        {
            bool bFound = false;
            foreach (ListViewItem item in this.lvInfo.Items)
            {
                item.Selected = (this.m_pDefault != null) && string.Equals(item.Text, Module1.LSAnsiString(this.m_pDefault), StringComparison.OrdinalIgnoreCase);
                if (item.Selected)
                {
                    item.Focused = true;
                    bFound = true;
                }
            }
            return bFound;
        }

        /// <summary>
        /// Counts the seconds down in lblTimer; at 0 the default is selected and taken as with OK. A
        /// dialog without a timeout stops the timer at its first tick.
        /// </summary>
        private void tmrTimeOut_Tick(object sender, EventArgs e)
        {
            if (this.m_dwTimeOut == 0)
            {
                this.DoCancelOutTimer();
                return;
            }
            this.m_dwTimeOut--;
            this.lblTimer.Text = string.Format(Module1.LSGetText("TXT_LV_TIMER"), this.m_dwTimeOut);
            if (this.m_dwTimeOut == 0)
            {
                this.DoCancelOutTimer();
                this.btnOk.Enabled = this.DoSelectDefault();
                this.btnOk_Click(sender, e);
            }
        }
    }
}
