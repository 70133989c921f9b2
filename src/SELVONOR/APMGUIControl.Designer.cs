namespace SELVONOR
{
    using Microsoft.VisualC;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public partial class APMGUIControl : System.Windows.Forms.UserControl
    {
        public unsafe sbyte* m_pProductID;
        public unsafe sbyte* m_pUsrNam;
        public unsafe HWND__* m_hWndParent;
        public unsafe TLSUserConfig* m_pLSUserConfig;
        public unsafe TLSErrHandler* m_pLSErrHandler;
        public unsafe TLSOwner* m_pLSOwner;
        public unsafe TLSSkin* m_pLSSkin;
        public unsafe TLSFile* m_pLSFile;
        private System.ComponentModel.Container components;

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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "APMGUIControl";
            this.Size = new Size(0x115, 0x1c);
            this.ResumeLayout(false);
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
