using System;
using System.Runtime.InteropServices;

// Native structs of the SharedDrive engine. Every offset that the files read raw is a named field.

[StructLayout(LayoutKind.Explicit, Size = 2600)]
public unsafe struct TSharedDrive
{
    [FieldOffset(0)] public byte bSharedDriveRec;
    [FieldOffset(1)] public byte bAutoPaste;
    [FieldOffset(2)] public byte bClosed;
    [FieldOffset(3)] public byte bChangeEvent;      // 1: files of an open drive changed (set by the change event)
    [FieldOffset(4)] public uint dwHandle;
    [FieldOffset(8)] public int hCrypter;
    [FieldOffset(16)] public TLSUserConfig LSUserConfig;
    [FieldOffset(144)] public TLSOwner* pLSOwner;   // bound by SDUpdateTree
    [FieldOffset(152)] public TLSList* pTVFIDList;  // the form's drive items, bound by SDUpdateTree
    [FieldOffset(2584)] public int hGUI;
}

[StructLayout(LayoutKind.Explicit, Size = 1680)]
public unsafe struct TDDSessionInfo
{
    [FieldOffset(7)] public byte bOnAction;
    [FieldOffset(8)] public byte bAction;
    [FieldOffset(23)] public byte bLocked;
    [FieldOffset(124)] public int hChangeEvent;     // watcher of the working folder (handle)
    [FieldOffset(128)] public int iReserved2;
    [FieldOffset(136)] public byte bCryptValid;
    [FieldOffset(652)] public fixed sbyte szInfo[768];
    [FieldOffset(1420)] public fixed sbyte szUserLocked[256];
}

/// <summary>Tree item of a drive (see InitDriveItem); the key string at 1033 is the container path.</summary>
[StructLayout(LayoutKind.Explicit, Size = 1816)]
public unsafe struct PDriveItem
{
    [FieldOffset(9)] public fixed sbyte szName[256];
    [FieldOffset(1033)] public fixed sbyte szKey[256];
    [FieldOffset(1296)] public TDDSessionInfo* pSessionInfo;
}

/// <summary>List item of a file or folder (see InitExplorerItem).</summary>
[StructLayout(LayoutKind.Explicit, Size = 2144)]
public unsafe struct PAPMExplorerItem
{
    [FieldOffset(0)] public byte bValid;
    [FieldOffset(1)] public byte bFolder;
    [FieldOffset(3)] public fixed sbyte szName[256];
    [FieldOffset(771)] public fixed sbyte szPath[511];
    [FieldOffset(1794)] public fixed sbyte szModified[65];
    [FieldOffset(2128)] public long qwSize;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
public struct TLSCryptAPI
{
    [FieldOffset(0)] public int hCrypt;
}

[StructLayout(LayoutKind.Explicit, Size = 2448)]
public struct tag_TLSRestoreDDriveInt
{
    [FieldOffset(2436)] public TLSCryptAPI CryptAPI;
}

[StructLayout(LayoutKind.Explicit, Size = 2448)]
public unsafe struct TLSRestoreDDrive
{
    [FieldOffset(0)] public tag_TLSRestoreDDriveInt Int;
    [FieldOffset(4)] public byte bKeepBackup;       // keep the current container as a backup first
    [FieldOffset(8)] public fixed sbyte szContainer[256];
    [FieldOffset(264)] public fixed sbyte szBackup[256];
}

[StructLayout(LayoutKind.Explicit, Size = 4624)]
public unsafe struct TAPMLogonSAFE
{
    [FieldOffset(1348)] public fixed sbyte szLogonSAFE[3272];
    [FieldOffset(4620)] public int dwUserType;
}

[StructLayout(LayoutKind.Explicit, Size = 4072)]
public unsafe struct TAPMLogonAccounts
{
    public const int AccountSize = 1284;
    [FieldOffset(2784)] public fixed sbyte szAccount[AccountSize];  // "client\user"
    [FieldOffset(4068)] public int dwFlags;
}

/// <summary>Record of a deleted file found by a drive scan.</summary>
[StructLayout(LayoutKind.Explicit, Size = 832)]
public struct TDeletedFileInfo
{
}

[StructLayout(LayoutKind.Explicit, Size = 532)]
public struct TSharedDriveModifyThr
{
    [FieldOffset(0)] public int iReserved;
}

[StructLayout(LayoutKind.Explicit, Size = 580)]
public struct TSharedDriveSessionThr
{
    [FieldOffset(0)] public int iReserved;
}

[StructLayout(LayoutKind.Explicit, Size = 844)]
public struct TDDriveWatchThread
{
    [FieldOffset(0)] public int iReserved;
}

public struct TSharedDriveDrag
{
    public int iReserved;
}

/// <summary>Copy/cut/paste state of the file tools.</summary>
public struct TZenritorTools
{
    public int hClipboard;      // the copied or cut paths (handle)
    public byte bCut;
}

public struct TShellAPI
{
    public int iReserved;
}

public struct _ITEMIDLIST
{
    public ushort cb;
}

public struct IShellFolder
{
    public int iReserved;
}

[StructLayout(LayoutKind.Explicit, Size = 520)]
public unsafe struct tag_TLSLngFil
{
    [FieldOffset(0)] public fixed sbyte szName[520];
}

// Managed tags of the tree and list nodes.

public unsafe class TSharedDriveItem
{
    public PDriveItem* pDriveItem;
}

public unsafe class TSSOSafeItem
{
    public bool bValid;
    public TAPMLogonSAFE* pAPMLogonSAFE;
}

public unsafe class TABYLogonAccountsItem
{
    public bool bValid;
    public TAPMLogonAccounts* pAPMLogonAccounts;
}

/// <summary>Tag of an OLE tree node; it holds no native memory, so disposing it frees nothing.</summary>
public class TABYOLEItem : IDisposable
{
    public void Dispose()
    {
    }
}

/// <summary>Tag of a wipe-internet tree node; it holds no native memory, so disposing it frees nothing.</summary>
public class TABYWipeInternetItem : IDisposable
{
    public void Dispose()
    {
    }
}

/// <summary>Tag of a deleted-file row: owns its 832-byte record until disposed.</summary>
public unsafe class TDeletedFileInfoItem : IDisposable
{
    public TDeletedFileInfo* pDeletedFileInfo;

    public void Dispose()
    {
        if (pDeletedFileInfo != null)
        {
            Module1.delete(pDeletedFileInfo, 832u);
        }
        pDeletedFileInfo = null;
    }
}
