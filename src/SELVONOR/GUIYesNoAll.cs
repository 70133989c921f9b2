using System;
using System.Windows.Forms;

namespace SELVONOR
{
	public partial class GUIYesNoAll
	{
		/// <summary>
		/// Builds the question of pText with yes, no, yes to all, no to all and cancel. The answer goes
		/// to pLSErrorInf->iAnswer and is Cancel until a button is pressed; with an error ID there
		/// (m_pErrID) the "show next time" choice is offered. While open, the owner's window handle
		/// (hWindow) is this dialog; FormClosing puts the previous one back.
		/// </summary>
		public unsafe GUIYesNoAll(TLSOwner* pLSOwner, TLSErrorInf* pLSErrorInf, sbyte* pText)
		{
			InitializeComponent();
			m_pLSOwner = pLSOwner;
			if (m_pLSOwner != null)
			{
				Module1.LSOwnerAddRef(m_pLSOwner);
			}
			Module1.LSInitDialog(m_pLSOwner, out m_pProductID, out m_pUsrNam, out m_pLSUserConfig, out m_pLSSkin);
			m_pLSErrorInf = pLSErrorInf;
			m_AskYesNoAll = tag_TLSEvent.Cancel;
			if (m_pLSErrorInf != null)
			{
				m_pLSErrorInf->iAnswer = (int)m_AskYesNoAll;
			}
			Text = Module1.LSAnsiString(m_pProductID);
			lblHeader.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_MB_QUESTION"));
			lblInfo.Text = Module1.LSAnsiString(m_pProductID);
			redtMsg.Text = Module1.LSAnsiString(pText);
			btnJa.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_YES"));
			btnNein.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_NO"));
			btnJaAlle.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_YESTOALL"));
			btnNeinAlle.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_NOTOALL"));
			btnAbbruch.Text = new string(Module1.XLS_Text(m_pLSOwner, "BTN_CANCEL"));
			chkbShowNext.Text = new string(Module1.XLS_Text(m_pLSOwner, "TXT_SHOWNEXT"));
			chkbShowNext.Visible = m_pLSErrorInf != null && m_pLSErrorInf->m_pErrID[0] != 0;
			chkbShowNext.Checked = true;
			Module1.LSApplySkin(m_pLSSkin, this);
			if (m_pLSOwner != null)
			{
				m_hWndParent = (HWND__*)*(int*)&m_pLSOwner->hWindow;
				*(int*)&m_pLSOwner->hWindow = (int)Handle.ToPointer();
			}
		}
	}
}
