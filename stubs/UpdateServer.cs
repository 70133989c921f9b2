// Stand-in for the update server: the latest version is read from a feed whose address is the
// setting "UpdateFeed" (a file path or file:// address here; nothing goes over the network). The
// feed holds the version number, e.g. "1.2.0.0".
using System;
using System.IO;

internal unsafe partial class Module1
{
    /// <summary>The latest version the feed names, or null when there is no readable feed.</summary>
    internal static Version LSQueryLatestVersion(TLSOwner* pLSOwner)
    {
        string feed = LSGetSetting(pLSOwner, "UpdateFeed", null);
        Uri uri;
        Version latest = null;
        if (feed != null && Uri.TryCreate(feed, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath))
        {
            Version.TryParse(File.ReadAllText(uri.LocalPath).Trim(), out latest);
        }
        return latest;
    }
}
