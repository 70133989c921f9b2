/*
 * Tests the SharedDrive engine functions directly against encrypted drive containers in a
 * temporary folder for each test. An unshown TfrmSharedDrive is built only to supply the engine
 * state, the LS owner and the clipboard tools. Tree nodes are fetched again after each
 * SDUpdateTree, because the update drops older nodes. Dispose closes the volume before deleting
 * the folder.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SharedDrive;
using Xunit;

public unsafe class SharedDriveEngineTests : IDisposable
{
    private readonly TfrmSharedDrive m_Form;
    private readonly TSharedDrive* m_pSD;
    private readonly string m_Dir;

    public SharedDriveEngineTests()
    {
        // Each test gets its own folder, so containers and their .lock files never clash between
        // tests.
        m_Dir = Path.Combine(Path.GetTempPath(), "sd" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_Dir);
        m_Form = new TfrmSharedDrive();
        m_pSD = m_Form.m_pSharedDrive;
        // The list of known drives is cleared, so the tree holds only drives that this test
        // creates.
        Module1.LSSetSetting(m_Form.m_pLSOwner, "SharedDrives", null);
        Module1.SDUpdateTree(m_pSD, m_Form, true);
    }

    public void Dispose()
    {
        // Closing the volume locks every open drive, as the last test shows. Their working files
        // are then gone before the folder is deleted.
        Module1.SDCloseVolume(m_pSD);
        m_Form.Dispose();
        Directory.Delete(m_Dir, true);
    }

    private static sbyte* S(string s) { return Module1.LSStrDup(s); }

    private string Container(string name) { return Path.Combine(m_Dir, name + ".sdc"); }

    /// <summary>The drive's root node after a fresh SDUpdateTree (older nodes are dropped by it).</summary>
    private TreeNode Node(string name)
    {
        Module1.SDUpdateTree(m_pSD, m_Form, true);
        // Drives are looked up by container path. A path that was never added gives null.
        return Module1.SDFindDriveNode(m_Form, S(Container(name)));
    }

    private TreeNode NewDrive(string name, string password)
    {
        Assert.True(Module1.SDCreateDrive(m_pSD, S(Container(name)), S(password)));
        return Node(name);
    }

    private string Work(TreeNode node, string file) { return Path.Combine(Module1.SDGetNodePath(m_pSD, node), file); }

    [Fact]
    public void LockEncryptsTheDriveAndRemovesItsWorkingFiles()
    {
        TreeNode node = NewDrive("a", "pw1");
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw1")));
        // While a drive is open, a .lock file beside the container holds the owner's user name.
        Assert.Equal(Module1.GetOwnerData(m_Form.m_pLSOwner).UserName, File.ReadAllText(Container("a") + ".lock").Trim());
        string work = Module1.SDGetNodePath(m_pSD, node);
        File.WriteAllText(Path.Combine(work, "note.txt"), "secret text");

        Assert.True(Module1.SDLockNode(m_pSD, node));
        Assert.False(Directory.Exists(work));
        Assert.False(File.Exists(Container("a") + ".lock"));
        // The text written while the drive was open must not appear as plain ASCII in the locked
        // container.
        Assert.DoesNotContain("secret text", Encoding.ASCII.GetString(File.ReadAllBytes(Container("a"))));
    }

    [Fact]
    public void NewDriveUsesTheChosenCipher()
    {
        Module1.LSSetSetting(m_Form.m_pLSOwner, "SymmSystem", "TripleDES");
        TreeNode node = NewDrive("c", "pw");
        Module1.LSSetSetting(m_Form.m_pLSOwner, "SymmSystem", null);
        // With TripleDES chosen, the container's eighth byte is the character 3. The setting is
        // cleared before the check, so the choice is fixed when the drive is created.
        Assert.Equal((byte)'3', File.ReadAllBytes(Container("c"))[7]);
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        // A lock and unlock round trip must return the file through the chosen cipher.
        File.WriteAllText(Work(node, "x.txt"), "des");
        Assert.True(Module1.SDLockNode(m_pSD, node));
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        Assert.Equal("des", File.ReadAllText(Work(node, "x.txt")));
    }

    [Fact]
    public void FilesOfACrashedSessionAreWrittenBackAtTheNextOpen()
    {
        TreeNode node = NewDrive("k", "pw");
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        string work = Module1.SDGetNodePath(m_pSD, node);
        File.WriteAllText(Path.Combine(work, "unsaved.txt"), "u");

        // The program ended without locking; the next start opens the drive again.
        using (TfrmSharedDrive next = new TfrmSharedDrive())
        {
            TSharedDrive* pNext = next.m_pSharedDrive;
            Module1.SDUpdateTree(pNext, next, true);
            TreeNode again = Module1.SDFindDriveNode(next, S(Container("k")));
            // A wrong password is refused and leaves the leftover working file where it is.
            Assert.False(Module1.SDUnlockNode(pNext, again, S("wrong")));
            Assert.True(File.Exists(Path.Combine(work, "unsaved.txt")));
            Assert.True(Module1.SDUnlockNode(pNext, again, S("pw")));
            // The right password reopens the drive with the file written before the first form
            // ended without locking.
            Assert.Equal("u", File.ReadAllText(Path.Combine(Module1.SDGetNodePath(pNext, again), "unsaved.txt")));
            Assert.True(Module1.SDLockNode(pNext, again));
        }
    }

    [Fact]
    public void DriveHeldByAnotherUserOpensReadOnly()
    {
        NewDrive("c", "pw");
        // Another user's name is put in the lock file, and the node is fetched again so the engine
        // sees it.
        File.WriteAllText(Container("c") + ".lock", "someone-else\n");
        TreeNode node = Node("c");
        Assert.True(Module1.SDIsNodeReadOnly(m_pSD, node));
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        // Unlocking still succeeds, but the drive stays read-only.
        Assert.True(Module1.SDIsNodeReadOnly(m_pSD, node));
        // The foreign lock is left untouched. Trim drops the newline.
        Assert.Equal("someone-else", File.ReadAllText(Container("c") + ".lock").Trim());
    }

    [Fact]
    public void RestoreIsRefusedWhileTheDriveIsOpen()
    {
        TreeNode node = NewDrive("d", "pw");
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        File.WriteAllText(Work(node, "v.txt"), "v1");
        Assert.True(Module1.SDLockNode(m_pSD, node));
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));

        uint dwCount;
        // One lock after the file was written leaves one backup.
        tag_TLSSelFil* pBackups = Module1.SDListBackups(m_pSD, node, &dwCount);
        Assert.Equal(1u, dwCount);
        // Restore is refused while the drive is open, and the working file keeps v1.
        Assert.False(Module1.SDRestoreNode(m_pSD, node, pBackups[0].szName));
        Assert.Equal("v1", File.ReadAllText(Work(node, "v.txt")));
    }

    [Fact]
    public void PasteIsOfferedOnlyAfterCopyOrCut()
    {
        TreeNode node = NewDrive("e", "pw");
        Assert.True(Module1.SDUnlockNode(m_pSD, node, S("pw")));
        Directory.CreateDirectory(Work(node, "sub"));
        File.WriteAllText(Work(node, "f.txt"), "f");
        // Fetched again so the new folder sub shows as Nodes[0].
        node = Node("e");
        TZenritorTools* pTools = m_Form.m_pZenritorTools;
        TLSStringList* pFiles = Module1.CreateLSStringList();
        Module1.LSStringListAdd(pFiles, Work(node, "f.txt"));
        // Nothing has been copied yet, so paste is not offered.
        Assert.False(Module1.ToolsCanPaste(pTools));

        Assert.True(Module1.SDToolsCopy(pTools, pFiles, false));
        Assert.True(Module1.ToolsCanPaste(pTools));
        Assert.True(Module1.SDToolsPaste(m_pSD, pTools, node.Nodes[0], null));
        // After a copy the clipboard stays usable, so paste is still offered.
        Assert.True(Module1.ToolsCanPaste(pTools));

        Assert.True(Module1.SDToolsCopy(pTools, pFiles, true));
        Assert.True(Module1.SDToolsPaste(m_pSD, pTools, node.Nodes[0], null));
        // With true as the last argument, a single paste uses up the clipboard.
        Assert.False(Module1.ToolsCanPaste(pTools));
    }

    [Fact]
    public void ImportRefusesOtherFiles()
    {
        File.WriteAllText(Container("junk"), "no container");
        Assert.False(Module1.SDImportDrive(m_pSD, S(Container("junk"))));
        // The refused file is not added to the tree.
        Assert.Null(Node("junk"));
    }

    [Fact]
    public void ClosingTheVolumeLocksEveryOpenDrive()
    {
        Assert.True(Module1.SDUnlockNode(m_pSD, NewDrive("h", "pw"), S("pw")));
        Assert.True(Module1.SDUnlockNode(m_pSD, NewDrive("i", "pw"), S("pw")));
        Assert.True(Module1.SDCloseVolume(m_pSD));
        // Neither drive is open after closing, and the second one's lock file is gone.
        Assert.False(Module1.SDIsNodeOpen(m_pSD, Node("h")));
        Assert.False(File.Exists(Container("i") + ".lock"));
    }
}
