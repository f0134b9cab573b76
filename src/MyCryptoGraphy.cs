/*
 * Encrypts and decrypts byte arrays with Rijndael, using a fixed key and IV computed from each
 * byte's index, so Decrypt reverses Encrypt across runs. Both public methods call Init first,
 * which rebuilds the cipher and both transforms before every use.
 */
using System.Security.Cryptography;

public class MyCryptoGraphy
{
    static RijndaelManaged m_rijndealNormal = null;
    static ICryptoTransform m_encryptorNormal = null;
    static ICryptoTransform m_decryptorNormal = null;

    static void Init()
    {
        m_rijndealNormal = new RijndaelManaged();
        byte[] tKey = new byte[m_rijndealNormal.Key.Length];
        byte[] tIV = new byte[m_rijndealNormal.IV.Length];

        for (int i = 0; i < tKey.Length; i++)
        {
            // The cast to byte keeps only the low eight bits of each result.
            tKey[i] = (byte)((((i * 6546546) % 45123 + 1541643) / 56) - i);
        }
        for (int i = 0; i < tIV.Length; i++)
        {
            tIV[i] = (byte)((((i * 465465) % 25846 + 874641) / 37) - i);
        }

        m_rijndealNormal.Key = tKey;
        m_rijndealNormal.IV = tIV;

        m_encryptorNormal = m_rijndealNormal.CreateEncryptor();
        m_decryptorNormal = m_rijndealNormal.CreateDecryptor();
    }

    public static byte[] Encrypt(byte[] buff)
    {
        Init();
        return m_encryptorNormal.TransformFinalBlock(buff, 0, buff.Length);
    }

    public static byte[] Decrypt(byte[] buff)
    {
        Init();
        return m_decryptorNormal.TransformFinalBlock(buff, 0, buff.Length);
    }
}
