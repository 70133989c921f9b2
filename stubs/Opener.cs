// Stand-in for the host's opener (browser, mail program, files, the on-screen keyboard "osk"): it
// runs the program named by the setting "OpenCommand" with the target as its argument. Without such a
// command it appends the target to the log file named by the setting "OpenLog" (default LS/open.log
// in the user's config folder), so a test can see what was asked to open.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

internal unsafe partial class Module1
{
    internal static bool LSShellOpen(TLSOwner* pLSOwner, string sTarget)
    {
        string sCommand = LSGetSetting(pLSOwner, "OpenCommand", "");
        if (sCommand.Length > 0)
        {
            try
            {
                Process.Start(new ProcessStartInfo(sCommand, "\"" + sTarget + "\"") { UseShellExecute = false });
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
        string sLog = LSGetSetting(pLSOwner, "OpenLog", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LS", "open.log"));
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(sLog)));
        File.AppendAllText(sLog, sTarget + Environment.NewLine);
        return true;
    }
}
