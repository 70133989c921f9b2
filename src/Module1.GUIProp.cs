using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// The settings behind a TGUIProp. Its hSettings is the data handle of the owner it was made
/// for (TLSOwner.hData), so these functions read and write that owner's settings file: the logon
/// job settings, the settings templates (XML) and the client part of the logon accounts.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// Replaces the client in every logon account of this node and below: "SRC\user" becomes
    /// "TRG\user" (the client compared without regard to case). An account whose new name does not
    /// fit its field keeps the old one and sets *pbError, which is never cleared here.
    /// </summary>
    internal static void GUIReplaceClientInNode(TGUIProp* e, TreeNode pNode, sbyte* pSrcClient, sbyte* pTrgClient, bool* pbError)
    {
        TABYLogonAccountsItem pItem = (TABYLogonAccountsItem)pNode.Tag;
        if (pItem != null && pItem.bValid && pItem.pAPMLogonAccounts != null)
        {
            sbyte* pAccount = pItem.pAPMLogonAccounts->szAccount;
            string account = LSString(pAccount);
            string src = LSString(pSrcClient) + "\\";
            if (account.StartsWith(src, StringComparison.OrdinalIgnoreCase))
            {
                sbyte* pNew = LSStrDup(LSString(pTrgClient) + "\\" + account.Substring(src.Length));
                if (strlen(pNew) < TAPMLogonAccounts.AccountSize)
                {
                    strcpy(pAccount, pNew);
                }
                else
                {
                    *pbError = true;
                }
                LSFree(pNew);
            }
        }
        foreach (TreeNode childNode in pNode.Nodes)
        {
            GUIReplaceClientInNode(e, childNode, pSrcClient, pTrgClient, pbError);
        }
    }

    /// <summary>
    /// True for an account the logon jobs leave out: the setting LogonJobExcluded lists them,
    /// separated by ';', compared without regard to case.
    /// </summary>
    internal static bool GUIIsLogonJobExcluded(int hSettings, sbyte* pAccount)
    {
        string account = LSString(pAccount);
        foreach (string excluded in GUIGetSetting(hSettings, "LogonJobExcluded", "").Split(';'))
        {
            if (string.Equals(excluded.Trim(), account, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>True when the settings mark this machine as a terminal server (TSServer not 0).</summary>
    internal static bool GUIIsTSServer(int hSettings)
    {
        return GUIGetSettingInt(hSettings, "TSServer", 0) != 0;
    }

    /// <summary>
    /// Reads the logon job settings; unset ones read as empty jobs, false and no delay. The job
    /// buffers must hold the stored command lines (strcpy). False when the handle names no settings.
    /// </summary>
    internal static bool GUIGetLogonJobSettings(int hSettings, sbyte* pLogonJob, sbyte* pLogoffJob, bool* pbExecuteOnLogon, bool* pbExecuteOnUnlock, bool* pbExecuteOnLogoff, bool* pbExecuteOnLock, bool* pbExecuteOnShutdown, uint* pdwExecuteDelay)
    {
        if ((LSHandleGet(hSettings) as TLSOwnerData) == null)
        {
            return false;
        }
        sbyte* pJob = LSStrDup(GUIGetSetting(hSettings, "LogonJob", ""));
        strcpy(pLogonJob, pJob);
        LSFree(pJob);
        pJob = LSStrDup(GUIGetSetting(hSettings, "LogoffJob", ""));
        strcpy(pLogoffJob, pJob);
        LSFree(pJob);
        *pbExecuteOnLogon = GUIGetSettingInt(hSettings, "LogonJobOnLogon", 0) != 0;
        *pbExecuteOnUnlock = GUIGetSettingInt(hSettings, "LogonJobOnUnlock", 0) != 0;
        *pbExecuteOnLogoff = GUIGetSettingInt(hSettings, "LogonJobOnLogoff", 0) != 0;
        *pbExecuteOnLock = GUIGetSettingInt(hSettings, "LogonJobOnLock", 0) != 0;
        *pbExecuteOnShutdown = GUIGetSettingInt(hSettings, "LogonJobOnShutdown", 0) != 0;
        *pdwExecuteDelay = (uint)GUIGetSettingInt(hSettings, "LogonJobDelay", 0);
        return true;
    }

    /// <summary>Stores the logon job settings read by GUIGetLogonJobSettings. False when the handle names no settings.</summary>
    internal static bool GUISetLogonJobSettings(int hSettings, sbyte* pLogonJob, sbyte* pLogoffJob, bool bExecuteOnLogon, bool bExecuteOnUnlock, bool bExecuteOnLogoff, bool bExecuteOnLock, bool bExecuteOnShutdown, uint dwExecuteDelay)
    {
        if ((LSHandleGet(hSettings) as TLSOwnerData) == null)
        {
            return false;
        }
        GUISetSetting(hSettings, "LogonJob", LSString(pLogonJob));
        GUISetSetting(hSettings, "LogoffJob", LSString(pLogoffJob));
        GUISetSetting(hSettings, "LogonJobOnLogon", bExecuteOnLogon ? "1" : "0");
        GUISetSetting(hSettings, "LogonJobOnUnlock", bExecuteOnUnlock ? "1" : "0");
        GUISetSetting(hSettings, "LogonJobOnLogoff", bExecuteOnLogoff ? "1" : "0");
        GUISetSetting(hSettings, "LogonJobOnLock", bExecuteOnLock ? "1" : "0");
        GUISetSetting(hSettings, "LogonJobOnShutdown", bExecuteOnShutdown ? "1" : "0");
        GUISetSetting(hSettings, "LogonJobDelay", dwExecuteDelay.ToString());
        return true;
    }

    /// <summary>
    /// The keys a settings template carries: the options LSShowSettings shows and the logon job
    /// settings (GUIGetLogonJobSettings/GUISetLogonJobSettings). The drive list, window state, "show next" answers and the opener's
    /// command stay with the user.
    /// </summary>
    private static readonly string[] g_aTemplateKeys = { "Options", "OnTop", "CheckUpdate", "Autostart", "WipePasses",
        "LogonJob", "LogoffJob", "LogonJobOnLogon", "LogonJobOnUnlock", "LogonJobOnLogoff", "LogonJobOnLock", "LogonJobOnShutdown", "LogonJobDelay" };

    private static bool GUIIsTemplateKey(string key)
    {
        return Array.Exists(g_aTemplateKeys, k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Writes the template settings (g_aTemplateKeys) to the XML file pXMLCtrlPad:
    /// &lt;Settings user="..."&gt; with one &lt;Setting key="..." value="..."/&gt; each. The export takes no time worth a gauge,
    /// so bShowGauge and bDummy change nothing. False when it cannot be written.
    /// </summary>
    internal static bool GUIExportSettingsXML(TGUIProp* e, sbyte* pXMLCtrlPad, sbyte* pUserName, bool bShowGauge, bool bDummy)
    {
        TLSOwnerData data = LSHandleGet(e->hSettings) as TLSOwnerData;
        if (data == null)
        {
            return false;
        }
        try
        {
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            using (XmlWriter w = XmlWriter.Create(LSString(pXMLCtrlPad), xmlSettings))
            {
                w.WriteStartElement("Settings");
                if (pUserName != null)
                {
                    w.WriteAttributeString("user", LSString(pUserName));
                }
                foreach (KeyValuePair<string, string> kv in data.Settings)
                {
                    if (!GUIIsTemplateKey(kv.Key))
                    {
                        continue;
                    }
                    w.WriteStartElement("Setting");
                    w.WriteAttributeString("key", kv.Key);
                    w.WriteAttributeString("value", kv.Value);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// Reads a template written by GUIExportSettingsXML into the settings, its template keys only (g_aTemplateKeys).
    /// bOverwrite false keeps the settings that are already set. The only caller passes no gauge,
    /// option or flags, so those change nothing.
    /// False when the file cannot be read or is no settings template.
    /// </summary>
    internal static bool GUIImportSettingsXML(TGUIProp* e, sbyte* pXMLCtrlPad, bool bShowGauge, bool bOverwrite, uint dwOption, bool bDummy, uint dwFlags, uint dwReserved)
    {
        TLSOwnerData data = LSHandleGet(e->hSettings) as TLSOwnerData;
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(LSString(pXMLCtrlPad));
        }
        catch (IOException)
        {
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            return false;
        }
        catch (XmlException)
        {
            return false;
        }
        if (data == null || doc.DocumentElement.Name != "Settings")
        {
            return false;
        }
        foreach (XmlElement setting in doc.DocumentElement.SelectNodes("Setting"))
        {
            string key = setting.GetAttribute("key");
            if (GUIIsTemplateKey(key) && (bOverwrite || !data.Settings.ContainsKey(key)))
            {
                GUISetSetting(e->hSettings, key, setting.GetAttribute("value"));
            }
        }
        return true;
    }

    /*  The owner's settings by its data handle: LSGetSetting/LSSetSetting look at nothing else  */

    private static string GUIGetSetting(int hSettings, string key, string def)
    {
        TLSOwner owner = default(TLSOwner);
        owner.hData = hSettings;
        return LSGetSetting(&owner, key, def);
    }

    private static int GUIGetSettingInt(int hSettings, string key, int def)
    {
        TLSOwner owner = default(TLSOwner);
        owner.hData = hSettings;
        return LSGetSettingInt(&owner, key, def);
    }

    private static void GUISetSetting(int hSettings, string key, string value)
    {
        TLSOwner owner = default(TLSOwner);
        owner.hData = hSettings;
        LSSetSetting(&owner, key, value);
    }
}
