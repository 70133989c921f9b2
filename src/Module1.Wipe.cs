using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

/// <summary>The ObsaVex wipe run and its state.</summary>
internal unsafe partial class Module1
{
    internal static volatile bool g_bWipeBackgroundClose;
    internal static volatile bool g_bWipeBackgroundPause;
    internal static volatile bool g_bWipeBackGround;
    internal static volatile bool g_bWipeBackgroundDriveThrRun;
    /// <summary>uint.MaxValue idle, 0 done, any other value busy.</summary>
    internal static uint g_dwStatus = uint.MaxValue;
    internal static uint g_dwCurTrayIcon;
    internal static int g_iIconIndex;
    /// <summary>Asks the running wipe to go through its list once more (DoWipeRestart).</summary>
    internal static volatile bool g_bWipeBackgroundRestart;

    /// <summary>LS message to the wipe window: show the tray icon whose ID is in wParam.</summary>
    internal const uint WM_LSWIPETRAYICON = 0x7F4;

    /// <summary>Set by the pumping thread when the run is to stop; read by the worker.</summary>
    private static volatile bool g_bWipeStop;

    /// <summary>
    /// Wipes every file and folder of pArgList: each file gets dwMode passes, or the number of the
    /// setting "WipePasses" when that is more (at least one), of random bytes, flushed to disk, then a random name, then it is deleted; folders are wiped
    /// entry by entry, then removed; links are removed without touching their target. The work
    /// runs in a worker thread while this thread pumps its messages, so the tray menu stays
    /// usable. A pause holds the worker (g_dwStatus idle meanwhile, the window gets the pause
    /// icon); g_bWipeBackgroundClose or the owner's bAbortAll stop it. g_dwStatus is the number
    /// of the entry in work and 0 once the run has ended. With bRestartProc a restart request
    /// goes through the list again, skipping the entries already wiped. Returns true when every
    /// entry was wiped; false at once when a run is already going on.
    /// </summary>
    internal static bool DoWipe(TLSOwner* pLSOwner, HWND__* hWnd, TLSStringList* pArgList, uint dwMode, bool bRegAccessAdm, bool bRestartProc, uint dwOption, TLSWipeGUI* pWipeGUI, uint dwStatus, uint dwReserved1, uint dwReserved2)
    {
        if (g_bWipeBackGround || pArgList == null)
        {
            return false;
        }
        List<string> lPaths = new List<string>();
        for (uint i = 0; i < LSListCount(&pArgList->List); i++)
        {
            lPaths.Add(LSString(LSStringListItem(pArgList, i)));
        }
        uint dwPasses = Math.Max(Math.Max(dwMode, 1u), (uint)LSGetSettingInt(pLSOwner, "WipePasses", 1));
        bool bResult = false;
        bool bPaused = false;
        // DoWipePause raises bAbortAll together with the pause flag; alone it stops the run.
        g_bWipeStop = g_bWipeBackgroundClose || (pLSOwner != null && pLSOwner->bAbortAll != 0 && !g_bWipeBackgroundPause);
        g_bWipeBackgroundRestart = false;
        g_bWipeBackGround = true;
        g_bWipeBackgroundDriveThrRun = true;
        Thread pThread = new Thread(() =>
        {
            try
            {
                bResult = WipeList(lPaths, dwPasses, bRestartProc);
            }
            finally
            {
                g_dwStatus = 0;
                g_bWipeBackgroundDriveThrRun = false;
            }
        });
        pThread.IsBackground = true;
        pThread.Start();
        while (!pThread.Join(20))
        {
            Application.DoEvents();
            if (g_bWipeBackgroundClose || (pLSOwner != null && pLSOwner->bAbortAll != 0 && !g_bWipeBackgroundPause))
            {
                g_bWipeStop = true;
            }
            if (bPaused != g_bWipeBackgroundPause)
            {
                bPaused = !bPaused;
                if (bPaused && hWnd != null)
                {
                    PostMessageW(hWnd, WM_LSWIPETRAYICON, 2, 0);
                }
            }
        }
        g_bWipeBackGround = false;
        return bResult;
    }

    private static bool WipeList(List<string> lPaths, uint dwPasses, bool bRestartProc)
    {
        bool[] bDone = new bool[lPaths.Count];
        int i = 0;
        while (i < lPaths.Count && !g_bWipeStop)
        {
            if (!bDone[i])
            {
                g_dwStatus = (uint)i + 1;
                bDone[i] = WipeItem(lPaths[i], dwPasses);
            }
            i++;
            if (g_bWipeBackgroundRestart && bRestartProc)
            {
                g_bWipeBackgroundRestart = false;
                i = 0;
            }
        }
        return !g_bWipeStop && Array.TrueForAll(bDone, b => b);
    }

    /// <summary>Holds while the run is paused, with g_dwStatus idle; true when it is to stop.</summary>
    private static bool WipeHold()
    {
        if (g_bWipeBackgroundPause && !g_bWipeStop)
        {
            uint dwStatus = g_dwStatus;
            g_dwStatus = uint.MaxValue;
            while (g_bWipeBackgroundPause && !g_bWipeStop)
            {
                Thread.Sleep(20);
            }
            g_dwStatus = dwStatus;
        }
        return g_bWipeStop;
    }

    /// <summary>Wipes one file or folder; false when it stays (missing, refused or stopped).</summary>
    private static bool WipeItem(string cPath, uint dwPasses)
    {
        try
        {
            if (WipeHold())
            {
                return false;
            }
            FileAttributes dwAttr = File.GetAttributes(cPath);
            if ((dwAttr & FileAttributes.ReparsePoint) != 0)
            {
                File.Delete(cPath);
                return true;
            }
            if ((dwAttr & FileAttributes.Directory) != 0)
            {
                bool bResult = true;
                foreach (string cEntry in Directory.GetFileSystemEntries(cPath))
                {
                    bResult = WipeItem(cEntry, dwPasses) && bResult;
                }
                if (!bResult)
                {
                    return false;
                }
                string cDir = WipeRandomName(cPath);
                Directory.Move(cPath, cDir);
                Directory.Delete(cDir);
                return true;
            }
            File.SetAttributes(cPath, FileAttributes.Normal);
            if (!WipeOverwrite(cPath, dwPasses))
            {
                return false;
            }
            string cFile = WipeRandomName(cPath);
            File.Move(cPath, cFile);
            File.Delete(cFile);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>Writes random bytes over the whole file dwPasses times, each pass flushed to disk.</summary>
    private static bool WipeOverwrite(string cPath, uint dwPasses)
    {
        byte[] pBuf = new byte[65536];
        using (RandomNumberGenerator pRandom = RandomNumberGenerator.Create())
        using (FileStream fs = new FileStream(cPath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete, pBuf.Length, FileOptions.WriteThrough))
        {
            long lSize = fs.Length;
            for (uint dwPass = 0; dwPass < dwPasses; dwPass++)
            {
                fs.Position = 0;
                for (long lPos = 0; lPos < lSize; lPos += pBuf.Length)
                {
                    if (WipeHold())
                    {
                        return false;
                    }
                    pRandom.GetBytes(pBuf);
                    fs.Write(pBuf, 0, (int)Math.Min(pBuf.Length, lSize - lPos));
                }
                fs.Flush(true);
            }
        }
        return true;
    }

    /// <summary>A random name in the folder of cPath, so the old name does not stay in the folder.</summary>
    private static string WipeRandomName(string cPath)
    {
        return Path.Combine(Path.GetDirectoryName(cPath.TrimEnd('\\', '/')), Path.GetRandomFileName());
    }
}
