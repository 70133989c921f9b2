using System.Runtime.InteropServices;

/// <summary>How a dialog ended, and the events passed to the settings functions.</summary>
public enum tag_TLSEvent
{
    LST_NONE = 0,
    LST_OK = 1,
    XLS_OkEV = LST_OK,
    evntContinue = LST_OK,
    EVT_DPCONFIG = 2,
    LST_CANCEL = 3,
    XLS_CancelEV = LST_CANCEL,
    evntCancel = LST_CANCEL,
    Cancel = LST_CANCEL,
    EVT_DPABORT = 4,
    EVT_TEMPLATELOAD = 5,
    EVT_TEMPLATESAVE = 6,
    Yes = 7,
    No = 8,
    YesToAll = 9,
    NoToAll = 10
}

/// <summary>Message shown by GUIErrorMsg / GUIYesNoAll and the answer written back.</summary>
[StructLayout(LayoutKind.Explicit, Size = 1560)]
public unsafe struct TLSErrorInf
{
    [FieldOffset(0)] public uint dwType;
    [FieldOffset(4)] public int iAnswer;
    [FieldOffset(16)] public fixed sbyte m_pUser[513];
    [FieldOffset(529)] public fixed sbyte m_pErrID[1027];
    [FieldOffset(1556)] public byte bShowDPBead;
}

/// <summary>One entry of the list GUIDlgListview offers.</summary>
[StructLayout(LayoutKind.Explicit, Size = 520)]
public unsafe struct tag_TLSSelFil
{
    [FieldOffset(0)] public fixed sbyte szName[260];
    [FieldOffset(260)] public fixed sbyte szInfo[260];
}
