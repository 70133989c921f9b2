using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The notify thread: a listener on 127.0.0.1 whose port is kept in "&lt;product&gt;.notify" in
/// the user's config folder. A second start sends "SHOW &lt;product&gt;", the thread sets
/// g_bDoShowNormal (the window's tmrOnNotify shows it), posts message 2035 to the owner's window
/// (the message filter shows it) and answers "OK". Also the GUI state
/// (SDQueryGUIState/SDStartGUI) and the update check.
/// </summary>
internal unsafe partial class Module1
{
    internal class TLSNotifyThread
    {
        public TcpListener Listener;
        public Thread Thread;
        public string ProductID;
        public TLSOwner* pLSOwner;
        public string PortFile;
        public int iPort;
    }

    private static string LSNotifyFile(string productID)
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LS", productID + ".notify");
    }

    /// <summary>Starts the notify thread of the owner's program; *pdwHandle receives its handle.</summary>
    internal static bool DoStartLSNotifyThread(TLSOwner* pLSOwner, uint* pdwHandle)
    {
        TLSNotifyThread t = new TLSNotifyThread();
        t.ProductID = GetOwnerData(pLSOwner).ProductID;
        t.pLSOwner = pLSOwner;
        t.PortFile = LSNotifyFile(t.ProductID);
        t.Listener = new TcpListener(IPAddress.Loopback, 0);
        t.Listener.Start();
        Directory.CreateDirectory(Path.GetDirectoryName(t.PortFile));
        t.iPort = ((IPEndPoint)t.Listener.LocalEndpoint).Port;
        File.WriteAllText(t.PortFile, t.iPort.ToString());
        t.Thread = new Thread(LSNotifyLoop);
        t.Thread.IsBackground = true;
        t.Thread.Start(t);
        *pdwHandle = (uint)LSHandleAdd(t);
        return true;
    }

    private static void LSNotifyLoop(object o)
    {
        TLSNotifyThread t = (TLSNotifyThread)o;
        while (true)
        {
            TcpClient client;
            try
            {
                client = t.Listener.AcceptTcpClient();
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                return;
            }
            try
            {
                using (client)
                using (StreamReader r = new StreamReader(client.GetStream()))
                using (StreamWriter w = new StreamWriter(client.GetStream()))
                {
                    client.ReceiveTimeout = 2000;
                    if (r.ReadLine() == "SHOW " + t.ProductID)
                    {
                        g_bDoShowNormal = true;
                        // Through the message filters, message 2035 reaches DoShowNormal at once.
                        if (t.pLSOwner->hWindow != null)
                        {
                            PostMessageW(t.pLSOwner->hWindow, 2035, 0, 0);
                        }
                        w.WriteLine("OK");
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>Ends the notify thread *pdwHandle and sets it to 0.</summary>
    internal static bool DoCloseLSNotifyThread(TLSOwner* pLSOwner, uint* pdwHandle)
    {
        TLSNotifyThread t = LSHandleGet((int)*pdwHandle) as TLSNotifyThread;
        if (t == null)
        {
            return false;
        }
        t.Listener.Stop();
        t.Thread.Join(2000);
        if (File.Exists(t.PortFile) && File.ReadAllText(t.PortFile).Trim() == t.iPort.ToString())
        {
            File.Delete(t.PortFile);
        }
        LSHandleFree((int)*pdwHandle);
        *pdwHandle = 0;
        return true;
    }

    /// <summary>Asks a running SharedDrive to show itself; true when one took the request.</summary>
    internal static bool LSSendShowRequest(string productID)
    {
        string file = LSNotifyFile(productID);
        int iPort;
        if (!File.Exists(file) || !int.TryParse(File.ReadAllText(file).Trim(), out iPort))
        {
            return false;
        }
        try
        {
            using (TcpClient client = new TcpClient())
            {
                if (!client.ConnectAsync(IPAddress.Loopback, iPort).Wait(1000))
                {
                    return false;
                }
                client.ReceiveTimeout = 2000;
                using (StreamReader r = new StreamReader(client.GetStream()))
                using (StreamWriter w = new StreamWriter(client.GetStream()))
                {
                    w.WriteLine("SHOW " + productID);
                    w.Flush();
                    return r.ReadLine() == "OK";
                }
            }
        }
        catch (Exception ex) when (ex is SocketException || ex is IOException || ex is AggregateException)
        {
            return false;
        }
    }

    /*  GUI: hGUI is the window's handle (set by SDUpdateTree)  */

    /// <summary>True while the window is shown (not in the tray).</summary>
    internal static bool SDQueryGUIState(int hGUI)
    {
        Form pForm = LSHandleGet(hGUI) as Form;
        return pForm != null && pForm.Visible && pForm.WindowState != FormWindowState.Minimized;
    }

    /// <summary>bStart asks the window to show itself (g_bDoShowNormal), otherwise it goes to the tray.</summary>
    internal static bool SDStartGUI(int hGUI, bool bStart)
    {
        Form pForm = LSHandleGet(hGUI) as Form;
        if (pForm != null && bStart)
        {
            g_bDoShowNormal = true;
        }
        else if (pForm != null)
        {
            MethodInvoker toTray = () => { pForm.WindowState = FormWindowState.Minimized; pForm.Hide(); };
            if (pForm.InvokeRequired)
            {
                pForm.BeginInvoke(toTray);
            }
            else
            {
                toTray();
            }
        }
        return pForm != null;
    }

    /// <summary>
    /// True when the update server offers a newer version than this library's; bShowResult tells
    /// the user the outcome.
    /// </summary>
    internal static bool SDCheckForUpdate(TSharedDrive* pSharedDrive, bool bShowResult)
    {
        Version latest = LSQueryLatestVersion(pSharedDrive->pLSOwner);
        bool bNewer = latest != null && latest > typeof(Module1).Assembly.GetName().Version;
        if (bShowResult)
        {
            string text = latest == null ? LSGetText("TXT_SD_UPDATE_FAILED")
                : bNewer ? string.Format(LSGetText("TXT_SD_UPDATE_NEW"), latest) : LSGetText("TXT_SD_UPDATE_NONE");
            LSMessageBox(pSharedDrive->pLSOwner, LS_MB_OK, LSTextCache(text), 0, 0);
        }
        return bNewer;
    }
}
