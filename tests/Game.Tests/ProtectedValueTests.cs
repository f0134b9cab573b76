using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using GALSATO;
using Xunit;

// Job 24 (protected values, local crypto) and job 2 (table and asset decryption).
public class ProtectedValueTests
{
    static void RoundTrips<T>(params T[] values) where T : IConvertible
    {
        var v = new CSecureVar<T>();
        var slots = typeof(CSecureVarBase).GetField("m_pstStrg", BindingFlags.NonPublic | BindingFlags.Instance);
        for (int round = 0; round < 30; round++)
            foreach (T x in values)
            {
                Assert.True(v.Set(x));
                Assert.Equal(x, v.Get());
                byte[] plain = typeof(T) == typeof(float) ? BitConverter.GetBytes(Convert.ToSingle(x)) : BitConverter.GetBytes(Convert.ToInt64(x));
                if (Marshal.SizeOf<T>() >= 4)   // the XOR key hides it; smaller types match by chance 1 in 256
                    Assert.DoesNotContain((DATA_STRG[])slots.GetValue(v), s => s.acStorage.Take(4).SequenceEqual(plain.Take(4)));
            }
    }

    [Fact]
    public void SecureVarsKeepEveryTypeTheGameUsesWithoutAPlainCopy()
    {
        RoundTrips(0.25f, -187.5f, 359.99f);
        RoundTrips<byte>(0, 3, 255);
        RoundTrips<short>(-1200, 7);
        RoundTrips(123456789, -5);
        RoundTrips(9000000000L, -1L);
    }

    [Fact]
    public void LocalCiphersReadTheirOwnDataPastTheHeaderAndNotEachOthers()
    {
        byte[] table = Encoding.UTF8.GetBytes("code\tname\r\n1\t드라이버\r\n");
        byte[] file = new byte[] { 1, 2, 3, 4 }.Concat(TableCryptoGraphy.Encrypt(table)).ToArray();
        Assert.Equal(table, TableCryptoGraphy.Decrypt(file, 4, file.Length - 4));   // as TableLoader reads a table
        Assert.Equal(table, ServerInfoCryptoGraphy.Decrypt(ServerInfoCryptoGraphy.Encrypt(table)));

        byte[] other = null;
        try { other = ServerInfoCryptoGraphy.Decrypt(file, 4, file.Length - 4); } catch (CryptographicException) { }
        Assert.NotEqual(table, other);

        byte[] asset = { 9, 9, 9, 9, 9, 9, 9, 9, 10, 20, 30 };   // as ResourceLoader and ClubLoader skip the 8-byte header
        Assert.Equal(new byte[] { 10, 20, 30 }, AssetCryptography.Decrypt(asset, 8, asset.Length - 8));
    }
}
