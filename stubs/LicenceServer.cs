// Stand-in for the licence server that registration and trial checks ask: it refuses every request.
// No key is made, kept or accepted here.

internal unsafe partial class Module1
{
    /// <summary>Asks for a licence (bTrial: for the trial period); sReason says why it was refused.</summary>
    internal static bool LSAskLicenceServer(string sProductID, string sUser, bool bTrial, out string sReason)
    {
        sReason = LSGetText(bTrial ? "TXT_REG_TRIAL_REFUSED" : "TXT_REG_REFUSED");
        return false;
    }
}
