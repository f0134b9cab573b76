/*
 * Keeps a static, in-memory table of named byte arrays and stores it as one encrypted file,
 * data.hhj, in the persistent data folder, plus helpers for plain files and folders under that
 * folder. Load reads and decrypts the file and fills the table. The typed PutData and GetData
 * pairs turn values into bytes and back, and every successful put sets the dirty flag. Save writes
 * only when that flag is set, then clears it. The table, the flags and the shared StringBuilder
 * are all static, so every caller sees one store.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

using System;
using System.Text;

using NetworkLibrary;

public class DataManager
{
    /// <summary>
    /// Maps key names to stored bytes; each put and each loaded record replaces any existing entry
    /// with the same key.
    /// </summary>
    private static Dictionary<string, byte[]> m_table = new Dictionary<string, byte[]>();

    /// <summary>
    /// Set only after a Load that read the file successfully, even if the file was empty; nothing
    /// here clears it again.
    /// </summary>
    private static bool m_bLoaded = false;
    /// <summary>
    /// Set by each successful put and cleared by a successful Load or Save, so a failed Save leaves
    /// the data marked for another try.
    /// </summary>
    private static bool m_bDirty = false;
	public static bool IsLoaded() { return m_bLoaded; }
    public static bool IsDirty() { return m_bDirty; }

    /// <summary>
    /// Scratch list reused by Save; it holds key bytes and value bytes in turn, one pair per entry.
    /// </summary>
    private static List<byte[]> m_dataList = new List<byte[]>();

    /// <summary>
    /// Shared path buffer reused by Load, Save, SaveFile and LoadFile, each of which sets its
    /// length to 0 first.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();

    /// <summary>
    /// With reuse false the table is emptied first; with reuse true, records from the file are
    /// merged over the entries already in memory.
    /// </summary>
    public static bool Load(bool reuse=false)
    {
        if (reuse == false)
        {
            m_table.Clear();
        }


        sb.Length = 0;
        sb.AppendFormat("{0}/data.hhj", GetSaveDirectory(true));
        if (Directory.Exists(Path.GetDirectoryName(sb.ToString())) == false)
            Directory.CreateDirectory(Path.GetDirectoryName(sb.ToString()));



        byte[] readBuff = null;

        try
        {
            // OpenOrCreate makes an empty file when none exists, so a first run takes the
            // zero-length branch and loads no records.
            FileStream fs = new FileStream(sb.ToString(), System.IO.FileMode.OpenOrCreate);
            int fileLength = (int)fs.Length;
            if (fileLength > 0)
            {
                byte[] encBuff = new byte[fileLength];
                if (fileLength > 0)
                {
                    fs.Read(encBuff, 0, fileLength);

                }

                readBuff = MyCryptoGraphy.Decrypt(encBuff);
            }
            else
                readBuff = null;

            fs.Close();
        }
        catch (Exception)
        {
            // Read or decryption errors return false with the table already cleared (unless reuse)
            // and the loaded and dirty flags unchanged.
            return false;
        }
        
        // Each record is a 4-byte key length, the UTF-16 key bytes, a 4-byte value length and the
        // value bytes; for example, key "ab" with a one-byte value takes 4+4+4+1 = 13 bytes.
        if (readBuff != null)
        {
            int idx = 0;
            int chunk = 0;
            string keyName=null;
            byte[] keyData=null;
            while (idx < readBuff.Length)
            {
                // Parsing stops quietly at a truncated header or body, so records read before that
                // point are kept.
                if (idx + 4 > readBuff.Length)
                    break;
                chunk = NetworkLibrary.Util.ByteArrToInt(readBuff, idx);
                // A zero key length ends the scan, because an empty key can never be stored by the
                // put methods.
                if (chunk == 0)//指定的名字为空
                    break;
                if (idx + 4 + chunk > readBuff.Length)
                    break;
                keyName = System.Text.Encoding.Unicode.GetString(readBuff, idx + 4, chunk);
                idx = idx + 4 + chunk;



                if (idx + 4 > readBuff.Length)
                    break;
                chunk = NetworkLibrary.Util.ByteArrToInt(readBuff, idx);
                if (idx + 4 + chunk > readBuff.Length)
                    break;
                keyData = new byte[chunk];
                Buffer.BlockCopy(readBuff, idx + 4, keyData, 0, chunk);
                idx = idx + 4 + chunk;

                // Remove before Add keeps Add from throwing when the key already exists, so a
                // later duplicate record wins.
                m_table.Remove(keyName);
                m_table.Add(keyName, keyData);
            }
        }
        
        
        m_bLoaded = true;
        m_bDirty = false;

        return true;
    }

    public static bool Save()
    {
        // An unchanged table counts as saved, so no file is written.
        if (m_bDirty == false)
            return true;


        // make sure path exist
        sb.Length = 0;
        sb.AppendFormat("{0}/data.hhj", GetSaveDirectory(true));
        if (Directory.Exists(Path.GetDirectoryName(sb.ToString())) == false)
            Directory.CreateDirectory(Path.GetDirectoryName(sb.ToString()));



        m_dataList.Clear();
        byte[] key=null;
        int totalsize = 0;
        foreach (KeyValuePair<string,byte[]> iterRec in m_table)
        {
            try
            {
                key = Encoding.Unicode.GetBytes(iterRec.Key);
                m_dataList.Add(key);
                totalsize += key.Length;

                m_dataList.Add(iterRec.Value);
                totalsize += iterRec.Value.Length;

                // The 8 extra bytes hold the two 4-byte length prefixes for the key and the value
                // of this entry.
                totalsize += 8;
            }
            catch (Exception) { }
        }



        byte[] writeBuff = new byte[totalsize];

        int idx = 0;
        // Items go out in the order they were added, key then value, which gives exactly the
        // record layout that Load parses.
        for (int i = 0; i < m_dataList.Count; i++)
        {
            byte[] temp = m_dataList[i];
            NetworkLibrary.Util.IntToByteArr(temp.Length, writeBuff, idx);
            Buffer.BlockCopy(temp, 0, writeBuff, idx + 4, temp.Length);
            idx = idx + 4;
            idx += temp.Length;
        }


        byte[] enBuff = null;
        try
        {
            enBuff = MyCryptoGraphy.Encrypt(writeBuff);
            // The old file is deleted first because CreateNew fails when the file already exists.
            File.Delete(sb.ToString());
            FileStream fs = new FileStream(sb.ToString(), System.IO.FileMode.CreateNew);
            
            fs.Write(enBuff, 0, enBuff.Length);

            fs.Flush();
            fs.Close();
        }
        catch (Exception)
        {
            return false;
        }

        m_bDirty = false;

        return true;
    }

    public static void DeleteDirectory(string dir)
    {
        // Deletes recursively, including all files inside; a missing folder is ignored.
        string path = string.Format("{0}/{1}", GetSaveDirectory(),dir);
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }

    public static void CreateDirectory(string dir)
    {
        // The path is relative to the save folder; nested folders are created as needed.
        string dirpath = string.Format("{0}/{1}", GetSaveDirectory(), dir);
        if (Directory.Exists(dirpath) == false)
            Directory.CreateDirectory(dirpath);
    }

    public static bool ExistsDirectory(string dir)
    {
        string path = string.Format("{0}/{1}", GetSaveDirectory(), dir);
        if (Directory.Exists(path) == true)
            return true;

        return false;
    }

    /// <summary>
    /// dir is a relative file path, not a folder; its parent folder is created under the save
    /// folder before writing.
    /// </summary>
    public static bool SaveFile(string dir, byte[] buff)
    {
		sb.Length = 0;
        sb.AppendFormat("{0}/{1}", GetSaveDirectory(),dir);
        CreateDirectory(Path.GetDirectoryName(dir));
        // Deleting any existing file first lets CreateNew succeed, and the new bytes fully replace
        // the old content.
        if (File.Exists(sb.ToString()) == true)
            File.Delete(sb.ToString());

        try
        {
            using (FileStream fs = new FileStream(sb.ToString(), System.IO.FileMode.CreateNew))
            {
                fs.Write(buff, 0, buff.Length);
                fs.Flush();
                fs.Close();
            }
        }
        catch (Exception)
        {
            return false;
        }


        return true;
    }

    public static bool LoadFile(string dir, out byte[] buff, bool isIOSCheck = false)
    {
        sb.Length = 0;

        // When the check is on, the first 9 characters of dir are dropped and the rest is looked
        // up under the streaming assets path; a 12-character dir keeps its last 3.
        if (isIOSCheck)
        {
            if (dir.Length > 9)
                sb.AppendFormat("{0}/{1}", Application.streamingAssetsPath,dir.Substring(9));

            // If dir is 9 characters or shorter, sb stays empty, File.Exists returns false, and
            // the full dir is looked up under the save folder instead.
            if (File.Exists(sb.ToString()) == false)
            {
                sb.Length = 0;
                sb.AppendFormat("{0}/{1}", GetSaveDirectory(),dir);
            }
        }
        else
            sb.AppendFormat("{0}/{1}", GetSaveDirectory(),dir);

        // A missing file gives false with buff set to null, the same result as a read error.
        if (File.Exists(sb.ToString()) == false)
        {
            buff = null;
            return false;
        }

        try
        {
            using (FileStream fs = File.OpenRead(sb.ToString()))
            {
                buff = new byte[fs.Length];
                fs.Read(buff, 0, buff.Length);
                fs.Close();
            }
        }
        catch (Exception)
        {
            buff = null;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Always returns the persistent data path; the flag is not used.
    /// </summary>
    public static string GetSaveDirectory(bool isSaveSettingFile=false)
    {
        string path=string.Empty;

            path= Application.persistentDataPath;

        return path;
    }



    /// <summary>
    /// The caller's array is stored as is, so later changes to it alter the stored entry; empty
    /// keys are refused so that Load's zero-length-key stop never skips real data.
    /// </summary>
    public static bool PutData_Raw(string key, byte[] data)
    {
        if (key == null || key == string.Empty || data == null)
        {
            return false;
        }

        m_table.Remove(key);
        m_table.Add(key, data);
        m_bDirty = true;

        return true;
    }

    public static byte[] GetData_Raw(string key, byte[] def = null)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data))
            return data;

        // The default is returned only when the key is missing; a stored empty array is returned
        // as is.
        return def;
    }

    public static bool PutData_String(string key, string str)
    {
        if (key == null || key == string.Empty || str == null)
        {
            return false;
        }

        byte[] data = null;

        try
        {
            // Strings are stored as UTF-16 bytes, 2 per character, so "ab" becomes 4 bytes.
            data = Encoding.Unicode.GetBytes(str);
        }
        catch (Exception)
        {
            return false;
        }


        m_table.Remove(key);
        m_table.Add(key, data);
        m_bDirty = true;

        return true;
    }

    public static string GetData_String(string key, string def = null)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data) == true)
        {
            string result = null;
            try
            {
                // Any stored bytes decode without a lookup failure, so def is returned only for a
                // missing key or a decode exception.
                result = Encoding.Unicode.GetString(data);
                return result;
            }
            catch (Exception) { }
        }

        return def;
    }

    public static bool PutData_Secret(string key, string str)
    {
        if (key == null || key == string.Empty || str == null)
        {
            return false;
        }

        byte[] data = null;
        byte[] endata = null;

        try
        {
            data = Encoding.Unicode.GetBytes(str);
            // The value is encrypted here on its own, in addition to the whole-file encryption
            // done in Save.
            endata = MyCryptoGraphy.Encrypt(data);
        }
        catch (Exception)
        {
            return false;
        }

        m_table.Remove(key);
        m_table.Add(key, endata);
        m_bDirty = true;

        return true;
    }

    public static string GetData_Secret(string key, string def = null)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data) == true)
        {
            string result = null;
            byte[] dedata = null;
            try
            {
                // A value not written by PutData_Secret, or one that fails to decrypt, falls
                // through to def.
                dedata = MyCryptoGraphy.Decrypt(data);
                result = Encoding.Unicode.GetString(dedata);
                return result;
            }
            catch (Exception) { }
        }

        return def;
    }

    public static bool PutData_Byte(string key, byte data)
    {
        if (key == null || key == string.Empty)
        {
            return false;
        }

        byte[] putData = new byte[1];
        putData[0] = data;

        m_table.Remove(key);
        m_table.Add(key, putData);
        m_bDirty = true;

        return true;
    }

    public static byte GetData_Byte(string key, byte def = 0)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data) == true)
        {
            // Only the first byte is read, so longer values stored under the same key are read
            // from their first byte.
            return data[0];
        }

        return def;
    }

    public static bool PutData_Short(string key, short data)
    {
        if (key == null || key == string.Empty)
        {
            return false;
        }

        byte[] putdata = Util.ShortToByteArr(data);

        m_table.Remove(key);
        m_table.Add(key, putdata);
        m_bDirty = true;

        return true;
    }

    public static short GetData_Short(string key, short def = 0)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data) == true)
        {
            // Values shorter than 2 bytes give def instead of a partial read.
            if (data.Length < 2)
                return def;

            return Util.ByteArrToShort(data, 0);
        }

        return def;
    }

    public static bool PutData_Int(string key, int data)
    {
        if (key == null || key == string.Empty)
        {
            return false;
        }

        byte[] putdata = Util.IntToByteArr(data);

        m_table.Remove(key);
        m_table.Add(key, putdata);
        m_bDirty = true;

        return true;
    }

	public static int GetData_Int(string key, int def = 0)
	{
		byte[] data = null;
		if (m_table.TryGetValue(key, out data) == true)
		{
			// A stored value needs at least 4 bytes; a 1-byte value from PutData_Byte under the
			// same key returns def.
			if (data.Length < 4)
				return def;
			
			return NetworkLibrary.Util.ByteArrToInt(data, 0);
		}
		
		return def;
	}

    public static bool PutData_Float(string key, float data)
    {
        if (key == null || key == string.Empty)
        {
            return false;
        }

        byte[] putdata = Util.FloatToByteArr(data);

        m_table.Remove(key);
        m_table.Add(key, putdata);
        m_bDirty = true;

        return true;
    }

    public static float GetData_Float(string key, float def = 0)
    {
        byte[] data = null;
        if (m_table.TryGetValue(key, out data) == true)
        {
            // Like GetData_Int, fewer than 4 stored bytes give def; longer values are read from
            // their first 4 bytes.
            if (data.Length < 4)
                return def;

            return Util.ByteArrToFloat(data, 0);
        }

        return def;
    }


}
