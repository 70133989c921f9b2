using System;
using System.Windows.Forms;
using SharedDrive;

/// <summary>The SharedDrive engine (issue 5).</summary>
internal unsafe partial class Module1
{
    internal static bool SDIsNodeOpen(TSharedDrive* pSharedDrive, TreeNode pNode) { throw new NotImplementedException("issue 5"); }
    internal static bool SDIsNodeReadOnly(TSharedDrive* pSharedDrive, TreeNode pNode) { throw new NotImplementedException("issue 5"); }
    internal static bool SDUpdateTree(TSharedDrive* pSharedDrive, TfrmSharedDrive pForm, bool bRefresh) { throw new NotImplementedException("issue 5"); }
    internal static bool SDLockNode(TSharedDrive* pSharedDrive, TreeNode pNode) { throw new NotImplementedException("issue 5"); }
    internal static TDDSessionInfo* SDGetSessionInfo(TSharedDrive* pSharedDrive, TreeNode pNode) { throw new NotImplementedException("issue 5"); }
    internal static bool SDCloseVolume(TSharedDrive* pSharedDrive) { throw new NotImplementedException("issue 5"); }
    internal static bool SDStopChangeEvent(TSharedDrive* pSharedDrive, uint dwEvent) { throw new NotImplementedException("issue 5"); }
    internal static bool SDSaveTrayMode(TSharedDrive* pSharedDrive, bool bTrayMode) { throw new NotImplementedException("issue 5"); }
    internal static bool SDCheckForUpdate(TSharedDrive* pSharedDrive, bool bShowResult) { throw new NotImplementedException("issue 5"); }
    internal static bool DoSymmCryptClose(TLSOwner* pLSOwner, uint dwMode, int hCrypter) { throw new NotImplementedException("issue 5"); }
    internal static bool LSChangePassword(TLSOwner* pLSOwner, uint dwType, sbyte* pPath, uint dwOption, uint dwFlags) { throw new NotImplementedException("issue 5"); }
    internal static bool DoCloseLSNotifyThread(TLSOwner* pLSOwner, uint* pdwHandle) { throw new NotImplementedException("issue 5"); }
    internal static bool ToolsCanPaste(TZenritorTools* pZenritorTools) { throw new NotImplementedException("issue 5"); }
    internal static bool jsy(TLSOwner* pLSOwner, sbyte* pContainer) { throw new NotImplementedException("issue 5"); }
    internal static bool jao(TSharedDrive* pSharedDrive, TDDSessionInfo* pSessionInfo, bool bLock) { throw new NotImplementedException("issue 5"); }
    internal static bool jut(int hGUI) { throw new NotImplementedException("issue 5"); }
    internal static bool jot(int hGUI, bool bStart) { throw new NotImplementedException("issue 5"); }
}

internal unsafe partial class Module1
{
    /// <summary>Asks a running SharedDrive to show itself; true when one took the request.</summary>
    internal static bool LSSendShowRequest(string productID) { return false; }
}
