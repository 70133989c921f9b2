/*
 * Tests the SELVONOR dialogs and the LS calls that show them by driving real modal dialogs from a
 * WinForms timer. Drive shows a dialog and calls a step function on each tick, so the step can
 * read and change controls inside the modal loop. Field, Call and Open reach private controls,
 * click handlers and open forms through reflection. PostKey and SetKeyState feed the text boxes
 * keys and key states. Each test object owns a fresh LS owner whose OpenLog setting points at a
 * temporary file, so tests can read back any link the code opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SELVONOR;
using Xunit;

/// <summary>The SELVONOR dialogs and the LS functions that show them.</summary>
public unsafe class DialogTests : IDisposable
{
    /// <summary>
    /// The product ID is unique for each test object, and xUnit makes a new object for each test,
    /// so saved settings cannot carry over from one test to another.
    /// </summary>
    private readonly string m_sProductID = "DlgTest" + Guid.NewGuid().ToString("N");
    private readonly string m_sOpenLog = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
    private readonly TLSOwner* m_pLSOwner;

    public DialogTests()
    {
        // The owner is created before any test body runs, and every dialog in this class is given
        // it.
        m_pLSOwner = Module1.CreateLSOwner(m_sProductID);
        Module1.LSSetSetting(m_pLSOwner, "OpenLog", m_sOpenLog);
    }

    public void Dispose()
    {
        // File.Delete does not throw when no link was ever opened and the log file does not exist.
        Module1.FreeLSOwner(m_pLSOwner);
        File.Delete(m_sOpenLog);
    }

    private string OpenLog()
    {
        // Returns the empty string when nothing was opened, so Trim and the comparisons still
        // work.
        return File.Exists(m_sOpenLog) ? File.ReadAllText(m_sOpenLog) : "";
    }

    private static T Field<T>(object o, string sName)
    {
        // Looks only at fields the runtime type returns for these flags. An unknown name gives a
        // null FieldInfo and a NullReferenceException here.
        return (T)o.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    private static void Call(object o, string sName)
    {
        // The handler is found by name alone and is invoked with a null sender and EmptyArgs, so
        // it must take (object, EventArgs). An overloaded name makes GetMethod throw.
        o.GetType().GetMethod(sName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
    }

    private static T Open<T>() where T : Form
    {
        // Returns null while the dialog is not yet visible, which is why the steps return false on
        // null and wait for the next tick.
        return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
    }

    /// <summary>Runs show (a modal dialog) while step is called every 30 ms until it returns true; after 10 s every form is closed.</summary>
    private static void Drive(Action show, Func<bool> step)
    {
        // The deadline is taken once, before show starts.
        DateTime tEnd = DateTime.UtcNow.AddSeconds(10);
        bool bDone = false, bBusy = false;
        // A System.Windows.Forms timer ticks on the UI thread, so it keeps firing inside the
        // message loop of the modal dialog that show opens.
        using (Timer tmr = new Timer { Interval = 30 })
        {
            tmr.Tick += (s, e) =>
            {
                // A tick that arrives before the previous handler has returned is dropped, so step
                // never runs twice at once. Once the step has finished, later ticks do nothing.
                if (bBusy || bDone) return;
                bBusy = true;
                if (DateTime.UtcNow > tEnd)
                {
                    bDone = true;
                    // After 10 s every open form is closed so that show returns and the test fails
                    // in its assertions instead of hanging. The ToArray snapshot keeps the loop
                    // off the live collection, which Close changes.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close();
                }
                else
                {
                    bDone = step();
                }
                bBusy = false;
            };
            tmr.Start();
            // Blocks until the dialog closes. The using block disposes the timer only after that.
            show();
        }
    }

    private static void PostKey(Control ctl, char cVirtualKey)
    {
        // A key from the keyboard carries its repeat count (1) in the parameter.
        Module1.PostMessageW((HWND__*)ctl.Handle.ToPointer(), 0x0100, cVirtualKey, 1);
        // Key-down is posted first and then key-up, with the virtual key code as the key
        // parameter.
        Module1.PostMessageW((HWND__*)ctl.Handle.ToPointer(), 0x0101, cVirtualKey, 1);
    }

    /// <summary>Sets a key's state in Mono's keyboard as X reports it (0x80 held, 1 toggled on).</summary>
    private static void SetKeyState(Keys key, byte bState)
    {
        BindingFlags bf = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
        // Reads the static Keyboard object of the X11 backend through reflection. On any other
        // backend GetType returns null and this line throws.
        object pKeyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", bf).GetValue(null);
        ((byte[])pKeyboard.GetType().GetField("key_state_table", bf).GetValue(pKeyboard))[(int)key] = bState;
    }

    [Fact]
    public void PasswordTypedWithTheScramblerComesBackWithoutDecoys()
    {
        // The native buffer and the size passed to the dialog are both 257 bytes.
        sbyte* pPassword = (sbyte*)Module1.LSAlloc(257);
        string sShown = null, sAfterDelete = null;
        using (GUIDlgPassword dlg = new GUIDlgPassword(m_pLSOwner, null, pPassword, 257, true))
        {
            TextBox edt = Field<TextBox>(dlg, "edtPassword");
            int iKey = 0, iTick = 0;
            // Shift is held throughout, so the decoys posted meanwhile carry it too.
            SetKeyState(Keys.ShiftKey, 0x80);
            // The steps run in order across ticks: focus the box, type the seven keys, select
            // everything and press Delete, then read the text and confirm with OK.
            Drive(() => dlg.ShowDialog(), () =>
            {
                if (!edt.Focused)
                {
                    edt.Focus();
                }
                else if (iKey < 7)
                {
                    // A key goes in on every third tick, about 90 ms apart, so each key-down and
                    // key-up pair is handled before the next. iKey reaches 7 after S, E, C, R, E,
                    // T and 7.
                    if (iTick++ % 3 == 0) PostKey(edt, "SECRET7"[iKey++]);
                }
                else if (sShown == null && edt.Text.Length > 7)
                {
                    // Decoys went in among or after the keys typed. Delete over a selection is
                    // no edit the scramble buffer could follow, so it changes nothing.
                    sShown = edt.Text;
                    edt.SelectAll();
                    PostKey(edt, (char)Keys.Delete);
                }
                else if (sShown != null)
                {
                    // This branch runs on the first tick after the Delete was posted.
                    sAfterDelete = edt.Text;
                    Field<Button>(dlg, "btnOk").PerformClick();
                    return true;
                }
                return false;
            });
            // Shift is released again so it does not stay set in the keyboard table for later
            // tests.
            SetKeyState(Keys.ShiftKey, 0);
            Assert.True(dlg.m_bRetVal);
        }
        // More than seven characters shown means decoys were added to the seven typed.
        Assert.True(sShown.Length > 7);
        // The text after the Delete must still begin with everything shown before it, so the
        // Delete removed nothing. More decoys may have been appended.
        Assert.StartsWith(sShown, sAfterDelete);
        // The buffer holds only the typed keys. Because Shift was held, the typed 7 comes back as
        // &.
        Assert.Equal("SECRET&", Module1.LSString(pPassword));
        Module1.LSFree(pPassword);
    }

    [Fact]
    public void PictureKeyGivesTheSameCharactersInEitherNumLockState()
    {
        string sTyped = null;
        using (GUIDlgPassword dlg = new GUIDlgPassword(m_pLSOwner, null, null, 0, false))
        {
            TextBox edt = Field<TextBox>(dlg, "edtPassword");
            Drive(() => dlg.ShowDialog(), () =>
            {
                // Picture key 3 posts NumPad8, NumPad4 and Insert: once with NumLock off, once on.
                SetKeyState(Keys.NumLock, 0);
                // The handler is invoked directly, without a click, in each NumLock state.
                Call(dlg, "imgPass3_Click");
                SetKeyState(Keys.NumLock, 1);
                Call(dlg, "imgPass3_Click");
                SetKeyState(Keys.NumLock, 0);
                sTyped = edt.Text;
                dlg.Close();
                return true;
            });
        }
        // Two clicks give two characters each, 8 and 4, so the result is 8484. Insert adds
        // nothing, and NumLock changes nothing.
        Assert.Equal("8484", sTyped);
    }

    [Fact]
    public void NewPasswordNeedsTwoEqualEntriesAndShowsItsQuality()
    {
        sbyte* pPassword = (sbyte*)Module1.LSAlloc(257);
        using (GUIDlgPasswordChange dlg = new GUIDlgPasswordChange(m_pLSOwner, null, pPassword, 257, false))
        {
            TextBox edt1 = Field<TextBox>(dlg, "edtPassword1"), edt2 = Field<TextBox>(dlg, "edtPassword2");
            ProgressBar pb = Field<ProgressBar>(dlg, "pbQuali");
            Button btnOk = Field<Button>(dlg, "btnOk");
            List<object> seen = new List<object>();
            // Everything happens in one step. Each Text assignment raises the change handlers at
            // once, so the values read right after it already reflect the new text.
            Drive(() => dlg.ShowDialog(), () =>
            {
                seen.Add(btnOk.Enabled);
                edt1.Text = "abc";
                seen.Add(pb.Value);
                edt1.Text = "Abc-12345xyz";
                seen.Add(pb.Value);
                seen.Add(Field<Label>(dlg, "lblQualiProzent").Text);
                edt2.Text = "Abc-12345xy";
                seen.Add(btnOk.Enabled);
                edt2.Text = "Abc-12345xyz";
                seen.Add(btnOk.Enabled);
                btnOk.PerformClick();
                return true;
            });
            // Traced in order: OK starts disabled; "abc" rates 6; "Abc-12345xyz" rates 100 and
            // shows "100 %"; a second entry one character short keeps OK disabled; an equal entry
            // enables it.
            Assert.Equal(new object[] { false, 6, 100, "100 %", false, true }, seen.ToArray());
            Assert.True(dlg.m_bRetVal);
        }
        // After OK, the confirmed password is written into the native buffer.
        Assert.Equal("Abc-12345xyz", Module1.LSString(pPassword));
        Module1.LSFree(pPassword);
    }

    [Theory]
    [InlineData("btnJaAlle", tag_TLSEvent.YesToAll, false)]
    [InlineData("btnAbbruch", tag_TLSEvent.Cancel, true)]
    public void YesNoAllWritesTheAnswerToTheErrorInfo(string sButton, tag_TLSEvent answer, bool bAbort)
    {
        // Both answer targets are native blocks, sized for the struct and for a single bool byte,
        // so the dialog can write them through pointers.
        TLSErrorInf* pLSErrorInf = (TLSErrorInf*)Module1.LSAlloc((uint)sizeof(TLSErrorInf));
        bool* pbAbort = (bool*)Module1.LSAlloc(1);
        sbyte* pText = Module1.LSStrDup("Replace the file?");
        using (GUIYesNoAll dlg = new GUIYesNoAll(m_pLSOwner, pLSErrorInf, pText))
        {
            // The abort pointer is set after construction and before the dialog is shown.
            dlg.m_pbAbort = pbAbort;
            Drive(() => dlg.ShowDialog(), () =>
            {
                Field<Button>(dlg, sButton).PerformClick();
                return true;
            });
        }
        // Traced for both rows: Yes to all writes YesToAll and leaves the abort flag false; Cancel
        // writes Cancel and sets it.
        Assert.Equal((int)answer, pLSErrorInf->iAnswer);
        Assert.Equal(bAbort, *pbAbort);
        Module1.LSFree(pText);
        Module1.LSFree(pbAbort);
        Module1.LSFree(pLSErrorInf);
    }

    [Fact]
    public void MessageBoxReturnsTheButtonPressed()
    {
        sbyte* pText = Module1.LSStrDup("Go on?");
        int iAnswer = 0;
        // The message box opens inside LSMessageBox. The step waits until it is visible, and
        // iAnswer receives the return value once it closes.
        Drive(() => iAnswer = Module1.LSMessageBox(m_pLSOwner, Module1.LS_MB_YESNO, pText, 0, 0), () =>
        {
            GUIErrorMsg dlg = Open<GUIErrorMsg>();
            if (dlg == null) return false;
            // With the clipboard flag set, the close copies the message.
            dlg.m_bClibboardMsg = true;
            Field<Button>(dlg, "btnNein").PerformClick();
            return true;
        });
        // The No button maps to tag_TLSEvent.No as the return value.
        Assert.Equal((int)tag_TLSEvent.No, iAnswer);
        Assert.Equal("Go on?", Clipboard.GetText());
        Module1.LSFree(pText);
    }

    [Fact]
    public void MessageTurnedOffStaysOffAndIsNotShownAgain()
    {
        sbyte* pText = Module1.LSStrDup("The drive was locked.");
        // The same text and the same arguments are passed again in the second call below.
        Drive(() => Module1.LSMessageBox(m_pLSOwner, Module1.LS_MB_OK, pText, 1, 0), () =>
        {
            GUIErrorMsg dlg = Open<GUIErrorMsg>();
            if (dlg == null) return false;
            // Clearing chkbShowNext before closing is the choice under test.
            Field<CheckBox>(dlg, "chkbShowNext").Checked = false;
            Field<Button>(dlg, "btnClose").PerformClick();
            return true;
        });
        // A new start reads the choice from the settings file.
        TLSOwner* pLSOwner = Module1.CreateLSOwner(m_sProductID);
        bool bShown = false;
        int iAnswer = 0;
        // If a box opened, the first tick would set bShown. With none, LSMessageBox returns at
        // once, and the timer is disposed before it ever ticks.
        Drive(() => iAnswer = Module1.LSMessageBox(pLSOwner, Module1.LS_MB_OK, pText, 1, 0), () =>
        {
            bShown = true;
            return true;
        });
        Module1.FreeLSOwner(pLSOwner);
        Assert.False(bShown);
        // The suppressed message still returns LST_OK to its caller.
        Assert.Equal((int)tag_TLSEvent.LST_OK, iAnswer);
        Module1.LSFree(pText);
    }

    [Fact]
    public void ListTakesTheDefaultWhenTheTimeRunsOut()
    {
        // Two entries laid out as an array of tag_TLSSelFil in native memory, each name copied
        // into its 260-character szName buffer.
        tag_TLSSelFil* pLSInList = (tag_TLSSelFil*)Module1.LSAlloc(2u * (uint)sizeof(tag_TLSSelFil));
        Module1.LSCopyText(pLSInList[0].szName, "first", 260);
        Module1.LSCopyText(pLSInList[1].szName, "second", 260);
        sbyte* pDefault = Module1.LSStrDup("second");
        sbyte* pSelected = (sbyte*)Module1.LSAlloc(260);
        using (GUIDlgListview dlg = new GUIDlgListview(m_pLSOwner, null, pLSInList, 2, pDefault, pSelected, 3))
        {
            // The countdown timer is shortened so the run-out happens well before Drive's 10 s
            // deadline.
            Field<Timer>(dlg, "tmrTimeOut").Interval = 60;
            Drive(() => dlg.ShowDialog(), () =>
            {
                // Another entry is chosen but not confirmed.
                Field<ListView>(dlg, "lvInfo").Items[0].Selected = true;
                // The step never returns true, so only the dialog's own timeout can close it.
                return false;
            });
            // The timer label ends at zero, formatted with the TXT_LV_TIMER text.
            Assert.Equal(string.Format(Module1.LSGetText("TXT_LV_TIMER"), 0), Field<Label>(dlg, "lblTimer").Text);
            // A timeout is not a global abort.
            Assert.False(dlg.m_bGlobalAbort);
        }
        // The default entry is written out, not the entry selected without confirmation.
        Assert.Equal("second", Module1.LSString(pSelected));
        Module1.LSFree(pSelected);
        Module1.LSFree(pDefault);
        Module1.LSFree(pLSInList);
    }

    [Fact]
    public void CipherChosenInThePasswordDialogIsKept()
    {
        using (GUIDlgPassword dlg = new GUIDlgPassword(m_pLSOwner, null, null, 0, false))
        {
            // Here show is the click handler itself. It opens the cipher list as a modal dialog,
            // which the step answers.
            Drive(() => Call(dlg, "btnChangeSymmSystem_Click"), () =>
            {
                GUIDlgListview lst = Open<GUIDlgListview>();
                if (lst == null) return false;
                // Single throws unless exactly one entry is labelled TripleDES.
                Field<ListView>(lst, "lvInfo").Items.Cast<ListViewItem>().Single(i => i.Text == "TripleDES").Selected = true;
                Field<Button>(lst, "btnOk").PerformClick();
                return true;
            });
        }
        // The choice lands in the owner's SymmSystem setting. That is the setting
        // SharedDriveEngineTests sets before creating a drive with this cipher.
        Assert.Equal("TripleDES", Module1.LSGetSetting(m_pLSOwner, "SymmSystem", null));
    }

    [Fact]
    public void RegistrationIsRefusedAndTheRegistrationPageOffered()
    {
        bool bRegistered = true;
        // Yes is pressed on the refusal message, which opens the registration link.
        Drive(() => bRegistered = Module1.LSShowRegDialog(m_pLSOwner, null, true), () =>
        {
            GUIErrorMsg dlg = Open<GUIErrorMsg>();
            if (dlg == null) return false;
            Field<Button>(dlg, "btnJa").PerformClick();
            return true;
        });
        Assert.False(bRegistered);
        // A fresh product ID is neither registered nor within a trial.
        Assert.False(Module1.XLS_IsRegOK(m_pLSOwner, null, true));
        Assert.False(Module1.XLS_IsTrialOK(m_pLSOwner, null));
        // The OpenLog setting made in the constructor routes opened links to the temporary file,
        // which must then hold only the registration link.
        Assert.Equal(Module1.LSGetText("LINK_REGISTRATION"), OpenLog().Trim());
    }

    [Fact]
    public void AboutShowsTheRegistrationStateAndMailsTheSupport()
    {
        using (GUIAboutZenritor dlg = new GUIAboutZenritor(m_pLSOwner, null))
        {
            // The form is built but never shown. Its label already shows the unregistered text for
            // a fresh product.
            Assert.Equal(Module1.LSGetText("TXT_ABOUT_UNREG"), Field<Label>(dlg, "lblRegUser").Text);
            // The e-mail handler is invoked directly, and the opened link is read from the log
            // below.
            Call(dlg, "pictureBoxEMail_Click");
        }
        Assert.Equal(Module1.LSGetText("LINK_SUPPORTMAIL"), OpenLog().Trim());
    }

    [Fact]
    public void SettingsAreSavedOnOk()
    {
        bool bSaved = false;
        Drive(() => bSaved = Module1.LSShowSettings(m_pLSOwner, 0, 3016, 8, 0, true, true), () =>
        {
            // The settings form is found by its Name, not by a type.
            Form frm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "frmSettings");
            if (frm == null) return false;
            ((CheckBox)frm.Controls.Find("chkOnTop", true)[0]).Checked = true;
            ((NumericUpDown)frm.Controls.Find("nudWipePasses", true)[0]).Value = 3;
            ((Button)frm.Controls.Find("btnOk", true)[0]).PerformClick();
            return true;
        });
        Assert.True(bSaved);
        // Both saved values are read back as integers through the same owner.
        Assert.Equal(1, Module1.LSGetSettingInt(m_pLSOwner, "OnTop", 0));
        Assert.Equal(3, Module1.LSGetSettingInt(m_pLSOwner, "WipePasses", 0));
    }

    [Fact]
    public void TemplateCarriesTheShownSettingsOnly()
    {
        TGUIProp* pGUIProp = (TGUIProp*)Module1.LSAlloc((uint)sizeof(TGUIProp));
        // Only hSettings is set, pointing the export and import at this owner's settings. The rest
        // of the native block is left as allocated.
        pGUIProp->hSettings = m_pLSOwner->hData;
        string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        sbyte* pFile = Module1.LSStrDup(sFile);
        Module1.LSSetSetting(m_pLSOwner, "OnTop", "1");
        Module1.LSSetSetting(m_pLSOwner, "LogonJob", "job.cmd");
        Module1.LSSetSetting(m_pLSOwner, "OpenCommand", "mine");
        // Exported while OnTop is 1, LogonJob is job.cmd and OpenCommand is mine.
        Assert.True(Module1.DoExportSettingsXMLInt(pFile, null, false, false, pGUIProp));

        // All three values are changed after the export, so the import has to restore them.
        Module1.LSSetSetting(m_pLSOwner, "OnTop", "0");
        Module1.LSSetSetting(m_pLSOwner, "LogonJob", null);
        Module1.LSSetSetting(m_pLSOwner, "OpenCommand", "other");
        // A template edited by hand cannot set the command the opener runs either.
        File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("</Settings>", "<Setting key=\"OpenCommand\" value=\"evil\" /></Settings>"));
        Assert.True(Module1.DoImportSettingsXMLInt(pFile, pGUIProp));
        // OnTop and LogonJob come back from the template.
        Assert.Equal(1, Module1.LSGetSettingInt(m_pLSOwner, "OnTop", 0));
        Assert.Equal("job.cmd", Module1.LSGetSetting(m_pLSOwner, "LogonJob", null));
        // OpenCommand keeps its current value. Neither the exported value nor the entry added by
        // hand is taken.
        Assert.Equal("other", Module1.LSGetSetting(m_pLSOwner, "OpenCommand", null));
        // Cleared before the owner is freed in Dispose.
        Module1.LSSetSetting(m_pLSOwner, "OpenCommand", null);
        File.Delete(sFile);
        Module1.LSFree(pFile);
        Module1.LSFree(pGUIProp);
    }
}
