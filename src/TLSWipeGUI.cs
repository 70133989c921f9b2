/// <summary>State of the wipe's tray GUI handed to the wipe run.</summary>
public struct TLSWipeGUI
{
    public int dwFlags;
}
