using System.Runtime.InteropServices;

// Native structs of the LS library. Explicit layouts keep every byte offset that the files read
// raw in step with the named fields (a value set under one name is read under the other).

public struct HWND__
{
}

/// <summary>Program owner: one per program, reference counted (LSOwnerAddRef/LSOwnerRelease, FreeLSOwner).</summary>
[StructLayout(LayoutKind.Explicit, Size = 3120)]
public unsafe struct TLSOwner
{
    [FieldOffset(0)] public int iRefCount;
    [FieldOffset(4)] public int hData;          // index of the owner's managed data in Module1
    [FieldOffset(13)] public byte bLSDebug;
    [FieldOffset(28)] public HWND__* hWindow;
    [FieldOffset(40)] public HWND__* hWndForeground;
    [FieldOffset(48)] public HWND__* hWndGauge;
    [FieldOffset(56)] public HWND__* hWndHwnd;
    [FieldOffset(64)] public byte boSARAH;
    [FieldOffset(109)] public byte bAbortAll;
    [FieldOffset(3116)] public int iCompilation;
}

[StructLayout(LayoutKind.Explicit, Size = 128)]
public struct TLSUserConfig
{
    [FieldOffset(72)] public int pdwOpt;        // bit 0: homepage link allowed
    [FieldOffset(76)] public byte bOnTop;
    [FieldOffset(77)] public byte bChkUpdate;
    [FieldOffset(78)] public byte bTrayMode;
    [FieldOffset(79)] public byte bAutostart;
}

/// <summary>Colour scheme of a skin: handle (index into the handle table) and flag word.</summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct APMGUIDesign
{
    [FieldOffset(0)] public int hDesign;
    [FieldOffset(4)] public int dwFlags;
}

[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct TLSSkin
{
    [FieldOffset(0)] public APMGUIDesign GUIDesign;
}

[StructLayout(LayoutKind.Explicit, Size = 6232)]
public struct TGUIProp
{
    [FieldOffset(467)] public byte bLoadTS;
    [FieldOffset(1101)] public byte szBuffer;
    [FieldOffset(6228)] public int hSettings;
}

/// <summary>List of item pointers.</summary>
public unsafe struct TLSList
{
    public uint dwCount;
    public uint dwCapacity;
    public void** ppItems;
}

/// <summary>List of C strings owned by the list; starts with a TLSList.</summary>
public struct TLSStringList
{
    public TLSList List;
}

public struct TLSFile
{
    public int hFile;
}

public struct TLSErrHandler
{
    public int dwLastError;
}

public struct TLSTools
{
    public int dwFlags;
}
