namespace SELVONOR
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class GUIDlgListview : System.Windows.Forms.Form
    {
        public unsafe sbyte* m_pProductID;
        public unsafe sbyte* m_pUsrNam;
        public bool m_bGlobalAbort;
        public unsafe bool* m_pbAbort;
        public bool m_bRetVal;
        public unsafe TLSErrorInf* m_pLSErrorInf;
        public unsafe TLSFile* m_pLSFile;
        public unsafe HWND__* m_hWndParent;
        public unsafe TLSUserConfig* m_pLSUserConfig;
        public unsafe TLSErrHandler* m_pLSErrHandler;
        public unsafe TLSOwner* m_pLSOwner;
        public unsafe TLSSkin* m_pLSSkin;
        public tag_TLSEvent m_LSEvent;
        public unsafe sbyte* m_pSelected;
        public unsafe sbyte* m_pDefault;
        public unsafe bool* m_pbCancel;
        public unsafe tag_TLSSelFil* m_pLSInList;
        public uint m_dwInList;
        public uint m_dwTimeOut;
        public unsafe uint* m_pdwTimeOut;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkbShowNext;
        private System.Windows.Forms.Label lblTimer;
        private System.Windows.Forms.Panel pnlInfoButton;
        private System.Windows.Forms.ListView lvInfo;
        private System.Windows.Forms.Timer tmrTimeOut;
        private System.Windows.Forms.Panel pnlInfoHeader;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.PictureBox pictureBoxError;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Always returns true; the return value carries no failure information.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoClearListView()
        {

            this.lvInfo.Items.Clear();
            return true;
        }

        /// <summary>
        /// Stops the countdown for good once the user interacts with the list; the label is hidden
        /// so no stale count stays visible.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool DoCancelOutTimer()
        {

            this.tmrTimeOut.Enabled = false;
            this.lblTimer.Visible = false;

            return true;
        }

        /// <summary>
        /// The list is cleared first, before the native pointers it was filled from are freed.
        /// </summary>
        private unsafe void ReleaseNativeResources()
        {

            this.DoClearListView();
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
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(GUIDlgListview));
            this.pnlInfoHeader = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBoxError = new System.Windows.Forms.PictureBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkbShowNext = new System.Windows.Forms.CheckBox();
            this.lblTimer = new System.Windows.Forms.Label();
            this.pnlInfoButton = new System.Windows.Forms.Panel();
            this.lvInfo = new System.Windows.Forms.ListView();
            this.tmrTimeOut = new System.Windows.Forms.Timer(this.components);
            this.pnlInfoHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.pictureBoxError).BeginInit();
            this.pnlInfoButton.SuspendLayout();
            this.SuspendLayout();
            this.pnlInfoHeader.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfoHeader, "pnlInfoHeader");
            this.pnlInfoHeader.Controls.Add(this.lblInfo);
            this.pnlInfoHeader.Controls.Add(this.lblHeader);
            this.pnlInfoHeader.Controls.Add(this.pictureBoxError);
            this.pnlInfoHeader.Name = "pnlInfoHeader";
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Name = "lblInfo";
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Name = "lblHeader";
            this.pictureBoxError.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxError, "pictureBoxError");
            this.pictureBoxError.Name = "pictureBoxError";
            this.pictureBoxError.TabStop = false;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.chkbShowNext, "chkbShowNext");
            this.chkbShowNext.BackColor = System.Drawing.Color.Transparent;
            this.chkbShowNext.Name = "chkbShowNext";
            this.chkbShowNext.UseVisualStyleBackColor = false;
            resources.ApplyResources(this.lblTimer, "lblTimer");
            this.lblTimer.BackColor = System.Drawing.Color.Transparent;
            this.lblTimer.Name = "lblTimer";
            this.pnlInfoButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlInfoButton, "pnlInfoButton");
            this.pnlInfoButton.Controls.Add(this.lblTimer);
            this.pnlInfoButton.Controls.Add(this.chkbShowNext);
            this.pnlInfoButton.Controls.Add(this.btnCancel);
            this.pnlInfoButton.Controls.Add(this.btnOk);
            this.pnlInfoButton.Name = "pnlInfoButton";
            resources.ApplyResources(this.lvInfo, "lvInfo");
            this.lvInfo.MultiSelect = false;
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            this.lvInfo.DoubleClick += new System.EventHandler(this.lvInfo_DoubleClick);
            this.lvInfo.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvInfo_ItemSelectionChanged);
            this.lvInfo.Click += new System.EventHandler(this.lvInfo_Click);
            this.tmrTimeOut.Interval = 1000;
            this.tmrTimeOut.Tick += new System.EventHandler(this.tmrTimeOut_Tick);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Controls.Add(this.lvInfo);
            this.Controls.Add(this.pnlInfoHeader);
            this.Controls.Add(this.pnlInfoButton);
            this.Name = "GUIDlgListview";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.GUIDlgListview_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUIDlgListview_FormClosing);
            this.pnlInfoHeader.ResumeLayout(false);
            this.pnlInfoHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) this.pictureBoxError).EndInit();
            this.pnlInfoButton.ResumeLayout(false);
            this.pnlInfoButton.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Closing by the window frame leaves m_LSEvent unchanged, so the abort flag follows the
        /// last button event, or the field's initial value if no button was pressed.
        /// </summary>
        private unsafe void GUIDlgListview_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (this.m_pbAbort != null)
            {
                if (this.m_LSEvent == tag_TLSEvent.XLS_CancelEV)
                {
                    *this.m_pbAbort = true;
                }
                else
                {
                    *this.m_pbAbort = false;
                }
            }
            // m_bGlobalAbort is only ever raised here, never lowered.
            if (this.m_LSEvent == tag_TLSEvent.XLS_CancelEV)
            {
                this.m_bGlobalAbort = true;
            }
            // Error details are passed on only after a confirmed OK, and only when the byte at
            // m_pErrID, the start of the second text, is non-zero.
            if ((this.m_pLSErrorInf != null) && (this.m_LSEvent == tag_TLSEvent.XLS_OkEV))
            {
                if (this.m_pLSErrorInf->m_pErrID[0] != 0)
                {
                    // The show-next checkbox state goes to the owner with m_pUser and m_pErrID.
                    Module1.SaveShowNextSetting(this.m_pLSOwner, this.chkbShowNext.Checked, this.m_pLSErrorInf->m_pUser, this.m_pLSErrorInf->m_pErrID, (uint)tag_TLSEvent.EVT_DPCONFIG, -2147483647);
                }
            }
        }

        /// <summary>
        /// The timeout countdown starts only once the dialog is visible, and the window is then
        /// kept above others.
        /// </summary>
        private void GUIDlgListview_Shown(object sender, EventArgs e)
        {

            this.tmrTimeOut.Enabled = true;
            base.TopMost = true;
        }

        /// <summary>
        /// Cancel always aborts, whatever is selected.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.m_LSEvent = tag_TLSEvent.XLS_CancelEV;
            this.m_bGlobalAbort = true;
            this.Close();
        }

        private unsafe void btnOk_Click(object sender, EventArgs e)
        {

            ListViewItem item = null;
            sbyte* p;
            System.Collections.IEnumerator enumerator = null;
            // A disabled OK button, as on a double-click with nothing selected, turns the click
            // into a cancel.
            if (this.btnOk.Enabled)
            {
                this.m_LSEvent = tag_TLSEvent.XLS_OkEV;
            }
            else
            {
                this.m_LSEvent = tag_TLSEvent.XLS_CancelEV;
            }

            // Assume abort until a selected item has actually been copied out.
            this.m_bGlobalAbort = true;
            if (this.m_LSEvent == tag_TLSEvent.XLS_OkEV)
            {
                enumerator = this.lvInfo.SelectedItems.GetEnumerator();
                // MultiSelect is off, so at most one item is selected; the first non-null one is
                // taken.
                while (enumerator.MoveNext())
                {
                    item = (ListViewItem) enumerator.Current;
                    if (item != null)
                    {
                        break;
                    }
                }
                // With no selection or no output buffer, the result stays an abort.
                if ((item != null) && (this.m_pSelected != null))
                {
                    this.m_bGlobalAbort = false;
                    // The item text is converted to ANSI because the caller's buffer takes narrow
                    // characters.
                    p = (sbyte*)Marshal.StringToHGlobalAnsi(item.Text);
                    if ((p != null) && (this.m_pSelected != null))
                    {
                        // strcpy does no length check; m_pSelected must be large enough for any
                        // item text plus its terminator.
                        Module1.strcpy(this.m_pSelected, p);
                    }
                    else
                    {
                        this.m_bGlobalAbort = true;
                    }

                    // The ANSI copy is freed on both branches so it never outlives this call.
                    Marshal.FreeHGlobal((IntPtr)p);
                    p = null;
                }
            }

            this.Close();
        }

        private void lvInfo_Click(object sender, EventArgs e)
        {
            this.DoCancelOutTimer();
        }

        /// <summary>
        /// A double-click acts as OK on the current selection.
        /// </summary>
        private void lvInfo_DoubleClick(object sender, EventArgs e)
        {
            this.DoCancelOutTimer();
            this.btnOk_Click(sender, e);
        }

        /// <summary>
        /// OK is enabled only while an item is selected; deselecting the last item disables it
        /// again.
        /// </summary>
        private void lvInfo_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                this.btnOk.Enabled = true;
            }
            else
            {
                this.btnOk.Enabled = false;
            }
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {

            if (disposing)
            {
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
