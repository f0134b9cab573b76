/*
 * Makes 32-letter keys and uses them for AES in CBC mode with PKCS7 padding. Encryption turns
 * UTF-8 text into Base64 ciphertext, and decryption reverses it. The key string's UTF-8 bytes
 * become the AES key, and GetAESKey always gives 32 ASCII letters, which is 256 bits. Both
 * directions catch any exception and return an empty string instead.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class PacketEncrypt
{
    public static string GetAESKey()
    {
        StringBuilder sb = new StringBuilder();
        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            byte[] buf = new byte[1];
            for (int i = 0; (i < 32); i++)
            {
                // Draws of 234 or more are rejected because 234 is 9 × 26, so the modulo maps each
                // letter from exactly nine byte values. For example, 27 gives 'B'.
                do { rng.GetBytes(buf); } while (buf[0] >= 234);
                char rc = (char)('A' + buf[0] % 26);
                sb.Append(rc);
            }
        }
        return sb.ToString();
    }

    public static string AES_encrypt(string Input, string key)
    {
        try
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // A 16- or 24-byte key is accepted and overrides the 256-bit size set above. Any other
            // length throws, and the method returns the empty string.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = new byte[16];

            var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
            byte[] xBuff = null;
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream flushes the final padded block into ms, so ToArray
                // must come after this using block ends.
                using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
                {
                    byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
                    cs.Write(xXml, 0, xXml.Length);
                }

                // Because of PKCS7, the ciphertext is always a whole number of 16-byte blocks.
                // Even an empty input produces one block.
                xBuff = ms.ToArray();
            }

            String Output = System.Convert.ToBase64String(xBuff);
            return Output;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public static string AES_decrypt(string Input, string key)
    {
        try
        {
            RijndaelManaged aes = new RijndaelManaged();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = new byte[16];

            var decrypt = aes.CreateDecryptor();
            byte[] xBuff = null;
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
                {
                    // Input that is not valid Base64 throws here, and the method returns the empty
                    // string.
                    byte[] xXml = Convert.FromBase64String(Input);
                    cs.Write(xXml, 0, xXml.Length);
                }

                // Read only after the CryptoStream is disposed, which is when the padding is
                // checked and removed. A wrong key usually fails at that point.
                xBuff = ms.ToArray();
            }

            String Output = System.Text.Encoding.UTF8.GetString(xBuff);
            return Output;
        }
        catch (Exception)
        {
            // A failure returns the same empty string as decrypting a correctly encrypted empty
            // input.
            return string.Empty;
        }

    }
}
