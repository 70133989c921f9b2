using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using SELVONOR;

/// <summary>
/// The SharedDrive containers. A container is a header (magic, salt, password check, the drive's
/// data key wrapped with the password key, IV of the content) followed by the drive's files as a
/// zip, encrypted with the data key by the cipher chosen when the drive was made (AES by default). A new password only wraps the data key again, so a drive
/// that is open while its password changes still locks with the key it was opened with.
/// </summary>
internal unsafe partial class Module1
{
    private const int SD_HEADERSIZE = 120;      /*  8 Magic, 16 Salt, 32 Check, 16 IV Key, 32 Key, 16 IV Inhalt  */
    private const int SD_ITERATIONS = 10000;
    private const int SD_MAXBACKUPS = 5;
    internal const uint SD_PASSWORDSIZE = 260;
    private static readonly byte[] g_SDMagic = Encoding.ASCII.GetBytes("LSSDRV01");
    /*  Byte 7 of the magic names the content cipher: '1' + index (setting "SymmSystem"; the cipher
        dialog LSChooseSymmSystem offers this table). The order stays, the containers rely on it.  */
    private static readonly string[] g_SDCiphers = { "AES", "Rijndael", "TripleDES" };

    /// <summary>The crypter behind hCrypter: the data keys of the unlocked containers.</summary>
    internal class TLSSymmCrypter
    {
        public Dictionary<string, byte[]> Keys = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
    }

    private static byte[] SDRandom(int iSize)
    {
        byte[] a = new byte[iSize];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(a);
        }
        return a;
    }

    /// <summary>Password key (KEK) and password check from the password and the salt.</summary>
    private static void SDDeriveKeys(sbyte* pPassword, byte[] salt, out byte[] kek, out byte[] check)
    {
        byte[] master;
        using (Rfc2898DeriveBytes d = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(LSString(pPassword) ?? ""), salt, SD_ITERATIONS, HashAlgorithmName.SHA256))
        {
            master = d.GetBytes(32);
        }
        using (HMACSHA256 h = new HMACSHA256(master))
        {
            kek = h.ComputeHash(Encoding.ASCII.GetBytes("key"));
            check = h.ComputeHash(Encoding.ASCII.GetBytes("check"));
        }
        Array.Clear(master, 0, master.Length);
    }

    /// <summary>CBC with the cipher named by byte 7 of the header; key and IV are cut to its sizes.</summary>
    private static byte[] SDCipher(byte bCipher, byte[] key, byte[] iv, byte[] data, int iOffset, bool bEncrypt, PaddingMode padding)
    {
        using (SymmetricAlgorithm aes = SymmetricAlgorithm.Create(g_SDCiphers[bCipher - '1']))
        {
            aes.Mode = CipherMode.CBC;
            aes.Padding = padding;
            key = SDSub(key, 0, aes.KeySize / 8);
            iv = SDSub(iv, 0, aes.BlockSize / 8);
            using (ICryptoTransform t = bEncrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv))
            {
                return t.TransformFinalBlock(data, iOffset, data.Length - iOffset);
            }
        }
    }

    private static byte[] SDSub(byte[] a, int iOffset, int iCount)
    {
        byte[] r = new byte[iCount];
        Buffer.BlockCopy(a, iOffset, r, 0, iCount);
        return r;
    }

    /// <summary>A header for dataKey under the password (the content IV is set when writing).</summary>
    private static byte[] SDMakeHeader(sbyte* pPassword, byte[] dataKey, byte bCipher)
    {
        byte[] header = new byte[SD_HEADERSIZE];
        byte[] salt = SDRandom(16);
        byte[] iv = SDRandom(16);
        byte[] kek, check;
        SDDeriveKeys(pPassword, salt, out kek, out check);
        Buffer.BlockCopy(g_SDMagic, 0, header, 0, 7);
        header[7] = bCipher;
        Buffer.BlockCopy(salt, 0, header, 8, 16);
        Buffer.BlockCopy(check, 0, header, 24, 32);
        Buffer.BlockCopy(iv, 0, header, 56, 16);
        Buffer.BlockCopy(SDCipher((byte)'1', kek, iv, dataKey, 0, true, PaddingMode.None), 0, header, 72, 32);
        return header;
    }

    /// <summary>The data key of the header, or null when the password is wrong.</summary>
    private static byte[] SDOpenHeader(byte[] header, sbyte* pPassword)
    {
        byte[] kek, check;
        int iDiff = 0;
        SDDeriveKeys(pPassword, SDSub(header, 8, 16), out kek, out check);
        for (int i = 0; i < 32; i++)
        {
            iDiff |= check[i] ^ header[24 + i];
        }
        if (iDiff != 0)
        {
            return null;
        }
        return SDCipher((byte)'1', kek, SDSub(header, 56, 16), SDSub(header, 72, 32), 0, false, PaddingMode.None);
    }

    /// <summary>The header of a container, or null when the file is none.</summary>
    private static byte[] SDReadHeader(string container)
    {
        byte[] header = new byte[SD_HEADERSIZE];
        if (container == null || !File.Exists(container))
        {
            return null;
        }
        using (FileStream fs = File.OpenRead(container))
        {
            if (fs.Read(header, 0, SD_HEADERSIZE) != SD_HEADERSIZE)
            {
                return null;
            }
        }
        if (header[7] < '1' || header[7] >= '1' + g_SDCiphers.Length)
        {
            return null;
        }
        for (int i = 0; i < 7; i++)
        {
            if (header[i] != g_SDMagic[i])
            {
                return null;
            }
        }
        return header;
    }

    /// <summary>Writes header and content through a temporary file; bBackup keeps the old container.</summary>
    private static void SDWriteContainer(string container, byte[] header, byte[] dataKey, byte[] zip, bool bBackup)
    {
        string tmp = container + ".tmp";
        byte[] iv = SDRandom(16);
        Buffer.BlockCopy(iv, 0, header, 104, 16);
        using (FileStream fs = File.Create(tmp))
        {
            fs.Write(header, 0, SD_HEADERSIZE);
            byte[] data = SDCipher(header[7], dataKey, iv, zip, 0, true, PaddingMode.PKCS7);
            fs.Write(data, 0, data.Length);
        }
        SDReplaceContainer(container, tmp, bBackup);
    }

    private static void SDReplaceContainer(string container, string tmp, bool bBackup)
    {
        if (bBackup)
        {
            SDKeepBackup(container);
        }
        else if (File.Exists(container))
        {
            File.Delete(container);
        }
        File.Move(tmp, container);
    }

    /*  Sicherungskopien: <Container>.<Zeit>.bak neben dem Container, die neueste zuerst  */

    private static string[] SDGetBackups(string container)
    {
        string dir = Path.GetDirectoryName(container);
        string[] a = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(container) + ".*.bak") : new string[0];
        Array.Sort(a, StringComparer.OrdinalIgnoreCase);
        Array.Reverse(a);
        return a;
    }

    /// <summary>Moves the container aside as the newest backup; only SD_MAXBACKUPS are kept.</summary>
    private static void SDKeepBackup(string container)
    {
        if (File.Exists(container))
        {
            string backup = container + "." + DateTime.Now.ToString("yyyyMMddHHmmssfffffff") + ".bak";
            if (File.Exists(backup))
            {
                File.Delete(backup);
            }
            File.Move(container, backup);
        }
        string[] a = SDGetBackups(container);
        for (int i = SD_MAXBACKUPS; i < a.Length; i++)
        {
            File.Delete(a[i]);
        }
    }

    private static byte[] SDZipFolder(string dir)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            if (dir != null)
            {
                string root = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (string d in Directory.GetDirectories(root, "*", SearchOption.AllDirectories))
                {
                    zip.CreateEntry(d.Substring(root.Length).Replace('\\', '/') + "/");
                }
                foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    ZipArchiveEntry entry = zip.CreateEntry(f.Substring(root.Length).Replace('\\', '/'));
                    entry.LastWriteTime = File.GetLastWriteTime(f);
                    using (Stream s = entry.Open())
                    using (FileStream fs = File.OpenRead(f))
                    {
                        fs.CopyTo(s);
                    }
                }
            }
        }
        return ms.ToArray();
    }

    /// <summary>Unpacks the drive's files; entries that would land outside dir are left out.</summary>
    private static void SDUnzipFolder(byte[] data, string dir)
    {
        string root = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
        {
            foreach (ZipArchiveEntry entry in zip.Entries)
            {
                string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                if (!target.StartsWith(root, StringComparison.Ordinal))
                {
                    continue;
                }
                if (entry.FullName.EndsWith("/"))
                {
                    Directory.CreateDirectory(target);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (Stream s = entry.Open())
                using (FileStream fs = File.Create(target))
                {
                    s.CopyTo(fs);
                }
                File.SetLastWriteTime(target, entry.LastWriteTime.LocalDateTime);
            }
        }
    }

    private static bool SDIsIOError(Exception ex)
    {
        return ex is IOException || ex is UnauthorizedAccessException || ex is CryptographicException || ex is InvalidDataException;
    }

    /*  DoSymmCrypt*: the crypter of the program (hCrypter)  */

    internal static int DoSymmCryptOpen(TLSOwner* pLSOwner)
    {
        return LSHandleAdd(new TLSSymmCrypter());
    }

    /// <summary>Writes a new, empty container under pPassword; false when the file exists.</summary>
    internal static bool DoSymmCryptCreate(TLSOwner* pLSOwner, sbyte* pContainer, sbyte* pPassword)
    {
        string container = LSString(pContainer);
        bool bRetVal = container != null && !File.Exists(container);
        if (bRetVal)
        {
            byte[] dataKey = SDRandom(32);
            try
            {
                int iCipher = Array.IndexOf(g_SDCiphers, LSGetSetting(pLSOwner, "SymmSystem", g_SDCiphers[0]));
                SDWriteContainer(container, SDMakeHeader(pPassword, dataKey, (byte)('1' + Math.Max(0, iCipher))), dataKey, SDZipFolder(null), false);
            }
            catch (Exception ex) when (SDIsIOError(ex))
            {
                bRetVal = false;
            }
            Array.Clear(dataKey, 0, dataKey.Length);
        }
        return bRetVal;
    }

    /// <summary>Checks the password and keeps the container's data key; false on a wrong password.</summary>
    internal static bool DoSymmCryptUnlock(TLSOwner* pLSOwner, int hCrypter, sbyte* pContainer, sbyte* pPassword)
    {
        TLSSymmCrypter crypter = (TLSSymmCrypter)LSHandleGet(hCrypter);
        byte[] header = crypter != null ? SDReadHeader(LSString(pContainer)) : null;
        byte[] dataKey = header != null ? SDOpenHeader(header, pPassword) : null;
        if (dataKey != null)
        {
            crypter.Keys[LSString(pContainer)] = dataKey;
        }
        return dataKey != null;
    }

    /// <summary>Unpacks the unlocked container into dir.</summary>
    internal static bool DoSymmCryptDecrypt(TLSOwner* pLSOwner, int hCrypter, sbyte* pContainer, string dir)
    {
        TLSSymmCrypter crypter = (TLSSymmCrypter)LSHandleGet(hCrypter);
        byte[] dataKey;
        if (crypter == null || !crypter.Keys.TryGetValue(LSString(pContainer), out dataKey))
        {
            return false;
        }
        byte[] data = File.ReadAllBytes(LSString(pContainer));
        SDUnzipFolder(SDCipher(data[7], dataKey, SDSub(data, 104, 16), data, SD_HEADERSIZE, false, PaddingMode.PKCS7), dir);
        return true;
    }

    /// <summary>Packs dir into the unlocked container (header as it is on disk now); bBackup keeps the old one.</summary>
    internal static bool DoSymmCryptEncrypt(TLSOwner* pLSOwner, int hCrypter, sbyte* pContainer, string dir, bool bBackup)
    {
        TLSSymmCrypter crypter = (TLSSymmCrypter)LSHandleGet(hCrypter);
        byte[] dataKey;
        byte[] header = SDReadHeader(LSString(pContainer));
        if (crypter == null || header == null || !crypter.Keys.TryGetValue(LSString(pContainer), out dataKey))
        {
            return false;
        }
        SDWriteContainer(LSString(pContainer), header, dataKey, SDZipFolder(dir), bBackup);
        return true;
    }

    /// <summary>Forgets the data key of one container.</summary>
    internal static void DoSymmCryptForget(int hCrypter, sbyte* pContainer)
    {
        TLSSymmCrypter crypter = (TLSSymmCrypter)LSHandleGet(hCrypter);
        byte[] dataKey;
        if (crypter != null && crypter.Keys.TryGetValue(LSString(pContainer), out dataKey))
        {
            Array.Clear(dataKey, 0, dataKey.Length);
            crypter.Keys.Remove(LSString(pContainer));
        }
    }

    /// <summary>dwMode 3 wipes every kept key, 4 also releases the crypter.</summary>
    internal static bool DoSymmCryptClose(TLSOwner* pLSOwner, uint dwMode, int hCrypter)
    {
        TLSSymmCrypter crypter = (TLSSymmCrypter)LSHandleGet(hCrypter);
        bool bRetVal = crypter != null && (dwMode == 3 || dwMode == 4);
        if (bRetVal)
        {
            foreach (byte[] dataKey in crypter.Keys.Values)
            {
                Array.Clear(dataKey, 0, dataKey.Length);
            }
            crypter.Keys.Clear();
            if (dwMode == 4)
            {
                LSHandleFree(hCrypter);
            }
        }
        return bRetVal;
    }

    /// <summary>True when pContainer is a drive container.</summary>
    internal static bool SDIsContainer(TLSOwner* pLSOwner, sbyte* pContainer)
    {
        try
        {
            return SDReadHeader(LSString(pContainer)) != null;
        }
        catch (Exception ex) when (SDIsIOError(ex))
        {
            return false;
        }
    }

    /*  Kennwort ändern  */

    /// <summary>Re-encrypts the container's key under pNewPassword; false when pOldPassword is wrong.</summary>
    internal static bool SDChangeDrivePassword(TLSOwner* pLSOwner, sbyte* pContainer, sbyte* pOldPassword, sbyte* pNewPassword)
    {
        string container = LSString(pContainer);
        bool bRetVal = false;
        try
        {
            byte[] header = SDReadHeader(container);
            byte[] dataKey = header != null ? SDOpenHeader(header, pOldPassword) : null;
            if (dataKey != null)
            {
                byte[] data = File.ReadAllBytes(container);
                Buffer.BlockCopy(SDMakeHeader(pNewPassword, dataKey, header[7]), 0, data, 0, 104);
                File.WriteAllBytes(container + ".tmp", data);
                SDReplaceContainer(container, container + ".tmp", false);
                Array.Clear(dataKey, 0, dataKey.Length);
                bRetVal = true;
            }
        }
        catch (Exception ex) when (SDIsIOError(ex))
        {
            bRetVal = false;
        }
        return bRetVal;
    }

    /// <summary>
    /// Shows GUIDlgPassword (bNew: GUIDlgPasswordChange) until it is not reopened: for the scrambler
    /// (m_bReinitWithScrambler, the mode toggles) or, for a new password, after entries that differ
    /// (m_bLoopAgain).
    /// </summary>
    internal static bool SDAskPassword(TLSOwner* pLSOwner, sbyte* pInfo, sbyte* pPassword, bool bNew)
    {
        bool bScrambler = false;
        bool bAgain = true;
        bool bToggle = false;
        bool bRetVal = false;
        while (bAgain)
        {
            if (bNew)
            {
                using (GUIDlgPasswordChange dlg = new GUIDlgPasswordChange(pLSOwner, pInfo, pPassword, SD_PASSWORDSIZE, bScrambler))
                {
                    dlg.ShowDialog();
                    bRetVal = dlg.m_bRetVal;
                    bToggle = dlg.m_bReinitWithScrambler;
                    bAgain = bToggle || dlg.m_bLoopAgain;
                }
            }
            else
            {
                using (GUIDlgPassword dlg = new GUIDlgPassword(pLSOwner, pInfo, pPassword, SD_PASSWORDSIZE, bScrambler))
                {
                    dlg.ShowDialog();
                    bRetVal = dlg.m_bRetVal;
                    bToggle = bAgain = dlg.m_bReinitWithScrambler;
                }
            }
            bScrambler = bToggle ? !bScrambler : bScrambler;
        }
        return bRetVal;
    }

    /// <summary>
    /// dwType 2: pPath is a drive container. Asks the old password, then the new one, and
    /// re-encrypts the container; a wrong old password is reported and changes nothing.
    /// </summary>
    internal static bool LSChangePassword(TLSOwner* pLSOwner, uint dwType, sbyte* pPath, uint dwOption, uint dwFlags)
    {
        sbyte* pOld = (sbyte*)LSAlloc(SD_PASSWORDSIZE);
        sbyte* pNew = (sbyte*)LSAlloc(SD_PASSWORDSIZE);
        bool bRetVal = dwType == 2 && SDAskPassword(pLSOwner, pPath, pOld, false);
        if (bRetVal)
        {
            byte[] header = SDReadHeader(LSString(pPath));
            bRetVal = header != null && SDOpenHeader(header, pOld) != null;
            if (!bRetVal)
            {
                LSMessageBox(pLSOwner, LS_MB_OK, XLS_Text(pLSOwner, "TXT_SD_WRONGPASSWORD"), 0, 0);
            }
        }
        if (bRetVal)
        {
            bRetVal = SDAskPassword(pLSOwner, pPath, pNew, true) && SDChangeDrivePassword(pLSOwner, pPath, pOld, pNew);
        }
        memset(pOld, 0, SD_PASSWORDSIZE);
        memset(pNew, 0, SD_PASSWORDSIZE);
        LSFree(pOld);
        LSFree(pNew);
        return bRetVal;
    }

    /*  Wiederherstellen  */

    /// <summary>Puts the backup szBackup in place of szContainer (bKeepBackup: the current one is kept).</summary>
    internal static bool DoRestoreDDrive(TLSOwner* pLSOwner, TLSRestoreDDrive* pRestore)
    {
        string container = LSString(pRestore->szContainer);
        bool bRetVal = SDIsContainer(pLSOwner, pRestore->szBackup);
        if (bRetVal)
        {
            try
            {
                File.Copy(LSString(pRestore->szBackup), container + ".tmp", true);
                SDReplaceContainer(container, container + ".tmp", pRestore->bKeepBackup != 0);
            }
            catch (Exception ex) when (SDIsIOError(ex))
            {
                bRetVal = false;
            }
        }
        return bRetVal;
    }
}
