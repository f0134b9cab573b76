/*
 * Encrypts and decrypts byte buffers with a Rijndael transform whose key and IV come from fixed
 * formulas of the byte index, so both directions always agree. Each public call first runs Init,
 * which rebuilds the shared static algorithm and both transforms. TransformFinalBlock then
 * processes the whole given range.
 */
using System.Security.Cryptography;

/**
 * @class 서버 정보 암호화 클래스
*/

public class ServerInfoCryptoGraphy
{
    private static RijndaelManaged m_rijndealNormal;
    private static ICryptoTransform m_encryptorNormal;
    private static ICryptoTransform m_decryptorNormal;

    public ServerInfoCryptoGraphy()
    {
    }

    private static void Init()
    {
        byte[] aKey;
        byte[] aIV;

        m_rijndealNormal = new RijndaelManaged();

        // The arrays take their lengths from the default key and IV of a fresh RijndaelManaged.
        aKey = new byte[m_rijndealNormal.Key.Length];
        aIV = new byte[m_rijndealNormal.IV.Length];

        for (int index = 0; index < aKey.Length; ++index)
            aKey[index] = (byte)(((index * 4654654) % 1348464 + 4564) / 15 - index);

        for (int index = 0; index < aIV.Length; ++index)
            aIV[index] = (byte)(((index * 3154564) % 8648464 + 1454) / 22 - index);

        m_rijndealNormal.Key = aKey;
        m_rijndealNormal.IV = aIV;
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

		// TransformFinalBlock throws when the input is not a whole number of blocks or its padding
		// is invalid.
		return m_decryptorNormal.TransformFinalBlock(buff, 0, buff.Length);
	}
	
	public static byte[] Decrypt(byte[] buff, int offset, int len)
	{
		Init();
		
		return m_decryptorNormal.TransformFinalBlock(buff, offset, len);
	}
}
