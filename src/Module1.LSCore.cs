/*
 * Supplies C-style memory and string helpers over unmanaged memory, a table that maps int handles
 * to managed objects, growable pointer lists, a reference-counted owner with a key=value settings
 * file, and texts read from an embedded resource. The owner's native struct holds only a handle
 * into g_Handles, and its managed data (product id, user, settings) is fetched through
 * GetOwnerData. CreateLSOwner records the GUI thread for LSSleep and loads the settings that
 * LSGetSetting, LSSetSetting and the XLS_ text functions read. Strings from LSStrDup are the
 * caller's to LSFree, while pointers from XLS_Text stay in a cache for the rest of the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The LS core: C runtime, lists, the owner, the settings file and the texts.
/// </summary>
internal unsafe partial class Module1
{
    /*  Notify thread: a second start asks the running one to show itself  */
    internal static bool g_bDoShowNormal;

    /// <summary>
    /// Set by CreateLSOwner; until then it is null, so LSSleep never pumps messages and just
    /// blocks.
    /// </summary>
    private static Thread g_UIThread;
    /// <summary>
    /// Shared by every FLS_GetRandom call, which locks it because Random is not thread-safe.
    /// </summary>
    private static readonly Random g_Random = new Random();
    /// <summary>
    /// Slot 0 holds null so that handle 0 never names an object: a zeroed struct field reads as no
    /// handle. Freed slots are nulled and never reused, so the list only grows.
    /// </summary>
    private static readonly List<object> g_Handles = new List<object> { null };
    /// <summary>
    /// Stays null until the first LSGetText call reads the texts resource.
    /// </summary>
    private static Dictionary<string, string> g_Texts;
    /// <summary>
    /// Maps each text to its unmanaged copy; the copies are never freed, which keeps the returned
    /// pointers valid.
    /// </summary>
    private static readonly Dictionary<string, IntPtr> g_TextCache = new Dictionary<string, IntPtr>();

    /*  C runtime  */

    /// <summary>Allocates dwSize bytes, all zero.</summary>
    internal static void* LSAlloc(uint dwSize)
    {
        // Asking for at least one byte means LSAlloc(0) still returns a real block that LSFree can
        // release.
        void* p = (void*)Marshal.AllocHGlobal((IntPtr)Math.Max(1u, dwSize));
        // AllocHGlobal does not clear memory, so the requested bytes are zeroed here; callers rely
        // on this for empty structs and string terminators.
        memset(p, 0, dwSize);
        return p;
    }

    internal static void LSFree(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }
    }

    internal static void delete(void* p)
    {
        LSFree(p);
    }

    /// <summary>
    /// The size is ignored; both overloads just release through LSFree.
    /// </summary>
    internal static void delete(void* p, uint dwSize)
    {
        LSFree(p);
    }

    internal static uint strlen(sbyte* pStr)
    {
        uint n = 0;
        // Reads up to the first zero byte, so the string must be terminated.
        while (pStr[n] != 0)
        {
            n++;
        }
        return n;
    }

    internal static sbyte* strcpy(sbyte* pDst, sbyte* pSrc)
    {
        uint i = 0;
        // The do-while also copies the terminator, so pDst needs strlen(pSrc) + 1 bytes: "ab"
        // copies three.
        do
        {
            pDst[i] = pSrc[i];
        }
        while (pSrc[i++] != 0);
        return pDst;
    }

    internal static void* memset(void* p, int iValue, uint dwSize)
    {
        for (uint i = 0; i < dwSize; i++)
        {
            ((byte*)p)[i] = (byte)iValue;
        }
        return p;
    }

    internal static void* memcpy(void* pDst, void* pSrc, uint dwSize)
    {
        // Buffer.MemoryCopy takes the source first, the reverse of memcpy's order.
        Buffer.MemoryCopy(pSrc, pDst, dwSize, dwSize);
        return pDst;
    }

    /// <summary>Compares two C strings without regard to case: below, equal or above zero.</summary>
    internal static int _stricmp(sbyte* pStr1, sbyte* pStr2)
    {
        for (uint i = 0; ; i++)
        {
            // Each byte is lowered as a Latin-1 char; the loop ends at the first difference or
            // when both strings end together. "abc" against "ABD" stops at index 2 and returns 'c'
            // - 'd' = -1.
            int c1 = char.ToLowerInvariant((char)(byte)pStr1[i]);
            int c2 = char.ToLowerInvariant((char)(byte)pStr2[i]);
            if (c1 != c2 || c1 == 0)
            {
                return c1 - c2;
            }
        }
    }

    /// <summary>A random number from 0 to dwRange - 1.</summary>
    internal static uint FLS_GetRandom(uint dwRange)
    {
        lock (g_Random)
        {
            // Random.Next(n) gives 0 to n - 1; a range of 0 returns 0 rather than calling Next.
            // dwRange must fit in an int.
            return dwRange == 0 ? 0 : (uint)g_Random.Next((int)dwRange);
        }
    }

    /// <summary>Waits dwMilliseconds; on the GUI thread the window messages go on meanwhile.</summary>
    internal static void LSSleep(uint dwMilliseconds)
    {
        // Threads other than the GUI thread simply block.
        if (Thread.CurrentThread != g_UIThread)
        {
            Thread.Sleep((int)dwMilliseconds);
            return;
        }
        // The GUI thread pumps messages about every 5 ms until the deadline; even 0 ms runs
        // DoEvents once.
        DateTime tEnd = DateTime.UtcNow.AddMilliseconds(dwMilliseconds);
        do
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
        while (DateTime.UtcNow < tEnd);
    }

    /// <summary>A copy of s in LSAlloc memory (ANSI); null for null.</summary>
    internal static sbyte* LSStrDup(string s)
    {
        if (s == null)
        {
            return null;
        }
        // The bytes follow Encoding.Default, the same encoding LSString's sbyte constructor reads
        // back.
        byte[] a = Encoding.Default.GetBytes(s);
        // The extra byte is the terminator, already zero because LSAlloc clears the block.
        sbyte* p = (sbyte*)LSAlloc((uint)a.Length + 1);
        Marshal.Copy(a, 0, (IntPtr)p, a.Length);
        return p;
    }

    internal static string LSString(sbyte* p)
    {
        return p == null ? null : new string(p);
    }

    /*  Handle table: int handles stored in the native structs  */

    internal static int LSHandleAdd(object o)
    {
        lock (g_Handles)
        {
            g_Handles.Add(o);
            // The new slot's index is the handle, so the first handle given out is 1.
            return g_Handles.Count - 1;
        }
    }

    internal static object LSHandleGet(int h)
    {
        lock (g_Handles)
        {
            // A handle out of range, or one already freed, yields null.
            return h > 0 && h < g_Handles.Count ? g_Handles[h] : null;
        }
    }

    internal static void LSHandleFree(int h)
    {
        lock (g_Handles)
        {
            if (h > 0 && h < g_Handles.Count)
            {
                // The slot is nulled rather than removed so every other handle keeps its index.
                g_Handles[h] = null;
            }
        }
    }

    /*  Lists  */

    internal static TLSList* CreateLSList()
    {
        // A zeroed struct is an empty list: count 0, capacity 0, no item array.
        return (TLSList*)LSAlloc((uint)sizeof(TLSList));
    }

    internal static void LSListAdd(TLSList* pList, void* pItem)
    {
        if (pList->dwCount == pList->dwCapacity)
        {
            // Capacity doubles from 8: adding the ninth item copies the eight pointers into a new
            // array of 16 and frees the old one.
            uint dwNew = pList->dwCapacity == 0 ? 8 : pList->dwCapacity * 2;
            void** ppNew = (void**)LSAlloc(dwNew * (uint)sizeof(void*));
            if (pList->ppItems != null)
            {
                memcpy(ppNew, pList->ppItems, pList->dwCount * (uint)sizeof(void*));
                LSFree(pList->ppItems);
            }
            pList->ppItems = ppNew;
            pList->dwCapacity = dwNew;
        }
        pList->ppItems[pList->dwCount++] = pItem;
    }

    /// <summary>Takes item dwIndex out of the list and returns it (the caller frees it).</summary>
    internal static void* LSListRemove(TLSList* pList, uint dwIndex)
    {
        // dwIndex must be below the count. Later items shift down one place: removing index 1 from
        // [a, b, c] leaves [a, c] with count 2; the capacity stays.
        void* pItem = pList->ppItems[dwIndex];
        for (uint i = dwIndex; i + 1 < pList->dwCount; i++)
        {
            pList->ppItems[i] = pList->ppItems[i + 1];
        }
        pList->dwCount--;
        return pItem;
    }

    internal static uint LSListCount(TLSList* pList)
    {
        // A null list counts as empty.
        return pList == null ? 0 : pList->dwCount;
    }

    internal static void* LSListItem(TLSList* pList, uint dwIndex)
    {
        // A null list or an index past the end yields null.
        return pList == null || dwIndex >= pList->dwCount ? null : pList->ppItems[dwIndex];
    }

    /// <summary>Frees every item with LSFree, then the list; bOwnItems false keeps the items.</summary>
    internal static void DestroyLSList(TLSList* pList, bool bOwnItems)
    {
        if (pList == null)
        {
            return;
        }
        // With bOwnItems false the loop never runs and only the array and the list are freed.
        for (uint i = 0; bOwnItems && i < pList->dwCount; i++)
        {
            LSFree(pList->ppItems[i]);
        }
        LSFree(pList->ppItems);
        LSFree(pList);
    }

    internal static TLSStringList* CreateLSStringList()
    {
        // The string list goes through the generic list functions by pointer cast.
        return (TLSStringList*)CreateLSList();
    }

    /// <summary>Adds a copy of the string.</summary>
    internal static void LSStringListAdd(TLSStringList* pList, string s)
    {
        LSListAdd(&pList->List, LSStrDup(s));
    }

    /// <summary>The i-th string of the list.</summary>
    internal static sbyte* LSStringListItem(TLSStringList* pList, uint dwIndex)
    {
        return (sbyte*)LSListItem((TLSList*)pList, dwIndex);
    }

    internal static void DestroyLSStringList(TLSStringList* pList)
    {
        // The items are LSStrDup copies, so they are freed with the list.
        DestroyLSList((TLSList*)pList, true);
    }

    internal static void DestroyFile(TLSFile* pFile)
    {
        LSFree(pFile);
    }

    /*  Owner  */

    /// <summary>What the owner holds besides its native fields.</summary>
    internal class TLSOwnerData
    {
        public string ProductID;
        public string UserName;
        public string SettingsFile;
        public Dictionary<string, string> Settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>The program's owner, made by its start: product id, user and settings.</summary>
    internal static TLSOwner* CreateLSOwner(string productID)
    {
        // The thread that creates the owner becomes the GUI thread for LSSleep.
        g_UIThread = Thread.CurrentThread;
        TLSOwner* pOwner = (TLSOwner*)LSAlloc((uint)sizeof(TLSOwner));
        TLSOwnerData data = new TLSOwnerData();
        data.ProductID = productID;
        data.UserName = Environment.UserName;
        // Product id "X" gives LS\X.ini under the user's application data folder.
        data.SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LS", productID + ".ini");
        LSLoadSettings(data);
        // The creator holds the first reference, given back by one FreeLSOwner or LSOwnerRelease
        // call.
        pOwner->iRefCount = 1;
        // Managed data cannot live in the native struct, so it is reached through a handle.
        pOwner->hData = LSHandleAdd(data);
        return pOwner;
    }

    internal static TLSOwnerData GetOwnerData(TLSOwner* pOwner)
    {
        return pOwner == null ? null : (TLSOwnerData)LSHandleGet(pOwner->hData);
    }

    /// <summary>Takes a reference on the owner.</summary>
    internal static void LSOwnerAddRef(TLSOwner* pOwner)
    {
        Interlocked.Increment(ref pOwner->iRefCount);
    }

    /// <summary>Gives a reference back; the last one frees the owner.</summary>
    internal static void LSOwnerRelease(TLSOwner* pOwner)
    {
        // Release and free are the same operation: both drop one reference.
        FreeLSOwner(pOwner);
    }

    internal static void FreeLSOwner(TLSOwner* pOwner)
    {
        // Only the call that takes the count to zero frees anything: after one AddRef the count is
        // 2, the first release leaves 1, the second frees handle and memory.
        if (pOwner != null && Interlocked.Decrement(ref pOwner->iRefCount) == 0)
        {
            LSHandleFree(pOwner->hData);
            LSFree(pOwner);
        }
    }

    internal static sbyte* LSGetProductID(TLSOwner* pOwner)
    {
        TLSOwnerData data = GetOwnerData(pOwner);
        // The copy belongs to the caller; without owner data it is an empty string.
        return LSStrDup(data != null ? data.ProductID : "");
    }

    /// <summary>The owner's user, or the one logged on when there is no owner.</summary>
    internal static string LSOwnerUserName(TLSOwner* pOwner)
    {
        TLSOwnerData data = GetOwnerData(pOwner);
        return data != null ? data.UserName : Environment.UserName;
    }

    internal static sbyte* LSGetUserName(TLSOwner* pOwner)
    {
        return LSStrDup(LSOwnerUserName(pOwner));
    }

    /*  Settings: one plain "key=value" file per program under the user's config folder  */

    private static void LSLoadSettings(TLSOwnerData data)
    {
        data.Settings.Clear();
        if (File.Exists(data.SettingsFile))
        {
            foreach (string line in File.ReadAllLines(data.SettingsFile))
            {
                // The split is at the first '=', so values may contain '='; lines with no '=' or
                // starting with '=' are skipped. The key is trimmed but the value is not: "Options
                // = 3" stores " 3", which int.TryParse still reads as 3.
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    // A later duplicate key overwrites an earlier one, and keys match without
                    // regard to case.
                    data.Settings[line.Substring(0, i).Trim()] = line.Substring(i + 1);
                }
            }
        }
    }

    internal static string LSGetSetting(TLSOwner* pOwner, string key, string def)
    {
        TLSOwnerData data = GetOwnerData(pOwner);
        string value;
        if (data != null && data.Settings.TryGetValue(key, out value))
        {
            return value;
        }
        return def;
    }

    internal static int LSGetSettingInt(TLSOwner* pOwner, string key, int def)
    {
        int value;
        // A missing or non-numeric value gives def.
        return int.TryParse(LSGetSetting(pOwner, key, null), out value) ? value : def;
    }

    /// <summary>Stores the value and writes the settings file at once; null removes the key.</summary>
    internal static void LSSetSetting(TLSOwner* pOwner, string key, string value)
    {
        TLSOwnerData data = GetOwnerData(pOwner);
        if (data == null)
        {
            return;
        }
        if (value == null)
        {
            data.Settings.Remove(key);
        }
        else
        {
            // Line breaks become spaces so each setting stays on one line and reloads intact.
            data.Settings[key] = value.Replace("\r", " ").Replace("\n", " ");
        }
        // The whole file is rewritten on every change, with lines sorted without regard to case.
        Directory.CreateDirectory(Path.GetDirectoryName(data.SettingsFile));
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> kv in data.Settings)
        {
            lines.Add(kv.Key + "=" + kv.Value);
        }
        lines.Sort(StringComparer.OrdinalIgnoreCase);
        File.WriteAllLines(data.SettingsFile, lines.ToArray());
    }

    /// <summary>Fills the user config from the settings.</summary>
    internal static void LSLoadUserConfig(TLSOwner* pOwner, TLSUserConfig* pConfig)
    {
        // Missing keys default to 1 for Options and 0 for the flags; the byte casts keep only the
        // low byte, so 256 becomes 0.
        pConfig->pdwOpt = LSGetSettingInt(pOwner, "Options", 1);
        pConfig->bOnTop = (byte)LSGetSettingInt(pOwner, "OnTop", 0);
        pConfig->bChkUpdate = (byte)LSGetSettingInt(pOwner, "CheckUpdate", 0);
        pConfig->bTrayMode = (byte)LSGetSettingInt(pOwner, "TrayMode", 0);
        pConfig->bAutostart = (byte)LSGetSettingInt(pOwner, "Autostart", 0);
    }

    internal static void LSSaveUserConfig(TLSOwner* pOwner, TLSUserConfig* pConfig)
    {
        // Each of the five calls rewrites the settings file on its own.
        LSSetSetting(pOwner, "Options", pConfig->pdwOpt.ToString());
        LSSetSetting(pOwner, "OnTop", pConfig->bOnTop.ToString());
        LSSetSetting(pOwner, "CheckUpdate", pConfig->bChkUpdate.ToString());
        LSSetSetting(pOwner, "TrayMode", pConfig->bTrayMode.ToString());
        LSSetSetting(pOwner, "Autostart", pConfig->bAutostart.ToString());
    }

    /*  Texts: LSTexts.txt, shipped in the library; links are settings that default to it  */

    /// <summary>The text KEY of the texts file, or the key itself when it is missing.</summary>
    internal static string LSGetText(string key)
    {
        if (g_Texts == null)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            using (Stream s = typeof(Module1).Assembly.GetManifestResourceStream("LSTexts.txt"))
            using (StreamReader r = new StreamReader(s, Encoding.UTF8))
            {
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    int i = line.IndexOf('=');
                    // Lines starting with '#' are skipped, and a literal backslash-n in a value
                    // becomes a line break; unlike settings, keys are not trimmed.
                    if (i > 0 && !line.StartsWith("#"))
                    {
                        texts[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
                    }
                }
            }
            g_Texts = texts;
        }
        string value;
        // A missing key comes back unchanged, so an unknown "BTN_PAUSE" shows as that word.
        return g_Texts.TryGetValue(key, out value) ? value : key;
    }

    /// <summary>The text as a C string that stays valid for the whole run.</summary>
    internal static sbyte* XLS_Text(TLSOwner* pOwner, string key)
    {
        // Only keys starting with "LINK_" can be overridden by a setting of the same name; the
        // resource text is the default.
        return LSTextCache(key.StartsWith("LINK_") ? LSGetSetting(pOwner, key, LSGetText(key)) : LSGetText(key));
    }

    internal static sbyte* XLS_BTN_PAUSE(TLSOwner* pOwner) { return XLS_Text(pOwner, "BTN_PAUSE"); }
    internal static sbyte* XLS_BTN_FORTFAHREN(TLSOwner* pOwner) { return XLS_Text(pOwner, "BTN_CONTINUE"); }
    internal static sbyte* XLS_TXT_PW_HIDE(TLSOwner* pOwner) { return XLS_Text(pOwner, "TXT_PW_HIDE"); }
    internal static sbyte* XLS_TXT_PW_IN_PLAIN(TLSOwner* pOwner) { return XLS_Text(pOwner, "TXT_PW_IN_PLAIN"); }
    internal static sbyte* XLS_TXT_BZN_SHAREDDRIVE(TLSOwner* pOwner) { return XLS_Text(pOwner, "TXT_BZN_SHAREDDRIVE"); }
    internal static sbyte* XLS_TXT_BALLOONTIP_TEXT(TLSOwner* pOwner) { return XLS_Text(pOwner, "TXT_BALLOONTIP_TEXT"); }
    internal static sbyte* XLS_TXT_JUSTFORREGVERSIONS(TLSOwner* pOwner) { return XLS_Text(pOwner, "TXT_JUSTFORREGVERSIONS"); }
    internal static sbyte* XLS_TXT_FACEBOOKLINK(TLSOwner* pOwner) { return XLS_Text(pOwner, "LINK_FACEBOOK"); }
    internal static sbyte* XLS_TXT_TWITTERLINK(TLSOwner* pOwner) { return XLS_Text(pOwner, "LINK_TWITTER"); }
    internal static sbyte* XLS_TXT_NEWSLETTERLINK(TLSOwner* pOwner) { return XLS_Text(pOwner, "LINK_NEWSLETTER"); }
    /// <summary>
    /// iOption is not used; every option gives the same link.
    /// </summary>
    internal static sbyte* XLS_TXT_REGISTRATIONSPAGE(TLSOwner* pOwner, int iOption) { return XLS_Text(pOwner, "LINK_REGISTRATION"); }
    /// <summary>
    /// iOption is not used here either.
    /// </summary>
    internal static sbyte* XLS_MAIL_Support(TLSOwner* pOwner, int iOption) { return XLS_Text(pOwner, "LINK_SUPPORTMAIL"); }

    /// <summary>The program's information page; pTopic, when given, is appended as an anchor.</summary>
    internal static sbyte* XLS_PROGRAM_INFO_URL(TLSOwner* pOwner, sbyte* pTopic)
    {
        string url = LSString(XLS_Text(pOwner, "LINK_PROGRAMINFO"));
        // A topic T gives the link followed by "#T"; each distinct result gets its own cache
        // entry.
        return LSTextCache(pTopic == null ? url : url + "#" + LSString(pTopic));
    }

    private static sbyte* LSTextCache(string text)
    {
        lock (g_TextCache)
        {
            IntPtr p;
            // An equal text returns the same pointer, so each distinct string is copied once.
            if (!g_TextCache.TryGetValue(text, out p))
            {
                p = (IntPtr)LSStrDup(text);
                g_TextCache[text] = p;
            }
            return (sbyte*)p;
        }
    }
}
