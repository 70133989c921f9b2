using System;
using System.Windows.Forms;
using NativeTypes;
using std;

/// <summary>Callees of the remaining Module1 helpers and the std shims (issue 8).</summary>
internal unsafe partial class Module1
{
    internal static void iwl(TGUIProp* e, TreeNode pNode, sbyte* pSrcClient, sbyte* pTrgClient, bool* pbError) { throw new NotImplementedException("issue 8"); }
    internal static bool jkg(int hSettings, sbyte* pAccount) { throw new NotImplementedException("issue 8"); }
    internal static bool jmu(int hSettings) { throw new NotImplementedException("issue 8"); }
    internal static bool jpg(int hSettings, sbyte* pLogonJob, sbyte* pLogoffJob, bool* pbExecuteOnLogon, bool* pbExecuteOnUnlock, bool* pbExecuteOnLogoff, bool* pbExecuteOnLock, bool* pbExecuteOnShutdown, uint* pdwExecuteDelay) { throw new NotImplementedException("issue 8"); }
    internal static bool jph(int hSettings, sbyte* pLogonJob, sbyte* pLogoffJob, bool bExecuteOnLogon, bool bExecuteOnUnlock, bool bExecuteOnLogoff, bool bExecuteOnLock, bool bExecuteOnShutdown, uint dwExecuteDelay) { throw new NotImplementedException("issue 8"); }
    internal static bool iuk(TGUIProp* e, sbyte* pXMLCtrlPad, sbyte* pUserName, bool bShowGauge, bool bDummy) { throw new NotImplementedException("issue 8"); }
    internal static bool ium(TGUIProp* e, sbyte* pXMLCtrlPad, bool bShowGauge, bool bOverwrite, uint dwOption, bool bDummy, uint dwFlags, uint dwReserved) { throw new NotImplementedException("issue 8"); }
    internal static void jdl(int hDesign) { throw new NotImplementedException("issue 8"); }
    internal static sbyte* aqu(au* pString) { throw new NotImplementedException("issue 8"); }
    internal static void su(NativeAssignableStruct* pLeft, NativeAssignableStruct* pRight) { throw new NotImplementedException("issue 8"); }
    internal static void tp(NativeCharStruct* pLeft, NativeCharStruct* pRight) { throw new NotImplementedException("issue 8"); }
    internal static void afo(NativeNodeLinkA* pFirst, NativeNodeLinkA* pSecond) { throw new NotImplementedException("issue 8"); }
    internal static void agx(void* pFirst, NativeNodeLinkB* pSecond) { throw new NotImplementedException("issue 8"); }
}
