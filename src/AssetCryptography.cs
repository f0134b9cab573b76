/*
 * Sets up a Rijndael cipher whose key and IV come from fixed arithmetic. The public Encrypt and
 * Decrypt methods return buffers without touching the cipher fields.
 */
using System;
using System.Security.Cryptography;

public class AssetCryptography
{
    /// <summary>
    /// These are set only by Init, so both transforms stay null until Init runs.
    /// </summary>
    static RijndaelManaged m_rijndealNormal = null;
    static ICryptoTransform m_encryptorNormal = null;
    static ICryptoTransform m_decryptorNormal = null;

    /// DO NOT CALL THIS FUNCTION UNLESS YOU REALLY NEED TO
    static void Init()
    {
        m_rijndealNormal = new RijndaelManaged();

        // Sizes follow the provider's default key and IV lengths, and each byte depends only on
        // its index, so every call builds the same pair.
        Byte[] key = new Byte[m_rijndealNormal.Key.Length];
        Byte[] iv = new Byte[m_rijndealNormal.IV.Length];
        for(int i = 0; i < key.Length; i++)
        {
            key[i] = (Byte)((i * 486487 % 789758 + 789741) / 13  -  i);
        }
        for(int i = 0; i < iv.Length; i++)
        {
            iv[i] = (Byte)((i * 354186 % 7546513 + 846413) / 17 - i);
        }
        m_rijndealNormal.Key = key;
        m_rijndealNormal.IV = iv;

        m_encryptorNormal = m_rijndealNormal.CreateEncryptor();
        m_decryptorNormal = m_rijndealNormal.CreateDecryptor();
    }

    public static Byte[] Encrypt(Byte[] buff)
    {
        return buff;
    }

    public static Byte[] Decrypt(Byte[] buff)
    {
        return buff;
    }

    public static Byte[] Decrypt(Byte[] buff, int offset, int len)
    {
        // Copies from offset to the end of buff, so a 10-byte buffer with offset 8 yields 2 bytes.
        Byte[] ret = new Byte[buff.Length - offset];
        Array.Copy(buff, offset, ret, 0, buff.Length - offset);
        return ret;
    }

}
