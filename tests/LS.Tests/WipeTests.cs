/*
 * Tests the ObsaVex wipe in two ways: direct calls to Module1.DoWipe on temp files, and the wipe
 * window driven through reflection or a full message loop. Each test gets its own temp directory,
 * and ResetFlags clears the static Module1 flags before and after each test, because the tests
 * share them. A watchdog thread and a guard timer release a run held on a pause by setting the
 * close flag, so a hang becomes a failed assert. The poll timer treats "worker thread running and
 * g_dwStatus equal to uint.MaxValue" as the held state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObsaVex;
using Xunit;

/// <summary>The ObsaVex wipe: the run of Module1.DoWipe and the wipe window.</summary>
public unsafe class WipeTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so each test instance writes to its own
    /// folder, which Dispose deletes recursively.
    /// </summary>
    private readonly string m_cDir = Path.Combine(Path.GetTempPath(), "wipe-" + Guid.NewGuid().ToString("N"));

    public WipeTests()
    {
        Directory.CreateDirectory(m_cDir);
        // These flags are static, so a value left by an earlier test would change how the next run
        // behaves.
        ResetFlags();
        s_bWatchdogFired = false;
    }

    public void Dispose()
    {
        ResetFlags();
        Directory.Delete(m_cDir, true);
    }

    private static void ResetFlags()
    {
        Module1.g_bWipeBackgroundClose = false;
        Module1.g_bWipeBackgroundPause = false;
        Module1.g_dwStatus = uint.MaxValue;
    }

    private string NewFile(string cName, byte bPattern)
    {
        string cPath = Path.Combine(m_cDir, cName);
        Directory.CreateDirectory(Path.GetDirectoryName(cPath));
        // Byte i gets bPattern + i % 7, so pattern 0x41 repeats 0x41..0x47; the wipe test later
        // counts how many bytes still match this sequence.
        byte[] pData = new byte[100000];
        for (int i = 0; i < pData.Length; i++)
            pData[i] = (byte)(bPattern + i % 7);
        File.WriteAllBytes(cPath, pData);
        return cPath;
    }

    private static volatile bool s_bWatchdogFired;

    /// <summary>Ends a run that a broken pause or close would hold for ever (the test then fails).</summary>
    private static ManualResetEvent Watchdog()
    {
        ManualResetEvent done = new ManualResetEvent(false);
        new Thread(() =>
        {
            // WaitOne returns false only if done is not set within 5 s, and only then is the run
            // released.
            if (!done.WaitOne(5000))
                GiveUp();
        }) { IsBackground = true }.Start();
        return done;
    }

    private static void GiveUp()
    {
        // RunProgram's final assert reads this flag, so any release by the watchdog or guard fails
        // the test.
        s_bWatchdogFired = true;
        // Pause is cleared and close is set, so a worker held on the pause can leave its hold and
        // end the run.
        Module1.g_bWipeBackgroundPause = false;
        Module1.g_bWipeBackgroundClose = true;
    }

    private static bool Wipe(TLSOwner* pOwner, params string[] cPaths)
    {
        TLSStringList* pList = Module1.CreateLSStringList();
        foreach (string cPath in cPaths)
            Module1.LSStringListAdd(pList, cPath);
        ManualResetEvent done = Watchdog();
        // DoWipe runs on this thread until the wipe ends; done.Set then lets the watchdog thread
        // return without calling GiveUp.
        bool bResult = Module1.DoWipe(pOwner, null, pList, 1, false, true, 0, null, Module1.g_dwStatus, 0, 0);
        done.Set();
        Module1.DestroyLSStringList(pList);
        return bResult;
    }

    /// <summary>Runs action on another thread once the worker holds (paused) at its first entry.</summary>
    private static void WhenHeld(Action action)
    {
        new Thread(() =>
        {
            DateTime tEnd = DateTime.UtcNow.AddSeconds(5);
            // The loop waits at most 5 s for the held state, then sleeps another 100 ms before
            // action runs.
            while ((!Module1.g_bWipeBackgroundDriveThrRun || Module1.g_dwStatus != uint.MaxValue) && DateTime.UtcNow < tEnd)
                Thread.Sleep(5);
            Thread.Sleep(100);
            action();
        }) { IsBackground = true }.Start();
    }

    [Fact]
    public void WipedFilesAreGoneAndTheirBytesAreOverwritten()
    {
        string cFile = NewFile("a.bin", 0x41);
        string cFolder = Path.Combine(m_cDir, "sub");
        NewFile(Path.Combine("sub", "deep", "b.bin"), 0x51);
        // The inode stays readable through this handle after the delete.
        using (FileStream fs = new FileStream(cFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        {
            // A file and a folder are passed together; the asserts below show that the folder goes
            // with its nested subfolder and file.
            Assert.True(Wipe(null, cFile, cFolder));

            Assert.False(File.Exists(cFile));
            Assert.False(Directory.Exists(cFolder));
            Assert.Empty(Directory.GetFileSystemEntries(m_cDir));
            Assert.Equal(0u, Module1.g_dwStatus);
            // The read goes through the handle opened before the wipe, so it sees the bytes that
            // were written over the original data.
            byte[] pLeft = new byte[fs.Length];
            fs.Read(pLeft, 0, pLeft.Length);
            Assert.Equal(100000, pLeft.Length);
            int iSame = 0;
            for (int i = 0; i < pLeft.Length; i++)
                if (pLeft[i] == (byte)(0x41 + i % 7))
                    iSame++;
            // Up to 1% of the bytes may still match the original pattern by chance and the test
            // still passes.
            Assert.True(iSame < 1000, iSame + " bytes left");
        }
    }

    [Fact]
    public void OwnerAbortStopsTheWipe()
    {
        string cFile = NewFile("a.bin", 1);
        TLSOwner* pOwner = Module1.CreateLSOwner("ObsaVex");
        // Because the owner's abort flag is set before the run, DoWipe returns false and the file
        // stays.
        pOwner->bAbortAll = 1;

        Assert.False(Wipe(pOwner, cFile));

        Assert.True(File.Exists(cFile));
        Module1.FreeLSOwner(pOwner);
    }

    private static object Member(TfrmDoWipe form, string cName)
    {
        return typeof(TfrmDoWipe).GetField(cName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private static void Call(TfrmDoWipe form, string cName)
    {
        // The handler is called like an event, with a null sender and EventArgs.Empty. The real
        // tmrchkWipe is then disabled, so its own ticks cannot add extra frames between the
        // asserts.
        typeof(TfrmDoWipe).GetMethod(cName, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        ((System.Windows.Forms.Timer)Member(form, "tmrchkWipe")).Enabled = false;
    }

    /// <summary>Needs the form's resources (imgLstTrayIcon).</summary>
    [Fact]
    public void BusyIconCycleFollowsTheStatus()
    {
        using (TfrmDoWipe form = new TfrmDoWipe())
        {
            NotifyIcon tray = (NotifyIcon)Member(form, "WipeTray");
            Icon[] pBusy = { form.pIconBusy1, form.pIconBusy2, form.pIconBusy3, form.pIconBusy4, form.pIconBusy5, form.pIconBusy6 };
            Assert.All(pBusy, Assert.NotNull);
            Assert.Same(form.pIconWait, tray.Icon);

            Module1.g_dwStatus = 1;
            // A frame lasts two ticks; the cycle wraps from the sixth to the first.
            for (int i = 0; i < 14; i++)
            {
                Call(form, "tmrchkWipe_Tick");
                // Each frame is checked on two ticks. When i is 6, i % 6 is 0, so after twelve
                // ticks the cycle is back at pBusy[0].
                Assert.Same(pBusy[i % 6], tray.Icon);
                Call(form, "tmrchkWipe_Tick");
                Assert.Same(pBusy[i % 6], tray.Icon);
            }

            // A paused run is idle and posts the pause icon, which the animation then leaves.
            Module1.g_dwStatus = uint.MaxValue;
            // DoEvents dispatches the posted message so the form handles it before the ticks
            // below; wParam 2 selects the pause icon.
            Module1.PostMessageW((HWND__*)form.Handle.ToPointer(), Module1.WM_LSWIPETRAYICON, 2, 0);
            Application.DoEvents();
            for (int i = 0; i < 6; i++)
                Call(form, "tmrchkWipe_Tick");
            Assert.Same(form.pIconPause, tray.Icon);

            Module1.g_dwStatus = 0;
            // Status 0 makes this tick enable tmrWipe. tmrWipe's tick then restores the wait icon
            // and resets the status to uint.MaxValue.
            Call(form, "tmrchkWipe_Tick");
            Assert.True(((System.Windows.Forms.Timer)Member(form, "tmrWipe")).Enabled);
            Call(form, "tmrWipe_Tick");
            Assert.Same(form.pIconWait, tray.Icon);
            Assert.Equal(uint.MaxValue, Module1.g_dwStatus);
        }
    }

    /// <summary>
    /// As ObsaVex.exe FILE... runs it; onHeld runs once the wipe holds on a pause. Needs the
    /// form's resources.
    /// </summary>
    private static void RunProgram(string cFile, Action<TfrmDoWipe> onHeld, Action<TfrmDoWipe> onStart = null)
    {
        using (TfrmDoWipe form = new TfrmDoWipe())
        using (System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 50 })
        using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 6000 })
        using (LSPreMessage filter = new LSPreMessage(form.m_pLSOwner, form))
        {
            Module1.LSStringListAdd(form.m_pLSArgList, cFile);
            poll.Tick += (s, e) =>
            {
                // The poll stops before calling onHeld, so onHeld runs once per program run.
                if (Module1.g_bWipeBackgroundDriveThrRun && Module1.g_dwStatus == uint.MaxValue)
                {
                    poll.Stop();
                    onHeld(form);
                }
            };
            // First the run is let go; should the window still not close, the loop is ended.
            guard.Tick += (s, e) =>
            {
                // The guard's first tick, at 6 s, releases the run. If the window still has not
                // closed by the next tick, the message loop is ended.
                if (!s_bWatchdogFired)
                    GiveUp();
                else
                {
                    guard.Stop();
                    Application.ExitThread();
                }
            };
            if (onStart != null)
                onStart(form);
            poll.Start();
            guard.Start();
            Application.AddMessageFilter(filter);
            Application.Run(form);
            Application.RemoveMessageFilter(filter);
        }
        Assert.False(s_bWatchdogFired, "the program did not close by itself");
    }

    [Fact]
    public void ProgramWipesItsFilesAndCloses()
    {
        string cFile = NewFile("a.bin", 1);

        RunProgram(cFile, form => { });

        Assert.False(File.Exists(cFile));
    }

    /// <summary>Pause from the tray menu also raises bAbortAll; the run holds and continue finishes it.</summary>
    [Fact]
    public void PauseHoldsTheRunAndContinueFinishesIt()
    {
        string cFile = NewFile("a.bin", 1);
        bool bHeld = false;

        // onStart pauses the run before the loop starts. onHeld records that the file still exists
        // while the run is held, and its second DoWipePause lets the run continue.
        RunProgram(cFile, form => { bHeld = File.Exists(cFile); form.DoWipePause(); }, form => form.DoWipePause());

        Assert.True(bHeld);
        Assert.False(File.Exists(cFile));
    }

    [Fact]
    public void SecondStartMessageStopsARunningWipe()
    {
        string cFile = NewFile("a.bin", 1);
        // The pause is set before the start so the run holds. The message posted while it is held
        // must end the run, leaving the file and setting the close flag.
        Module1.g_bWipeBackgroundPause = true;

        RunProgram(cFile, form => Module1.PostMessageW((HWND__*)form.Handle.ToPointer(), 0x7F3, 0, 0));

        Assert.True(File.Exists(cFile));
        Assert.True(Module1.g_bWipeBackgroundClose);
    }
}
