using System;

/// <summary>LS entry points that show the SELVONOR dialogs (issue 4).</summary>
internal unsafe partial class Module1
{
    internal static bool LSOpenLink(TLSOwner* pLSOwner, sbyte* pLink, bool bHomepage) { throw new NotImplementedException("issue 4"); }
    internal static bool LSShowRegDialog(TLSOwner* pLSOwner, sbyte* pProductID, bool bShow, bool bTrial = false) { throw new NotImplementedException("issue 4"); }
    internal static bool SaveShowNextSetting(TLSOwner* pLSOwner, bool bShowNext, sbyte* pUser, sbyte* pErrID, uint dwType, int iValue) { throw new NotImplementedException("issue 4"); }
    internal static int LSMessageBox(TLSOwner* pLSOwner, uint dwType, sbyte* pText, byte bShowNext, uint dwTimeOut) { throw new NotImplementedException("issue 4"); }
    internal static bool LSShowAbout(TLSOwner* pLSOwner, sbyte* pProductID, sbyte* pProductName, bool bSplash) { throw new NotImplementedException("issue 4"); }
    internal static bool LSShowSettings(TLSOwner* pLSOwner, uint dwPage, uint dwID, uint dwOptions, uint dwFlags, bool bWipe, bool bShow) { throw new NotImplementedException("issue 4"); }
    internal static bool XLS_IsRegOK(TLSOwner* pLSOwner, sbyte* pProductID, bool bCheck) { throw new NotImplementedException("issue 4"); }
    internal static bool XLS_IsTrialOK(TLSOwner* pLSOwner, sbyte* pProductID) { throw new NotImplementedException("issue 4"); }
}
