using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using SELVONOR;

/// <summary>LS entry points that show the SELVONOR dialogs, and what the dialogs share.</summary>
internal unsafe partial class Module1
{
    /*  LSMessageBox types: the buttons in the low four bits, the picture in the next four  */
    internal const uint LS_MB_OK = 0x00;            // one close button, answer LST_OK
    internal const uint LS_MB_YESNO = 0x04;         // yes and no, answer Yes or No
    internal const uint LS_MB_ICONERROR = 0x10;     // error; the message can be saved
    internal const uint LS_MB_ICONQUESTION = 0x20;  // default picture of yes/no
    internal const uint LS_MB_ICONWARNING = 0x30;
    internal const uint LS_MB_ICONINFO = 0x40;      // default picture of a close button

    /*  Shared by the dialogs  */

    /// <summary>
    /// What every dialog copies from its owner: product id and user name, the user config and the
    /// skin. The skin's design has the flag word ApplyColors reads (setting "SkinFlags", 0 keeps the
    /// colours) and, under its handle, the fixed colour of the setting "SkinColor" (none,
    /// unreadable or not opaque: the variant colours); DestroyGUIDesign frees the handle.
    /// </summary>
    internal static void LSInitDialog(TLSOwner* pLSOwner, out sbyte* pProductID, out sbyte* pUsrNam, out TLSUserConfig* pLSUserConfig, out TLSSkin* pLSSkin)
    {
        pProductID = LSGetProductID(pLSOwner);
        pUsrNam = LSGetUserName(pLSOwner);
        pLSUserConfig = (TLSUserConfig*)LSAlloc((uint)sizeof(TLSUserConfig));
        LSLoadUserConfig(pLSOwner, pLSUserConfig);
        pLSSkin = (TLSSkin*)LSAlloc((uint)sizeof(TLSSkin));
        LSLoadGUIDesign(pLSOwner, &pLSSkin->GUIDesign);
    }

    internal static void LSLoadGUIDesign(TLSOwner* pLSOwner, APMGUIDesign* pDesign)
    {
        Color color = Color.Empty;
        try { color = ColorTranslator.FromHtml(LSGetSetting(pLSOwner, "SkinColor", "")); } catch (ArgumentException) { }
        if (color.A != 255) color = Color.Empty;
        pDesign->dwFlags = LSGetSettingInt(pLSOwner, "SkinFlags", 0);
        pDesign->hDesign = LSHandleAdd(color);
    }

    /// <summary>
    /// Applies the skin to the control and to every control (and tool strip item) it holds, each
    /// through its ApplyColors: with a fixed colour in the design (dwOption 1) or by the flag word.
    /// The fixed colour goes only where ApplyColors makes it the background; where it would make it
    /// the text (buttons, tree, list, tool strip buttons, ...) the control takes the flag word's
    /// system-colour variant (bit 8 unless 4 or 8 is set). Text on the fixed colour (labels, check
    /// and radio boxes, text boxes, the tool strip's) is white on a dark and black on a light one.
    /// </summary>
    internal static void LSApplySkin(TLSSkin* pLSSkin, Control ctl)
    {
        APMGUIDesign* pDesign = &pLSSkin->GUIDesign;
        object oColor = LSHandleGet(pDesign->hDesign);
        Color def = oColor is Color ? (Color)oColor : Color.Empty;
        uint dwOption = def.IsEmpty ? 0u : 1u;
        Color fore = (def.R * 299 + def.G * 587 + def.B * 114) / 1000 < 128 ? Color.White : Color.Black;
        APMGUIDesign text = *pDesign;
        if (dwOption == 1 && (text.dwFlags & 12) == 0) text.dwFlags |= 8;
        if (ctl is Form) ApplyColors(pDesign, (Form)ctl, dwOption, def);
        else if (ctl is Panel) ApplyColors(pDesign, (Panel)ctl, dwOption, def, false);
        else if (ctl is GroupBox) ApplyColors(pDesign, (GroupBox)ctl, dwOption, def);
        else if (ctl is Button) ApplyColors(&text, (Button)ctl, 0u, def);
        else if (ctl is LinkLabel) ApplyColors(pDesign, (LinkLabel)ctl, dwOption, fore);
        else if (ctl is Label) ApplyColors(pDesign, (Label)ctl, dwOption, fore);
        else if (ctl is CheckBox) ApplyColors(pDesign, (CheckBox)ctl, dwOption, fore);
        else if (ctl is RadioButton) ApplyColors(pDesign, (RadioButton)ctl, dwOption, fore);
        else if (ctl is TextBox) ApplyColors(pDesign, (TextBox)ctl, dwOption, def);
        else if (ctl is RichTextBox) ApplyColors(pDesign, (RichTextBox)ctl, dwOption, def, false);
        else if (ctl is ListView) ApplyColors(&text, (ListView)ctl, 0u, def);
        else if (ctl is TreeView) ApplyColors(&text, (TreeView)ctl, 0u, def);
        else if (ctl is Splitter) ApplyColors(pDesign, (Splitter)ctl, dwOption, def);
        else if (ctl is ComboBox) ApplyColors(pDesign, (ComboBox)ctl, dwOption, def);
        else if (ctl is ToolStrip)
        {
            ApplyColors(pDesign, (ToolStrip)ctl, dwOption * 2, def, fore);
            foreach (ToolStripItem item in ((ToolStrip)ctl).Items)
            {
                if (item is ToolStripDropDownButton) ApplyColors(pDesign, (ToolStripDropDownButton)item, dwOption, def);
                else if (item is ToolStripButton) ApplyColors(&text, (ToolStripButton)item, 0u, def);
                else if (item is ToolStripLabel) ApplyColors(&text, (ToolStripLabel)item, 0u, def);
                else if (item is ToolStripSeparator) ApplyColors(&text, (ToolStripSeparator)item, 0u, def);
                else if (item is ToolStripComboBox) ApplyColors(pDesign, (ToolStripComboBox)item, dwOption, def);
                else if (item is ToolStripTextBox) ApplyColors(pDesign, (ToolStripTextBox)item, dwOption, def);
            }
        }
        if (dwOption == 1 && ctl is TextBoxBase) ctl.ForeColor = fore;
        foreach (Control child in ctl.Controls)
        {
            LSApplySkin(pLSSkin, child);
        }
    }

    /// <summary>The C string in the ANSI code of the library (LSStrDup).</summary>
    internal static string LSAnsiString(sbyte* p)
    {
        return LSString(p) ?? "";
    }

    /// <summary>Copies s to the buffer of dwSize bytes as a C string, cut to fit.</summary>
    internal static void LSCopyText(sbyte* pDst, string s, uint dwSize)
    {
        byte[] a = Encoding.Default.GetBytes(s ?? "");
        int n = (int)Math.Min((uint)a.Length, dwSize - 1);
        Marshal.Copy(a, 0, (IntPtr)pDst, n);
        pDst[n] = 0;
    }

    /// <summary>
    /// A real key of a scrambled password field: its character goes to the scramble buffer (257 bytes),
    /// Backspace takes the last one back, other control characters are no part of a password.
    /// Returns the length in bytes.
    /// </summary>
    internal static uint LSScrambleKey(sbyte* pszScramblePass, char cKey)
    {
        string sPass = LSAnsiString(pszScramblePass);
        if (cKey == '\b')
        {
            sPass = sPass.Length > 0 ? sPass.Substring(0, sPass.Length - 1) : sPass;
        }
        else if (!char.IsControl(cKey))
        {
            sPass += cKey;
        }
        if (Encoding.Default.GetByteCount(sPass) <= 256)
        {
            memset(pszScramblePass, 0, 257);
            LSCopyText(pszScramblePass, sPass, 257);
        }
        return strlen(pszScramblePass);
    }

    /// <summary>
    /// The codes of the decoys a scrambler posted into a password field and not yet arrived, told
    /// from the keys of the password: a key from the keyboard carries its repeat count in the message
    /// parameter, a posted one (decoy or picture key) 0; a posted key down whose code is kept is a
    /// decoy, and so is the character it makes.
    /// </summary>
    internal class TLSDecoyKeys : List<uint>
    {
        internal bool bPostedKey;
        private bool m_bDecoyKey;

        /// <summary>Every key message of the field, from the form's ProcessKeyPreview.</summary>
        internal void Preview(ref Message m)
        {
            bPostedKey = ((m.LParam.ToInt64() & 0xFFFF) == 0);
        }

        /// <summary>A key down, by KeyCode: under Mono KeyValue also carries the modifiers held.</summary>
        internal void KeyDown(KeyEventArgs e)
        {
            if (bPostedKey)
            {
                m_bDecoyKey = Remove((uint)e.KeyCode);
            }
        }

        internal bool IsDecoyChar
        {
            get { return bPostedKey && m_bDecoyKey; }
        }
    }

    /// <summary>
    /// A scrambled password field takes keys at its end only, as the scramble buffer does: no paste
    /// or cut (shortcuts, context menu), and before every key the caret goes to the end, so typing
    /// over a selection, Backspace and Delete never edit what the buffer keeps.
    /// </summary>
    internal static void LSScrambleField(TextBox edt)
    {
        edt.ShortcutsEnabled = false;
        edt.ContextMenu = new ContextMenu();
    }

    internal static void LSScrambleKeyDown(TextBox edt, KeyEventArgs e)
    {
        edt.Select(edt.TextLength, 0);
        if (e.KeyCode == Keys.Delete)
        {
            e.SuppressKeyPress = true;
        }
    }

    /// <summary>
    /// Lets the user choose the cipher for drives among those the crypt API (System.Security.Cryptography)
    /// offers; the choice is the setting "SymmSystem".
    /// </summary>
    internal static bool LSChooseSymmSystem(TLSOwner* pLSOwner, IWin32Window owner)
    {
        // The engine's ciphers (g_SDCiphers), each with the key size it uses.
        tag_TLSSelFil* pLSInList = (tag_TLSSelFil*)LSAlloc((uint)(g_SDCiphers.Length * sizeof(tag_TLSSelFil)));
        uint dwOffered = 0;
        foreach (string sCipher in g_SDCiphers)
        {
            using (SymmetricAlgorithm alg = SymmetricAlgorithm.Create(sCipher))
            {
                if (alg != null)
                {
                    LSCopyText(pLSInList[dwOffered].szName, sCipher, 260);
                    LSCopyText(pLSInList[dwOffered].szInfo, alg.KeySize + " bit", 260);
                    dwOffered++;
                }
            }
        }
        sbyte* pDefault = LSStrDup(LSGetSetting(pLSOwner, "SymmSystem", g_SDCiphers[0]));
        sbyte* pSelected = (sbyte*)LSAlloc(260);
        bool bRetVal;
        using (GUIDlgListview dlg = new GUIDlgListview(pLSOwner, XLS_Text(pLSOwner, "TXT_SYMM_INFO"), pLSInList, dwOffered, pDefault, pSelected, 0))
        {
            dlg.ShowDialog(owner);
            bRetVal = !dlg.m_bGlobalAbort;
        }
        if (bRetVal)
        {
            LSSetSetting(pLSOwner, "SymmSystem", LSString(pSelected));
        }
        LSFree(pSelected);
        LSFree(pDefault);
        LSFree(pLSInList);
        return bRetVal;
    }

    /*  Links and the licence  */

    /// <summary>Opens the link through the host's opener; a null link with bHomepage opens the homepage.</summary>
    internal static bool LSOpenLink(TLSOwner* pLSOwner, sbyte* pLink, bool bHomepage)
    {
        string sLink = pLink != null ? LSString(pLink) : (bHomepage ? LSString(XLS_Text(pLSOwner, "LINK_HOMEPAGE")) : null);
        return sLink != null && LSShellOpen(pLSOwner, sLink);
    }

    private static string LSOwnerProductID(TLSOwner* pLSOwner, sbyte* pProductID)
    {
        TLSOwnerData data = GetOwnerData(pLSOwner);
        return pProductID != null ? LSString(pProductID) : (data != null ? data.ProductID : "");
    }

    /// <summary>
    /// Asks the licence server to register (bTrial: to start the trial). On a refusal with bShow the
    /// reason is shown and the registration page is offered. True only when the server grants it.
    /// </summary>
    internal static bool LSShowRegDialog(TLSOwner* pLSOwner, sbyte* pProductID, bool bShow, bool bTrial = false)
    {
        string sReason;
        bool bRetVal = LSAskLicenceServer(LSOwnerProductID(pLSOwner, pProductID), LSOwnerUserName(pLSOwner), bTrial, out sReason);
        if (!bRetVal && bShow)
        {
            sbyte* pText = LSStrDup(sReason + "\n\n" + LSGetText("TXT_REG_OPENPAGE"));
            if (LSMessageBox(pLSOwner, LS_MB_YESNO | LS_MB_ICONWARNING, pText, 0, 0) == (int)tag_TLSEvent.Yes)
            {
                LSOpenLink(pLSOwner, XLS_TXT_REGISTRATIONSPAGE(pLSOwner, 0), false);
            }
            LSFree(pText);
        }
        return bRetVal;
    }

    /// <summary>Whether the product is registered; the licence server is asked every time (bCheck or not).</summary>
    internal static bool XLS_IsRegOK(TLSOwner* pLSOwner, sbyte* pProductID, bool bCheck)
    {
        string sReason;
        return LSAskLicenceServer(LSOwnerProductID(pLSOwner, pProductID), LSOwnerUserName(pLSOwner), false, out sReason);
    }

    /// <summary>Whether the trial period allows the use.</summary>
    internal static bool XLS_IsTrialOK(TLSOwner* pLSOwner, sbyte* pProductID)
    {
        string sReason;
        return LSAskLicenceServer(LSOwnerProductID(pLSOwner, pProductID), LSOwnerUserName(pLSOwner), true, out sReason);
    }

    /*  Messages  */

    private static string LSShowNextKey(sbyte* pUser, sbyte* pErrID)
    {
        return "ShowNext." + LSAnsiString(pUser) + "." + LSAnsiString(pErrID);
    }

    /// <summary>
    /// Keeps the "show next time" choice of the message pErrID for the user in the settings; iValue,
    /// unless -2147483647 (none), is the answer given instead while the message is not shown.
    /// </summary>
    internal static bool SaveShowNextSetting(TLSOwner* pLSOwner, bool bShowNext, sbyte* pUser, sbyte* pErrID, uint dwType, int iValue)
    {
        string sKey = LSShowNextKey(pUser, pErrID);
        LSSetSetting(pLSOwner, sKey, bShowNext ? "1" : "0");
        if (iValue != -2147483647)
        {
            LSSetSetting(pLSOwner, sKey + ".Answer", iValue.ToString());
        }
        return true;
    }

    /// <summary>
    /// Shows the message in a GUIErrorMsg; dwType (LS_MB_*) picks picture and buttons. With bShowNext
    /// the user may turn the message off, which then answers as last time without showing. After
    /// dwTimeOut seconds (0: never) the dialog closes unanswered. Returns the answer (tag_TLSEvent):
    /// LST_OK, Yes, No, or LST_CANCEL when closed without one.
    /// </summary>
    internal static int LSMessageBox(TLSOwner* pLSOwner, uint dwType, sbyte* pText, byte bShowNext, uint dwTimeOut)
    {
        TLSErrorInf* pLSErrorInf = (TLSErrorInf*)LSAlloc((uint)sizeof(TLSErrorInf));
        pLSErrorInf->dwType = dwType;
        pLSErrorInf->iAnswer = (int)tag_TLSEvent.LST_CANCEL;
        string sKey = null;
        if (bShowNext != 0)
        {
            // The message is known by a hash of its text.
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(LSAnsiString(pText)));
            }
            LSCopyText(pLSErrorInf->m_pUser, LSOwnerUserName(pLSOwner), 513);
            LSCopyText(pLSErrorInf->m_pErrID, BitConverter.ToString(hash, 0, 8).Replace("-", ""), 1027);
            pLSErrorInf->bShowDPBead = 1;
            sKey = LSShowNextKey(pLSErrorInf->m_pUser, pLSErrorInf->m_pErrID);
        }
        if (sKey != null && LSGetSetting(pLSOwner, sKey, "1") == "0")
        {
            pLSErrorInf->iAnswer = LSGetSettingInt(pLSOwner, sKey + ".Answer", (int)tag_TLSEvent.LST_OK);
        }
        else
        {
            using (GUIErrorMsg dlg = new GUIErrorMsg(pLSOwner, pLSErrorInf, pText, dwType))
            using (Timer tmrTimeOut = new Timer())
            {
                if (dwTimeOut != 0)
                {
                    tmrTimeOut.Interval = (int)dwTimeOut * 1000;
                    tmrTimeOut.Tick += (sender, e) => { tmrTimeOut.Enabled = false; dlg.Close(); };
                    tmrTimeOut.Enabled = true;
                }
                dlg.ShowDialog();
            }
            // Turned off now: the answer just given is the one for the next times.
            if (sKey != null && LSGetSetting(pLSOwner, sKey, "1") == "0")
            {
                SaveShowNextSetting(pLSOwner, false, pLSErrorInf->m_pUser, pLSErrorInf->m_pErrID, (uint)tag_TLSEvent.EVT_DPCONFIG, pLSErrorInf->iAnswer);
            }
        }
        int iAnswer = pLSErrorInf->iAnswer;
        LSFree(pLSErrorInf);
        return iAnswer;
    }

    /// <summary>Shows GUIAboutZenritor; as a splash (bSplash) it closes itself after three seconds.</summary>
    internal static bool LSShowAbout(TLSOwner* pLSOwner, sbyte* pProductID, sbyte* pProductName, bool bSplash)
    {
        GUIAboutZenritor dlg = new GUIAboutZenritor(pLSOwner, pProductName);
        if (!bSplash)
        {
            dlg.ShowDialog();
            dlg.Dispose();
            return true;
        }
        Timer tmrSplash = new Timer();
        tmrSplash.Interval = 3000;
        tmrSplash.Tick += (sender, e) => { tmrSplash.Dispose(); dlg.Close(); };
        dlg.FormClosed += (sender, e) => dlg.Dispose();
        dlg.Show();
        tmrSplash.Enabled = true;
        return true;
    }

    /*  Settings  */

    private static CheckBox LSAddOption(Control pnl, string sName, string sTextKey)
    {
        CheckBox chk = new CheckBox();
        chk.Name = sName;
        chk.Text = LSGetText(sTextKey);
        chk.AutoSize = true;
        pnl.Controls.Add(chk);
        return chk;
    }

    private static Button LSAddButton(Control pnl, string sName, string sTextKey, int iLeft, DialogResult result)
    {
        Button btn = new Button();
        btn.Name = sName;
        btn.Text = LSGetText(sTextKey);
        btn.SetBounds(iLeft, 10, 110, 28);
        btn.DialogResult = result;
        pnl.Controls.Add(btn);
        return btn;
    }

    /// <summary>
    /// The settings the programs read (the user config; with bWipe also "WipePasses"), saved on OK.
    /// The tray mode is no option here: the window keeps it itself (SDSaveTrayMode).
    /// The dialog has one page, so dwPage, dwID, dwOptions and dwFlags choose nothing; without bShow
    /// nothing is shown and nothing saved. True when the settings were saved.
    /// </summary>
    internal static bool LSShowSettings(TLSOwner* pLSOwner, uint dwPage, uint dwID, uint dwOptions, uint dwFlags, bool bWipe, bool bShow)
    {
        bool bRetVal = false;
        if (!bShow)
        {
            return false;
        }
        TLSUserConfig* pLSUserConfig = (TLSUserConfig*)LSAlloc((uint)sizeof(TLSUserConfig));
        TLSSkin* pLSSkin = (TLSSkin*)LSAlloc((uint)sizeof(TLSSkin));
        LSLoadGUIDesign(pLSOwner, &pLSSkin->GUIDesign);
        using (Form frmSettings = new Form())
        {
            frmSettings.Name = "frmSettings";
            frmSettings.Text = LSGetText("TXT_SET_TITLE");
            frmSettings.FormBorderStyle = FormBorderStyle.FixedDialog;
            frmSettings.MaximizeBox = false;
            frmSettings.MinimizeBox = false;
            frmSettings.ShowInTaskbar = false;
            frmSettings.StartPosition = FormStartPosition.CenterScreen;
            frmSettings.ClientSize = new Size(380, bWipe ? 260 : 220);
            FlowLayoutPanel pnlOptions = new FlowLayoutPanel();
            pnlOptions.Dock = DockStyle.Fill;
            pnlOptions.FlowDirection = FlowDirection.TopDown;
            pnlOptions.Padding = new Padding(12);
            CheckBox chkHomepage = LSAddOption(pnlOptions, "chkHomepage", "TXT_SET_HOMEPAGE");
            CheckBox chkOnTop = LSAddOption(pnlOptions, "chkOnTop", "TXT_SET_ONTOP");
            CheckBox chkCheckUpdate = LSAddOption(pnlOptions, "chkCheckUpdate", "TXT_SET_CHKUPDATE");
            CheckBox chkAutostart = LSAddOption(pnlOptions, "chkAutostart", "TXT_SET_AUTOSTART");
            NumericUpDown nudWipePasses = new NumericUpDown();
            nudWipePasses.Name = "nudWipePasses";
            nudWipePasses.Minimum = 1;
            nudWipePasses.Maximum = 35;
            if (bWipe)
            {
                Label lblWipePasses = new Label();
                lblWipePasses.Text = LSGetText("TXT_SET_WIPEPASSES");
                lblWipePasses.AutoSize = true;
                pnlOptions.Controls.Add(lblWipePasses);
                pnlOptions.Controls.Add(nudWipePasses);
            }
            Panel pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 48;
            Button btnTemplate = LSAddButton(pnlButtons, "btnTemplate", "BTN_TEMPLATE", 12, DialogResult.None);
            Button btnOk = LSAddButton(pnlButtons, "btnOk", "BTN_OK", 140, DialogResult.OK);
            Button btnCancel = LSAddButton(pnlButtons, "btnCancel", "BTN_CANCEL", 258, DialogResult.Cancel);
            frmSettings.Controls.Add(pnlOptions);
            frmSettings.Controls.Add(pnlButtons);
            frmSettings.AcceptButton = btnOk;
            frmSettings.CancelButton = btnCancel;

            // Shown from the settings, at first and after a template was imported.
            Action DoShowOptions = () =>
            {
                LSLoadUserConfig(pLSOwner, pLSUserConfig);
                chkHomepage.Checked = (pLSUserConfig->pdwOpt & 1) != 0;
                chkOnTop.Checked = pLSUserConfig->bOnTop != 0;
                chkCheckUpdate.Checked = pLSUserConfig->bChkUpdate != 0;
                chkAutostart.Checked = pLSUserConfig->bAutostart != 0;
                nudWipePasses.Value = Math.Max(1, Math.Min(35, LSGetSettingInt(pLSOwner, "WipePasses", 1)));
            };
            DoShowOptions();
            btnTemplate.Click += (sender, e) =>
            {
                if (LSSettingsTemplate(pLSOwner, frmSettings))
                {
                    DoShowOptions();
                }
            };
            LSApplySkin(pLSSkin, frmSettings);
            if (frmSettings.ShowDialog() == DialogResult.OK)
            {
                pLSUserConfig->pdwOpt = chkHomepage.Checked ? (pLSUserConfig->pdwOpt | 1) : (pLSUserConfig->pdwOpt & ~1);
                pLSUserConfig->bOnTop = (byte)(chkOnTop.Checked ? 1 : 0);
                pLSUserConfig->bChkUpdate = (byte)(chkCheckUpdate.Checked ? 1 : 0);
                // The start at logon is the host's entry (LSSetAutostart); the user config follows it.
                if (LSSetAutostart(pLSOwner, chkAutostart.Checked))
                {
                    pLSUserConfig->bAutostart = (byte)(chkAutostart.Checked ? 1 : 0);
                }
                LSSaveUserConfig(pLSOwner, pLSUserConfig);
                if (bWipe)
                {
                    LSSetSetting(pLSOwner, "WipePasses", ((int)nudWipePasses.Value).ToString());
                }
                bRetVal = true;
            }
        }
        DestroyGUIDesign(&pLSSkin->GUIDesign);
        delete(pLSSkin);
        delete(pLSUserConfig);
        return bRetVal;
    }

    /// <summary>
    /// GUIImportSave asks whether to import a settings template or to save the settings as one; the
    /// file goes to DoImportSettingsXMLInt or DoExportSettingsXMLInt with a TGUIProp whose hSettings
    /// is the handle of the owner's data (its settings). True when a template was imported.
    /// </summary>
    private static bool LSSettingsTemplate(TLSOwner* pLSOwner, IWin32Window owner)
    {
        tag_TLSEvent LSEvent;
        using (GUIImportSave dlg = new GUIImportSave(pLSOwner, XLS_Text(pLSOwner, "TXT_TPL_IMPORT"), XLS_Text(pLSOwner, "TXT_TPL_SAVE")))
        {
            dlg.ShowDialog(owner);
            LSEvent = dlg.m_LSEvent;
        }
        if (LSEvent != tag_TLSEvent.EVT_TEMPLATELOAD && LSEvent != tag_TLSEvent.EVT_TEMPLATESAVE)
        {
            return false;
        }
        bool bImported = false;
        using (FileDialog dlgFile = LSEvent == tag_TLSEvent.EVT_TEMPLATELOAD ? new OpenFileDialog() : new SaveFileDialog())
        {
            dlgFile.Filter = LSGetText("TXT_TPL_FILTER");
            if (dlgFile.ShowDialog(owner) == DialogResult.OK)
            {
                TGUIProp* pGUIProp = (TGUIProp*)LSAlloc((uint)sizeof(TGUIProp));
                pGUIProp->hSettings = pLSOwner->hData;
                sbyte* pXMLCtrlPad = LSStrDup(dlgFile.FileName);
                sbyte* pUserName = LSGetUserName(pLSOwner);
                bool bOK;
                if (LSEvent == tag_TLSEvent.EVT_TEMPLATELOAD)
                {
                    bOK = DoImportSettingsXMLInt(pXMLCtrlPad, pGUIProp);
                    bImported = bOK;
                }
                else
                {
                    bOK = DoExportSettingsXMLInt(pXMLCtrlPad, pUserName, false, false, pGUIProp);
                }
                if (!bOK)
                {
                    LSMessageBox(pLSOwner, LS_MB_ICONERROR, XLS_Text(pLSOwner, "TXT_TPL_FAILED"), 0, 0);
                }
                LSFree(pUserName);
                LSFree(pXMLCtrlPad);
                LSFree(pGUIProp);
            }
        }
        return bImported;
    }
}
