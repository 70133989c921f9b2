/*
 * Tests the jobs of the SharedDrive window on a shown form, through its private handlers and its
 * Do methods. Handlers are invoked by reflection, and the private Field helper walks base types so
 * it also reaches controls of file dialogs. WithDialogs runs a job while a timer answers each
 * modal dialog it opens, recording the dialogs' type names. Most tests first add and open a drive
 * in a temporary folder, and then check the list view, the tree and the working files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SELVONOR;
using SharedDrive;
using Xunit;

/// <summary>The jobs of the SharedDrive window, each through the form's own handlers and methods.</summary>
public unsafe class SharedDriveWindowJobsTests : IDisposable
{
    private readonly TfrmSharedDrive m_Form;
    private readonly TSharedDrive* m_pSD;
    private readonly string m_Dir;

    public SharedDriveWindowJobsTests()
    {
        m_Dir = Path.Combine(Path.GetTempPath(), "sdw" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_Dir);
        m_Form = new TfrmSharedDrive();
        m_pSD = m_Form.m_pSharedDrive;
        Module1.LSSetSetting(m_Form.m_pLSOwner, "SharedDrives", null);
        m_Form.Show();
        // The handler named OnStartUpTimer is run directly, so the form has done its start-up work
        // before any test step.
        Call("OnStartUpTimer");
    }

    public void Dispose()
    {
        // A test that closes the window leaves it disposed, and closing the window has already
        // locked its drives.
        if (!m_Form.IsDisposed)
        {
            Module1.SDCloseVolume(m_pSD);
        }
        m_Form.Dispose();
        Directory.Delete(m_Dir, true);
    }

    private static sbyte* S(string s) { return Module1.LSStrDup(s); }

    private object Call(string name, params object[] args)
    {
        // The overload is chosen from the runtime types of the arguments. A null argument would
        // make a.GetType() throw, and the default binder lets a TfrmSharedDrive sender match an
        // object parameter.
        return typeof(TfrmSharedDrive).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null,
            args.Select(a => a.GetType()).ToArray(), null).Invoke(m_Form, args);
    }

    private void Click(string handler) { Call(handler, m_Form, EventArgs.Empty); }

    private static T Field<T>(object o, string name)
    {
        Type t = o.GetType();
        // GetField does not return private fields declared on base classes, so the search climbs
        // BaseType. A name found nowhere ends in a NullReferenceException once t becomes null.
        while (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null)
        {
            t = t.BaseType;
        }
        return (T)t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    private ListView List { get { return Field<ListView>(m_Form, "lvSharedDrive"); } }

    private TreeNode Selected { get { return m_Form.m_tvSharedDrive.SelectedNode; } }

    /// <summary>
    /// Sorted so the assertions do not depend on the list view's current order.
    /// </summary>
    private string[] Names { get { return List.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s).ToArray(); } }

    private string Container(string name) { return Path.Combine(m_Dir, name + ".sdc"); }

    /// <summary>
    /// The path is taken from the folder of the tree node that is selected at the time of the call.
    /// </summary>
    private string Work(string file) { return Path.Combine(Module1.SDGetNodePath(m_pSD, Selected), file); }

    private void Select(string name)
    {
        List.SelectedItems.Clear();
        // Selection is cleared first, so exactly one item is selected. First throws if the name is
        // not listed.
        List.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
    }

    private string Outside(string name, string text)
    {
        string file = Path.Combine(m_Dir, name);
        File.WriteAllText(file, text);
        return file;
    }

    /// <summary>A new drive, opened with its password and selected.</summary>
    private void OpenDrive(string name)
    {
        Assert.True(m_Form.DoAddSharedDrive(Container(name), S("pw")));
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
    }

    /// <summary>Runs action while a timer hands every dialog that opens to answer; returns the dialogs' types.</summary>
    private List<string> WithDialogs(Action action, Action<Form> answer)
    {
        List<string> seen = new List<string>();
        List<Form> done = new List<Form>();
        // Ticks on the UI thread, including inside the modal loops that the action opens.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Each dialog is handed to answer once, through the done list. The main window and
            // hidden forms are skipped, and dialogs that open from an answer are caught on a later
            // tick.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != m_Form && f.Visible && !done.Contains(f)).ToArray())
            {
                done.Add(f);
                seen.Add(f.GetType().Name);
                answer(f);
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            // The timer is disposed even when the action throws, so it cannot answer dialogs of
            // later tests.
            timer.Dispose();
        }
        return seen;
    }

    [Fact]
    public void AddCreatesALockedDriveAndSelectsIt()
    {
        int n = 0;
        List<string> seen = WithDialogs(() => Click("toolStripButtonAddTV_Click"), f =>
        {
            if (!(f is GUIDlgPasswordChange))
            {
                // The file chooser: the container's path is typed in as its name.
                CommonDialog chooser = Field<CommonDialog>(f, "owner");
                Field<ComboBox>(chooser, "fileNameComboBox").Text = Container("a");
                Field<Button>(chooser, "openSaveButton").PerformClick();
                return;
            }
            TextBox edt2 = Field<TextBox>(f, "edtPassword2");
            Field<TextBox>(f, "edtPassword1").Text = "pw";
            // The first password dialog gets entries that differ, and the second gets equal ones.
            edt2.Text = n++ == 0 ? "pw-typo" : "pw";
            // Enter in the second field confirms, also with entries that differ (asked again).
            KeyEventArgs enter = new KeyEventArgs(Keys.Return);
            f.GetType().GetMethod("edtPassword2_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { edt2, enter });
            f.GetType().GetMethod("edtPassword2_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { edt2, enter });
        });
        // The first dialog seen is the file chooser and is skipped. The mismatch brings the
        // password dialog up a second time.
        Assert.Equal(new[] { "GUIDlgPasswordChange", "GUIDlgPasswordChange" }, seen.Skip(1));
        Assert.True(File.Exists(Container("a")));
        Assert.Equal("a", Selected.Text);
        // The new drive is selected but not opened, so the list is empty.
        Assert.False(Module1.SDIsNodeOpen(m_pSD, Selected));
        Assert.Empty(List.Items);
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
    }

    [Fact]
    public void RemovedDriveLeavesItsContainerAndCanBeImportedAgain()
    {
        OpenDrive("r");
        File.WriteAllText(Work("kept.txt"), "k");
        // Removing drops the drive from the tree and releases its lock, but the container file
        // stays.
        Assert.True(m_Form.DoRemoveSharedDrive(false));
        Assert.Empty(m_Form.m_tvSharedDrive.Nodes);
        Assert.False(File.Exists(Container("r") + ".lock"));

        Assert.True(m_Form.DoImportSharedDrive(Container("r")));
        Assert.Equal("r", Selected.Text);
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
        // The file written before the removal comes back, so removing the open drive put its
        // working files into the container.
        Assert.Equal(new[] { "kept.txt" }, Names);
    }

    [Fact]
    public void UnlockShowsTheDrivesFolder()
    {
        OpenDrive("u");
        Assert.True(Module1.SDIsNodeOpen(m_pSD, Selected));
        Assert.Equal("u", Selected.Text);
        // At the drive's root the path label shows just the drive name.
        Assert.Equal("u", Field<Label>(m_Form, "lblCurPath").Text);
        Assert.True(Directory.Exists(Module1.SDGetNodePath(m_pSD, Selected)));
    }

    [Fact]
    public void WrongPasswordIsRefusedWithAMessage()
    {
        Assert.True(m_Form.DoAddSharedDrive(Container("w"), S("right")));
        string header = null;
        List<string> seen = WithDialogs(() => Click("toolStripButtonUnLock_Click"), f =>
        {
            if (f is GUIDlgPassword)
            {
                Field<TextBox>(f, "edtPassword").Text = "wrong";
                Field<Button>(f, "btnOk").PerformClick();
            }
            else
            {
                header = Field<Label>(f, "lblHeader").Text;
                f.Close();
            }
        });
        // The password dialog is followed by exactly one error message.
        Assert.Equal(new[] { "GUIDlgPassword", "GUIErrorMsg" }, seen);
        Assert.Equal(Module1.LSGetText("TXT_MB_ERROR"), header);
        Assert.False(Module1.SDIsNodeOpen(m_pSD, Selected));
        // The refused drive stays closed and leaves no lock file.
        Assert.False(File.Exists(Container("w") + ".lock"));
    }

    [Fact]
    public void AddedFilesAndFoldersAreCopiedIntoTheOpenFolder()
    {
        OpenDrive("f");
        string folder = Path.Combine(m_Dir, "pics");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "p.txt"), "p");

        // Cancel, clicked while the window waits on the copy, stops it before the next file.
        m_Form.BeginInvoke(new Action(() => Click("btnCancelProgress_Click")));
        // The cancelled add returns false. gone.txt is not among the names asserted below.
        Assert.False(m_Form.DoAddFile(List, new[] { Outside("gone.txt", "g") }));
        Assert.True(m_Form.DoAddFile(List, new[] { Outside("note.txt", "hello") }));
        // A folder is copied in with its content and also appears as a subnode of the drive.
        Assert.True(m_Form.DoAddFolder(List, folder));
        Assert.Equal(new[] { "note.txt", "pics" }, Names);
        Assert.Equal("hello", File.ReadAllText(Work("note.txt")));
        Assert.Equal("pics", Selected.Nodes[0].Text);
        Assert.True(File.Exists(Outside("note.txt", "hello")));

        // A folder made since shows when the drive's node is expanded again.
        Directory.CreateDirectory(Work("later"));
        Selected.Collapse();
        Selected.Expand();
        // Expanding again reloads the subfolders from disk: later first, then pics.
        Assert.Equal(new[] { "later", "pics" }, Selected.Nodes.Cast<TreeNode>().Select(n => n.Text));

        // A close while the window copies stops the copy as Cancel does, then closes the window,
        // which locks the drive (its working files are gone).
        string work = Work("note.txt");
        m_Form.BeginInvoke(new Action(() => Click("btnClose_Click")));
        // The close queued with BeginInvoke stops this add, which returns false.
        Assert.False(m_Form.DoAddFile(List, new[] { Outside("late.txt", "l") }));
        SharedDriveWindowTests.WaitClosed(m_Form);
        // The working file is gone once the window has closed.
        Assert.False(File.Exists(work));
    }

    [Fact]
    public void RenameTakesTheEditedLabel()
    {
        OpenDrive("n");
        string name = m_Form.DoCreateFile();
        // The watcher's report waits while the new name is edited; a reload would end the edit.
        m_pSD->bChangeEvent = 1;
        // The update tick is run by hand with the change flag set. The flag still being 1
        // afterwards shows the report was held back.
        Click("tmrUpdate_Tick");
        Assert.Equal(1, m_pSD->bChangeEvent);
        File.WriteAllText(Work(name), "x");
        // The new file is listed under its first name until the edit ends.
        Assert.Equal(new[] { name }, Names);

        // Ending the label edit of item 0 renames the file on disk, and its content stays.
        Call("lvSharedDrive_AfterLabelEdit", List, new LabelEditEventArgs(0, "plan.txt"));
        Assert.Equal(new[] { "plan.txt" }, Names);
        Assert.Equal("x", File.ReadAllText(Work("plan.txt")));

        m_Form.DoCreateFolder();
        // The folder is the one item not named plan.txt. Its new name also shows in the tree.
        Call("lvSharedDrive_AfterLabelEdit", List, new LabelEditEventArgs(List.Items.Cast<ListViewItem>().First(i => i.Text != "plan.txt").Index, "docs"));
        Assert.Equal("docs", Selected.Nodes[0].Text);
    }

    [Fact]
    public void CopyAndCutPasteIntoASubfolder()
    {
        OpenDrive("c");
        string folder = m_Form.DoCreateFolder();
        m_Form.DoAddFile(List, new[] { Outside("a.txt", "a"), Outside("b.txt", "b") });

        Select("a.txt");
        Click("toolStripButtonCopy_Click");
        // Selecting the subfolder in the tree makes it the paste target. The list then shows the
        // subfolder, so Names and Work refer to it.
        m_Form.m_tvSharedDrive.SelectedNode = Selected.Nodes[0];
        Click("toolStripButtonPaste_Click");
        Assert.Equal(new[] { "a.txt" }, Names);
        Assert.Equal("a", File.ReadAllText(Work("a.txt")));

        // Returns the list to the drive's root before b.txt is selected.
        Click("pictureBoxCurFolder_Click");
        Select("b.txt");
        Click("toolStripButtonCut_Click");
        m_Form.m_tvSharedDrive.SelectedNode = Selected.Nodes[0];
        Click("toolStripButtonPaste_Click");
        Assert.Equal(new[] { "a.txt", "b.txt" }, Names);
        Click("pictureBoxCurFolder_Click");
        // Traced: the copy left a.txt at the root, while the cut moved b.txt away, so the root
        // holds a.txt and the folder.
        Assert.Equal(new[] { "a.txt", folder }, Names);
    }

    [Fact]
    public void PasteAsksAtEachNameClashAndKeepsWhatWasRefused()
    {
        OpenDrive("k");
        string folder = m_Form.DoCreateFolder();
        File.WriteAllText(Work(Path.Combine(folder, "a.txt")), "old");
        File.WriteAllText(Work(Path.Combine(folder, "b.txt")), "old");
        m_Form.DoAddFile(List, new[] { Outside("a.txt", "new"), Outside("b.txt", "new") });
        Select("a.txt");
        List.Items.Cast<ListViewItem>().First(i => i.Text == "b.txt").Selected = true;
        Click("toolStripButtonCopy_Click");
        m_Form.m_tvSharedDrive.SelectedNode = Selected.Nodes[0];

        // The first name clash is answered No and the second Yes.
        string[] answers = { "btnNein", "btnJa" };
        int n = 0;
        List<string> seen = WithDialogs(() => Click("toolStripButtonPaste_Click"), f => Field<Button>(f, answers[n++]).PerformClick());
        Assert.Equal(new[] { "GUIYesNoAll", "GUIYesNoAll" }, seen);
        // Traced: a.txt was refused and keeps old, while b.txt was accepted and now holds new.
        Assert.Equal("old", File.ReadAllText(Work("a.txt")));
        Assert.Equal("new", File.ReadAllText(Work("b.txt")));
    }

    [Fact]
    public void RemoveDeletesTheSelectedItems()
    {
        OpenDrive("d");
        m_Form.DoCreateFolder();
        m_Form.DoAddFile(List, new[] { Outside("gone.txt", "g"), Outside("stays.txt", "s") });
        List.SelectedItems.Clear();
        foreach (ListViewItem item in List.Items)
        {
            item.Selected = true;
        }
        // The list buttons follow what stays selected when one item of a selection is left.
        List.Items.Cast<ListViewItem>().First(i => i.Text == "stays.txt").Selected = false;
        // The list buttons follow the remaining selection: with the folder and gone.txt still
        // selected, Remove stays enabled.
        Assert.True(Field<ToolStripItem>(m_Form, "toolStripButtonRemoveLV").Enabled);

        Assert.True(m_Form.DoRemoveFile(List, false));
        Assert.Equal(new[] { "stays.txt" }, Names);
        // The removed folder also leaves the tree.
        Assert.Empty(Selected.Nodes);
        Assert.False(File.Exists(Work("gone.txt")));
    }

    [Fact]
    public void ColumnClickSortsBySizeDateOrNameAndEachClickReverses()
    {
        OpenDrive("o");
        // Sizes 2048, 900 and 4096 bytes.
        m_Form.DoAddFile(List, new[] { Outside("beta.txt", new string('b', 2048)), Outside("Alpha.txt", new string('a', 900)), Outside("gamma.doc", new string('g', 4096)) });
        File.SetLastWriteTime(Work("beta.txt"), new DateTime(2021, 5, 1));
        File.SetLastWriteTime(Work("Alpha.txt"), new DateTime(2023, 1, 2));
        File.SetLastWriteTime(Work("gamma.doc"), new DateTime(2019, 3, 4));
        // The list is reloaded so it shows the dates just set: beta 2021, Alpha 2023, gamma 2019.
        Call("DoLSUpdate");
        Assert.Equal(4, List.Columns.Count);
        Func<int, string[]> sort = iColumn =>
        {
            Call("lvSharedDrive_ColumnClick", List, new ColumnClickEventArgs(iColumn));
            return List.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        };

        // The first click on size gives the largest first (4096, 2048, 900), and the second
        // reverses it.
        Assert.Equal(new[] { "gamma.doc", "beta.txt", "Alpha.txt" }, sort(1));
        Assert.Equal(new[] { "Alpha.txt", "beta.txt", "gamma.doc" }, sort(1));
        // The first click on date gives the newest first (2023, 2021, 2019), and the second
        // reverses it.
        Assert.Equal(new[] { "Alpha.txt", "beta.txt", "gamma.doc" }, sort(3));
        Assert.Equal(new[] { "gamma.doc", "beta.txt", "Alpha.txt" }, sort(3));
        // The first click on name gives Z to A, and the second A to Z.
        Assert.Equal(new[] { "gamma.doc", "beta.txt", "Alpha.txt" }, sort(0));
        Assert.Equal(new[] { "Alpha.txt", "beta.txt", "gamma.doc" }, sort(0));
    }

    [Fact]
    public void LockedDriveReopensWithItsFiles()
    {
        OpenDrive("l");
        m_Form.DoAddFile(List, new[] { Outside("keep.txt", "kept") });

        Click("toolStripButtonLock_Click");
        // Locking leaves no tree selection and an empty list.
        Assert.Null(Selected);
        Assert.Empty(List.Items);
        // The buttons for the selected drive are disabled with no selection.
        Assert.False(Field<ToolStripItem>(m_Form, "toolStripButtonChgPass").Enabled);
        Assert.False(Field<ToolStripItem>(m_Form, "toolStripButtonRmvTV").Enabled);
        // The node is found again by container path, since nothing is selected.
        TreeNode node = Module1.SDFindDriveNode(m_Form, S(Container("l")));
        Assert.False(Module1.SDIsNodeOpen(m_pSD, node));

        Assert.True(m_Form.DoUnLockSharedDrive(node, S("pw")));
        // Reopening brings back the file added before the lock.
        Assert.Equal(new[] { "keep.txt" }, Names);
        Assert.Equal("kept", File.ReadAllText(Work("keep.txt")));
    }

    [Fact]
    public void RestorePutsBackTheChosenBackup()
    {
        OpenDrive("b");
        m_Form.DoAddFile(List, new[] { Outside("v.txt", "v1") });
        foreach (string v in new[] { "v2", "v3" })
        {
            // Each lock and reopen makes one more backup before the next version is written.
            Assert.True(Module1.SDLockNode(m_pSD, Selected));
            Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
            File.WriteAllText(Work("v.txt"), v);
        }
        Assert.True(Module1.SDLockNode(m_pSD, Selected));

        // Newest first: v2, v1, the empty drive; the second one is chosen.
        List<string> seen = WithDialogs(() => Click("tbSharedDriveRestore_Click"), f =>
        {
            ListView lvInfo = Field<ListView>(f, "lvInfo");
            // The first entry is selected in advance and is cleared, so only the second one is
            // confirmed.
            lvInfo.Items[0].Selected = false;
            lvInfo.Items[1].Selected = true;
            Field<Button>(f, "btnOk").PerformClick();
        });
        Assert.Equal(new[] { "GUIDlgListview" }, seen);
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
        // The chosen backup puts back v1.
        Assert.Equal("v1", File.ReadAllText(Work("v.txt")));
    }

    [Fact]
    public void ResetFreesAClosedDriveLeftLockedByAnotherUser()
    {
        Assert.True(m_Form.DoAddSharedDrive(Container("s"), S("pw")));
        ToolStripItem reset = Field<ToolStripItem>(m_Form, "tbSharedDriveReset");
        // Reset is disabled while no foreign lock exists.
        Assert.False(reset.Enabled);
        File.WriteAllText(Container("s") + ".lock", "someone-else\n");
        // The tree is updated so the window sees the foreign lock file and enables Reset.
        m_Form.DoUpdateTree(Selected);
        Assert.True(reset.Enabled);

        Click("tbSharedDriveReset_Click");
        Assert.False(File.Exists(Container("s") + ".lock"));
        Assert.False(reset.Enabled);
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
        // After the reset, the drive opens writable.
        Assert.False(Module1.SDIsNodeReadOnly(m_pSD, Selected));
    }

    [Fact]
    public void SettingsSavedInTheDialogAreNotUndoneByTheWindow()
    {
        Module1.LSSetSetting(m_Form.m_pLSOwner, "OnTop", "0");
        WithDialogs(() => Click("toolStripButtonSettings_Click"), f =>
        {
            ((CheckBox)f.Controls.Find("chkOnTop", true)[0]).Checked = true;
            ((CheckBox)f.Controls.Find("chkAutostart", true)[0]).Checked = true;
            ((Button)f.Controls.Find("btnOk", true)[0]).PerformClick();
        });
        ToolStripMenuItem autostart = Field<ToolStripMenuItem>(m_Form, "toolStripMenuItemAutostart");
        // The menu item follows the autostart choice saved in the dialog.
        Assert.True(autostart.Checked);
        Assert.Equal(1, Module1.LSGetSettingInt(m_Form.m_pLSOwner, "HostAutostart", 0));

        // Unchecking autostart from the menu clears HostAutostart and Autostart but leaves OnTop
        // as the dialog saved it.
        autostart.PerformClick();
        Assert.Equal(1, Module1.LSGetSettingInt(m_Form.m_pLSOwner, "OnTop", 0));
        Assert.Equal(0, Module1.LSGetSettingInt(m_Form.m_pLSOwner, "HostAutostart", 1));
        Assert.Equal(0, Module1.LSGetSettingInt(m_Form.m_pLSOwner, "Autostart", 1));
    }

    [Fact]
    public void UpdateCheckTellsWhetherTheFeedHasANewerVersion()
    {
        // The feed is a local file holding a version number, and the UpdateFeed setting points at
        // it.
        string feed = Outside("feed.txt", "99.0");
        Module1.LSSetSetting(m_Form.m_pLSOwner, "UpdateFeed", feed);
        List<string> texts = new List<string>();
        Action<Form> read = f => { texts.Add(Field<RichTextBox>(f, "redtMsg").Text); f.Close(); };
        WithDialogs(() => Click("btnChkUpdate_Click"), read);
        File.WriteAllText(feed, "0.1");
        WithDialogs(() => Click("btnChkUpdate_Click"), read);
        Module1.LSSetSetting(m_Form.m_pLSOwner, "UpdateFeed", null);
        // Traced: 99.0 gives the new-version text formatted with that number, while 0.1 gives the
        // no-update text.
        Assert.Equal(new[] { string.Format(Module1.LSGetText("TXT_SD_UPDATE_NEW"), "99.0"), Module1.LSGetText("TXT_SD_UPDATE_NONE") }, texts);
    }

    [Fact]
    public void ChangePasswordIsRefusedBehindTheTrialCheck()
    {
        OpenDrive("p");
        List<string> seen = WithDialogs(() => Click("toolStripButtonChgPass_Click"), f => f.Close());
        Assert.DoesNotContain("GUIDlgPassword", seen);
        Assert.DoesNotContain("GUIDlgPasswordChange", seen);
        // Only an error message opens; neither password dialog is shown.
        Assert.Contains("GUIErrorMsg", seen);
        Assert.True(Module1.SDLockNode(m_pSD, Selected));
        // The old password still opens the drive after locking, so the password is unchanged.
        Assert.True(m_Form.DoUnLockSharedDrive(Selected, S("pw")));
    }
}
