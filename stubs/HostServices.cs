// Stand-in for the Windows service control and UAC elevation of the host (issue 6).
using System;

internal unsafe partial class Module1
{
    internal static bool LSIsServiceInstalled(TLSOwner* pLSOwner) { throw new NotImplementedException("issue 6"); }
    internal static bool LSResetService(TLSOwner* pLSOwner) { throw new NotImplementedException("issue 6"); }
    internal static bool LSIsElevationAvailable(TLSOwner* pLSOwner) { throw new NotImplementedException("issue 6"); }
}
