// Stand-in for the Windows service control, the autostart entry, the administrator check and the
// UAC elevation of the host. The service and autostart state are kept in the program's settings
// (HostService*, HostAutostart); administrator rights are those of root; elevation is not available
// here, so the run-as buttons stay hidden and a request fails.
using System;

internal unsafe partial class Module1
{
    internal static bool LSIsServiceInstalled(TLSOwner* pLSOwner)
    {
        return LSGetSettingInt(pLSOwner, "HostServiceInstalled", 0) != 0;
    }

    internal static bool LSIsServiceRunning(TLSOwner* pLSOwner)
    {
        return LSIsServiceInstalled(pLSOwner) && LSGetSettingInt(pLSOwner, "HostServiceRunning", 0) != 0;
    }

    /// <summary>Starts (bStart) or stops the installed service; false without one.</summary>
    internal static bool LSStartService(TLSOwner* pLSOwner, bool bStart)
    {
        if (!LSIsServiceInstalled(pLSOwner))
        {
            return false;
        }
        LSSetSetting(pLSOwner, "HostServiceRunning", bStart ? "1" : "0");
        return true;
    }

    /// <summary>Restarts the installed service with a fresh state; false without one.</summary>
    internal static bool LSResetService(TLSOwner* pLSOwner)
    {
        return LSStartService(pLSOwner, false) && LSStartService(pLSOwner, true);
    }

    internal static bool LSSetAutostart(TLSOwner* pLSOwner, bool bAutostart)
    {
        LSSetSetting(pLSOwner, "HostAutostart", bAutostart ? "1" : "0");
        return true;
    }

    /// <summary>Whether the process runs with administrator rights (here: as root).</summary>
    internal static bool LSIsUserAdmin(TLSOwner* pLSOwner)
    {
        return Environment.UserName == "root";
    }

    internal static bool LSIsElevationAvailable(TLSOwner* pLSOwner)
    {
        return false;
    }

    /// <summary>Would start the program again as administrator (bAdmin) or as the user.</summary>
    internal static bool LSRunElevated(TLSOwner* pLSOwner, bool bAdmin)
    {
        return false;
    }
}
