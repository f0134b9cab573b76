/*
 * Encrypts and decrypts table data with Rijndael, using a key and IV built by fixed formulas, so
 * the same bytes result on every run and machine. Every public call reruns Init, which rebuilds
 * the algorithm object and both transforms, so no transform state carries over from an earlier
 * call.
 */
using System.Security.Cryptography;

public class TableCryptoGraphy
{
	private static RijndaelManaged m_rijndealNormal = null;
	private static ICryptoTransform m_encryptorNormal = null;
	private static ICryptoTransform m_decryptorNormal = null;

	private static void Init()
	{
		m_rijndealNormal = new RijndaelManaged();
		// The arrays match the RijndaelManaged defaults of a 256-bit key and a 128-bit IV; CBC
		// mode and PKCS7 padding are also left at their defaults.
		byte[] key = new byte[m_rijndealNormal.Key.Length];
		byte[] iv = new byte[m_rijndealNormal.IV.Length];
		for (int i = 0; i < key.Length; i++)
		{
			// The cast keeps only the low 8 bits of each computed value.
			key[i] = (byte)((i * 1848546 % 789764 + 486763) / 24 - i);
		}
		for (int j = 0; j < iv.Length; j++)
		{
			iv[j] = (byte)((j * 843131 % 4165435 + 98464) / 21 - j);
		}
		m_rijndealNormal.Key = key;
		m_rijndealNormal.IV = iv;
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
		// Input with a wrong length or wrong padding makes TransformFinalBlock throw
		// CryptographicException.
		return m_decryptorNormal.TransformFinalBlock(buff, 0, buff.Length); 
	}
	
	public static byte[] Decrypt(byte[] buff, int offset, int len)
	{ 
		Init();
		// Decrypts only the len bytes of buff that start at offset.
		return m_decryptorNormal.TransformFinalBlock(buff, offset, len); 
	}
}
