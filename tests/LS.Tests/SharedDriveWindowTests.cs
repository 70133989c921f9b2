using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SharedDrive;
using Xunit;

/// <summary>The SharedDrive window's own jobs, through its handlers on a real form.</summary>
public unsafe class SharedDriveWindowTests
{
    private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private static T Ctl<T>(TfrmSharedDrive f, string name)
    {
        return (T)typeof(TfrmSharedDrive).GetField(name, Any).GetValue(f);
    }

    private static bool Call(TfrmSharedDrive f, string name, params object[] args)
    {
        return typeof(TfrmSharedDrive).GetMethod(name, Any).Invoke(f, args) as bool? ?? false;
    }

    /// <summary>A shown window; bTray starts it in tray mode, settings are set before it shows.</summary>
    private static TfrmSharedDrive NewForm(bool bTray, params string[] settings)
    {
        TfrmSharedDrive f = new TfrmSharedDrive();
        for (int i = 0; i + 1 < settings.Length; i += 2)
        {
            Module1.LSSetSetting(f.m_pLSOwner, settings[i], settings[i + 1]);
        }
        f.m_pSharedDrive->LSUserConfig.bTrayMode = (byte)(bTray ? 1 : 0);
        f.Show();
        Application.DoEvents();
        return f;
    }

    [Fact]
    public void TrayStartStaysHiddenUntilShowNormalOrASecondStart()
    {
        using (TfrmSharedDrive f = NewForm(true))
        using (LSMessageFilter filter = new LSMessageFilter(f.m_pLSOwner, f))
        {
            Assert.False(f.Visible);
            Assert.True(f.m_bTrayModeActive);
            Assert.True(Ctl<NotifyIcon>(f, "SharedDriveTray").Visible);

            Message other = Message.Create(f.Handle, 0x0200, IntPtr.Zero, IntPtr.Zero);
            Assert.False(filter.PreFilterMessage(ref other));
            Assert.False(f.Visible);

            Message show = Message.Create(f.Handle, 2035, IntPtr.Zero, IntPtr.Zero);
            Assert.True(filter.PreFilterMessage(ref show));
            Assert.True(f.Visible);
            Assert.Equal(FormWindowState.Normal, f.WindowState);
            Assert.False(f.m_bTrayModeActive);

            // A second start reaches the notify thread the start-up timer started, which sets the
            // flag; tmrOnNotify shows the window.
            Call(f, "btnMinimize_Click", null, EventArgs.Empty);
            Assert.False(f.Visible);
            Call(f, "OnStartUpTimer");
            Assert.True(Module1.LSSendShowRequest("SharedDrive"));
            Call(f, "tmrOnNotify_Tick", null, EventArgs.Empty);
            Assert.False(Module1.g_bDoShowNormal);
            Assert.True(f.Visible);
            Assert.Equal(FormWindowState.Normal, f.WindowState);

            // Without the filter the message reaches the window itself (OnMsgApp), which takes
            // only the LS message 2035.
            Call(f, "btnMinimize_Click", null, EventArgs.Empty);
            Assert.False(Call(f, "OnMsgApp", other));
            Assert.False(f.Visible);
            Assert.True(Call(f, "OnMsgApp", show));
            Assert.True(f.Visible);
        }
        // The thread ended with the window.
        Assert.False(Module1.LSSendShowRequest("SharedDrive"));
    }

    [Fact]
    public void WindowClosedMaximizedOpensMaximizedWithItsNormalBounds()
    {
        Rectangle rc = new Rectangle(40, 50, 640, 480);
        TfrmSharedDrive f = NewForm(false);
        f.Bounds = rc;
        Ctl<ToolStripButton>(f, "btnMaximize").PerformClick();
        Assert.Equal(Screen.FromControl(f).WorkingArea, f.Bounds);
        // A close of a shown window is cancelled: it is minimized, and tmrClose then closes it,
        // from the maximized state too.
        Ctl<ToolStripButton>(f, "btnClose").PerformClick();
        Assert.False(f.IsDisposed);
        Assert.True(f.m_bMinimized);
        WaitClosed(f);
        using (f = NewForm(false))
        {
            Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
            Ctl<ToolStripButton>(f, "btnMaximize").PerformClick();
            Assert.Equal(FormBorderStyle.SizableToolWindow, f.FormBorderStyle);
            Assert.Equal(rc, f.Bounds);
        }
    }

    [Fact]
    public void AutoCloseClosesTheWindowByItsTimer()
    {
        using (TfrmSharedDrive f = NewForm(false, "AutoClose", "1"))
        {
            Module1.LSSetSetting(f.m_pLSOwner, "AutoClose", null);
            Assert.Equal(1u, f.m_dwAutoCloseDefault);
            WaitClosed(f);
        }
    }

    /// <summary>Lets the window's timers run until it is closed, for 10 s at most.</summary>
    internal static void WaitClosed(Form f)
    {
        for (DateTime end = DateTime.Now.AddSeconds(10); !f.IsDisposed && DateTime.Now < end; System.Threading.Thread.Sleep(20))
        {
            Application.DoEvents();
        }
        Assert.True(f.IsDisposed);
    }

    [Fact]
    public void ServiceItemsShowByTheServiceStateAndStartStop()
    {
        using (TfrmSharedDrive f = NewForm(false, "HostServiceInstalled", "0", "HostServiceRunning", "0"))
        {
            ToolStripMenuItem start = Ctl<ToolStripMenuItem>(f, "toolStripButtonServiceStart");
            ToolStripMenuItem stop = Ctl<ToolStripMenuItem>(f, "toolStripButtonServiceStop");
            Assert.False(start.Available);
            Assert.False(stop.Available);
            // No elevation here: the run-as buttons stay hidden from the start.
            Assert.False(Ctl<ToolStripItem>(f, "tbbtnRunAsAdmin").Available);
            Assert.False(Ctl<ToolStripItem>(f, "tbbtnRunAsUser").Available);

            Module1.LSSetSetting(f.m_pLSOwner, "HostServiceInstalled", "1");
            Call(f, "DoShowServiceItems");
            Assert.True(start.Available);
            Assert.False(stop.Available);

            start.PerformClick();
            Assert.True(Module1.LSIsServiceRunning(f.m_pLSOwner));
            Assert.False(start.Available);
            Assert.True(stop.Available);

            stop.PerformClick();
            Assert.False(Module1.LSIsServiceRunning(f.m_pLSOwner));
            Assert.True(start.Available);
            Module1.LSSetSetting(f.m_pLSOwner, "HostServiceInstalled", null);
        }
    }
}
