using System;

/// <summary>The ObsaVex wipe run and its state (issue 7).</summary>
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

    internal static bool uo(TLSOwner* pLSOwner, HWND__* hWnd, TLSStringList* pArgList, uint dwMode, bool bRegAccessAdm, bool bRestartProc, uint dwOption, TLSWipeGUI* pWipeGUI, uint dwStatus, uint dwReserved1, uint dwReserved2) { throw new NotImplementedException("issue 7"); }
}
