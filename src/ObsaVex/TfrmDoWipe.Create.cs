using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObsaVex
{
    public partial class TfrmDoWipe : Form
    {
        /// <summary>
        /// Makes the owner, the user config, the wipe state and the (empty) argument list, builds
        /// the controls, then the tray icons from imgLstTrayIcon: image 1 wait, 2 pause, 4 to 9
        /// the busy frames, the same numbers as the icon IDs of LSSetTrayIcon.
        /// </summary>
        public unsafe TfrmDoWipe()
        {
            m_pLSOwner = Module1.CreateLSOwner("ObsaVex");
            // The wipe program closes by itself: TfrmDoWipe_FormClosing lets the window close
            // only while the owner's iCompilation is nonzero.
            m_pLSOwner->iCompilation = 32;
            m_pLSUserConfig = (TLSUserConfig*)Module1.LSAlloc((uint)sizeof(TLSUserConfig));
            Module1.LSLoadUserConfig(m_pLSOwner, m_pLSUserConfig);
            m_pLSWipeGUI = (TLSWipeGUI*)Module1.LSAlloc((uint)sizeof(TLSWipeGUI));
            m_pLSArgList = Module1.CreateLSStringList();
            m_hWndParent = null;
            // Back colour and transparency key at once (TfrmDoWipe_Load): the form stays unseen.
            m_BackColor = Color.Magenta;
            m_BrushColor = new SolidBrush(m_BackColor);
            m_dwBusy = 4;
            m_dwUpdateTray = 0;
            Module1.g_dwStatus = uint.MaxValue;

            if (LSInitializeComponent())
            {
                pImageWait = imgLstTrayIcon.Images[1];
                pImagePause = imgLstTrayIcon.Images[2];
                pImageBusy1 = imgLstTrayIcon.Images[4];
                pImageBusy2 = imgLstTrayIcon.Images[5];
                pImageBusy3 = imgLstTrayIcon.Images[6];
                pImageBusy4 = imgLstTrayIcon.Images[7];
                pImageBusy5 = imgLstTrayIcon.Images[8];
                pImageBusy6 = imgLstTrayIcon.Images[9];
                pIconWait = Icon.FromHandle(((Bitmap)pImageWait).GetHicon());
                pIconPause = Icon.FromHandle(((Bitmap)pImagePause).GetHicon());
                pIconBusy1 = Icon.FromHandle(((Bitmap)pImageBusy1).GetHicon());
                pIconBusy2 = Icon.FromHandle(((Bitmap)pImageBusy2).GetHicon());
                pIconBusy3 = Icon.FromHandle(((Bitmap)pImageBusy3).GetHicon());
                pIconBusy4 = Icon.FromHandle(((Bitmap)pImageBusy4).GetHicon());
                pIconBusy5 = Icon.FromHandle(((Bitmap)pImageBusy5).GetHicon());
                pIconBusy6 = Icon.FromHandle(((Bitmap)pImageBusy6).GetHicon());
                m_bInitWipeTray = LSSetTrayIcon(1, 0);
                WipeTray.Visible = true;
            }
        }

        /// <summary>Releases what the constructor made.</summary>
        private unsafe void ReleaseResources()
        {
            if (components != null)
                components.Dispose();
            components = null;
            foreach (IDisposable pItem in new IDisposable[] { pIconWait, pIconPause, pIconBusy1, pIconBusy2, pIconBusy3, pIconBusy4, pIconBusy5, pIconBusy6,
                pImageWait, pImagePause, pImageBusy1, pImageBusy2, pImageBusy3, pImageBusy4, pImageBusy5, pImageBusy6, m_BrushColor })
            {
                if (pItem != null)
                    pItem.Dispose();
            }
            pIconWait = pIconPause = pIconBusy1 = pIconBusy2 = pIconBusy3 = pIconBusy4 = pIconBusy5 = pIconBusy6 = null;
            pImageWait = pImagePause = pImageBusy1 = pImageBusy2 = pImageBusy3 = pImageBusy4 = pImageBusy5 = pImageBusy6 = null;
            m_BrushColor = null;
            if (m_pLSArgList != null)
                Module1.DestroyLSStringList(m_pLSArgList);
            m_pLSArgList = null;
            Module1.LSFree(m_pLSWipeGUI);
            m_pLSWipeGUI = null;
            Module1.LSFree(m_pLSUserConfig);
            m_pLSUserConfig = null;
            if (m_pLSOwner != null)
                Module1.FreeLSOwner(m_pLSOwner);
            m_pLSOwner = null;
        }
    }
}
