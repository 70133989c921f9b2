using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELVONOR
{
	public partial class GUIYesNoAll : Form
	{
		public unsafe sbyte* m_pProductID;

		public unsafe sbyte* m_pUsrNam;

		public unsafe sbyte* m_pTmpStr;

		public bool m_bGlobalAbort;

		public unsafe bool* m_pbAbort;

		public int m_iDiffHeight;

		public unsafe TLSErrorInf* m_pLSErrorInf;

		public unsafe TLSFile* m_pLSFile;

		public unsafe HWND__* m_hWndParent;

		public unsafe TLSUserConfig* m_pLSUserConfig;

		public unsafe TLSErrHandler* m_pLSErrHandler;

		public unsafe TLSOwner* m_pLSOwner;

		public unsafe TLSSkin* m_pLSSkin;

		public tag_TLSEvent m_AskYesNoAll;

		private Panel pnlText;

		private RichTextBox redtMsg;

		private Panel pnlInfoButton;

		private CheckBox chkbShowNext;

		private Button btnNein;

		private Button btnAbbruch;

		private Button btnJa;

		private Button btnJaAlle;

		private Panel pnlInfoHeader;

		private Label lblInfo;

		private Label lblHeader;

		private PictureBox pictureBoxError;

		private Button btnNeinAlle;

		private Container components;

		private unsafe void ReleaseResources()
		{
			if (m_pProductID != null)
			{
				Module1.LSFree(m_pProductID);
			}
			m_pProductID = null;
			if (m_pUsrNam != null)
			{
				Module1.LSFree(m_pUsrNam);
			}
			m_pUsrNam = null;
			if (m_pLSOwner != null)
			{
				Module1.FreeLSOwner(m_pLSOwner);
			}
			m_pLSOwner = null;
			if (m_pLSFile != null)
			{
				Module1.DestroyFile(m_pLSFile);
			}
			m_pLSFile = null;
			if (m_pLSUserConfig != null)
			{
				Module1.delete(m_pLSUserConfig);
			}
			m_pLSUserConfig = null;
			if (m_pLSSkin != null)
			{
				Module1.DestroyGUIDesign(&m_pLSSkin->GUIDesign);
				Module1.delete(m_pLSSkin);
			}
			m_pLSSkin = null;
			if (components != null)
			{
				components.Dispose();
			}
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(GUIYesNoAll));
			pnlText = new Panel();
			redtMsg = new RichTextBox();
			pnlInfoButton = new Panel();
			btnNeinAlle = new Button();
			chkbShowNext = new CheckBox();
			btnNein = new Button();
			btnAbbruch = new Button();
			btnJa = new Button();
			btnJaAlle = new Button();
			pnlInfoHeader = new Panel();
			lblInfo = new Label();
			lblHeader = new Label();
			pictureBoxError = new PictureBox();
			pnlText.SuspendLayout();
			pnlInfoButton.SuspendLayout();
			pnlInfoHeader.SuspendLayout();
			((ISupportInitialize)pictureBoxError).BeginInit();
			SuspendLayout();
			pnlText.BackColor = Color.Transparent;
			pnlText.Controls.Add(redtMsg);
			resources.ApplyResources(pnlText, "pnlText");
			pnlText.Name = "pnlText";
			resources.ApplyResources(redtMsg, "redtMsg");
			redtMsg.BackColor = Color.White;
			redtMsg.BorderStyle = BorderStyle.None;
			redtMsg.Name = "redtMsg";
			redtMsg.ReadOnly = true;
			pnlInfoButton.BackColor = Color.Transparent;
			resources.ApplyResources(pnlInfoButton, "pnlInfoButton");
			pnlInfoButton.Controls.Add(btnNeinAlle);
			pnlInfoButton.Controls.Add(chkbShowNext);
			pnlInfoButton.Controls.Add(btnNein);
			pnlInfoButton.Controls.Add(btnAbbruch);
			pnlInfoButton.Controls.Add(btnJa);
			pnlInfoButton.Controls.Add(btnJaAlle);
			pnlInfoButton.Name = "pnlInfoButton";
			resources.ApplyResources(btnNeinAlle, "btnNeinAlle");
			btnNeinAlle.Name = "btnNeinAlle";
			btnNeinAlle.UseVisualStyleBackColor = true;
			btnNeinAlle.Click += new EventHandler(btnNeinAlle_Click);
			resources.ApplyResources(chkbShowNext, "chkbShowNext");
			chkbShowNext.BackColor = Color.Transparent;
			chkbShowNext.Name = "chkbShowNext";
			chkbShowNext.UseVisualStyleBackColor = false;
			resources.ApplyResources(btnNein, "btnNein");
			btnNein.Name = "btnNein";
			btnNein.UseVisualStyleBackColor = true;
			btnNein.Click += new EventHandler(btnNein_Click);
			resources.ApplyResources(btnAbbruch, "btnAbbruch");
			btnAbbruch.Name = "btnAbbruch";
			btnAbbruch.UseVisualStyleBackColor = true;
			btnAbbruch.Click += new EventHandler(btnAbbruch_Click);
			resources.ApplyResources(btnJa, "btnJa");
			btnJa.Name = "btnJa";
			btnJa.UseVisualStyleBackColor = true;
			btnJa.Click += new EventHandler(btnJa_Click);
			resources.ApplyResources(btnJaAlle, "btnJaAlle");
			btnJaAlle.Name = "btnJaAlle";
			btnJaAlle.UseVisualStyleBackColor = true;
			btnJaAlle.Click += new EventHandler(btnJaAlle_Click);
			pnlInfoHeader.BackColor = Color.Transparent;
			resources.ApplyResources(pnlInfoHeader, "pnlInfoHeader");
			pnlInfoHeader.Controls.Add(lblInfo);
			pnlInfoHeader.Controls.Add(lblHeader);
			pnlInfoHeader.Controls.Add(pictureBoxError);
			pnlInfoHeader.Name = "pnlInfoHeader";
			resources.ApplyResources(lblInfo, "lblInfo");
			lblInfo.BackColor = Color.Transparent;
			lblInfo.Name = "lblInfo";
			resources.ApplyResources(lblHeader, "lblHeader");
			lblHeader.BackColor = Color.Transparent;
			lblHeader.Name = "lblHeader";
			pictureBoxError.BackColor = Color.Transparent;
			resources.ApplyResources(pictureBoxError, "pictureBoxError");
			pictureBoxError.Name = "pictureBoxError";
			pictureBoxError.TabStop = false;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pnlText);
			Controls.Add(pnlInfoButton);
			Controls.Add(pnlInfoHeader);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "GUIYesNoAll";
			FormClosing += new FormClosingEventHandler(GUIYesNoAll_FormClosing);
			pnlText.ResumeLayout(false);
			pnlInfoButton.ResumeLayout(false);
			pnlInfoButton.PerformLayout();
			pnlInfoHeader.ResumeLayout(false);
			pnlInfoHeader.PerformLayout();
			((ISupportInitialize)pictureBoxError).EndInit();
			ResumeLayout(false);
		}

		private unsafe void btnJa_Click(object sender, EventArgs e)
		{
			m_AskYesNoAll = tag_TLSEvent.Yes;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			if (m_pbAbort != null)
			{
				*m_pbAbort = false;
			}
			Close();
		}

		private unsafe void btnNein_Click(object sender, EventArgs e)
		{
			m_AskYesNoAll = tag_TLSEvent.No;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			if (m_pbAbort != null)
			{
				*m_pbAbort = false;
			}
			Close();
		}

		private unsafe void btnNeinAlle_Click(object sender, EventArgs e)
		{
			m_AskYesNoAll = tag_TLSEvent.NoToAll;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			if (m_pbAbort != null)
			{
				*m_pbAbort = false;
			}
			Close();
		}

		private unsafe void btnJaAlle_Click(object sender, EventArgs e)
		{
			m_AskYesNoAll = tag_TLSEvent.YesToAll;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			if (m_pbAbort != null)
			{
				*m_pbAbort = false;
			}
			Close();
		}

		private unsafe void btnAbbruch_Click(object sender, EventArgs e)
		{
			m_AskYesNoAll = tag_TLSEvent.Cancel;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			if (m_pbAbort != null)
			{
				*m_pbAbort = true;
			}
			Close();
		}

		private unsafe void GUIYesNoAll_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (m_pLSErrorInf != null && m_pLSErrorInf->m_pErrID[0] != 0)
			{
				if (m_pLSErrorInf->bShowDPBead != 0)
				{
					Module1.SaveShowNextSetting(m_pLSOwner, chkbShowNext.Checked, m_pLSErrorInf->m_pUser, m_pLSErrorInf->m_pErrID, (uint)tag_TLSEvent.EVT_DPCONFIG, -2147483647);
				}
				else
				{
					m_pLSErrorInf->bShowDPBead = (byte)(chkbShowNext.Checked ? 0 : 1);
				}
			}
			if (m_pLSOwner != null)
			{
				*(int*)&m_pLSOwner->hWindow = (int)m_hWndParent;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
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
