/*
 * Checks the client's protected values and local ciphers. RoundTrips writes each value into a
 * CSecureVar many times. Through reflection on CSecureVarBase's private storage slots, it asserts
 * that no slot holds the value's plain bytes. ShotProgress_Secure copies a whole shot into
 * protected fields and back. The cipher test seals data with TableCryptoGraphy and
 * ServerInfoCryptoGraphy and reads it back past a file header by offset and length, the way the
 * loaders call them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using GALSATO;
using Xunit;

// Protected values and local crypto, and the table and asset decryption.
public class ProtectedValueTests
{
    static void RoundTrips<T>(params T[] values) where T : IConvertible
    {
        var v = new CSecureVar<T>();
        var slots = typeof(CSecureVarBase).GetField("m_pstStrg", BindingFlags.NonPublic | BindingFlags.Instance);
        // Writes move the value between slots, so thirty rounds run the slot scan over many
        // storage positions rather than just the first.
        for (int round = 0; round < 30; round++)
            foreach (T x in values)
            {
                Assert.True(v.Set(x));
                Assert.Equal(x, v.Get());
                // The plain bytes to look for: a float by its own bit pattern, every other type
                // widened to a long. On a little-endian machine the first four bytes are the
                // value's low bytes.
                byte[] plain = typeof(T) == typeof(float) ? BitConverter.GetBytes(Convert.ToSingle(x)) : BitConverter.GetBytes(Convert.ToInt64(x));
                if (Marshal.SizeOf<T>() >= 4)   // the XOR key hides it; smaller types match by chance 1 in 256
                    Assert.DoesNotContain((DATA_STRG[])slots.GetValue(v), s => s.acStorage.Take(4).SequenceEqual(plain.Take(4)));
            }
    }

    [Fact]
    public void ShotValuesSurviveTheProtectedCopyBothWays()
    {
        var shot = new Shared.ShotProgress { shot_angle = 359.25f, power_gauge_amount = 0.875f, timing_value = -1.5f, hit_value = 0.1f,
            landing_area_value = 2f, decided_shot_distance = 231.7f, is_perfect_shot = 1, shot_club_number = 12, is_shot = 1 };
        shot.shot_init.start_x = -40.5f;
        shot.shot_init.start_z = 610.25f;
        shot.shot_init.wind_speed = 7;
        ShotProgress_Secure secure = ShotProgress_Secure.OriginToSecure(shot);
        for (int i = 0; i < 25; i++) secure.shot_angle = secure.shot_angle;   // every write moves the value to another slot
        Shared.ShotProgress back = ShotProgress_Secure.SecureToOrigin(secure);
        Assert.Equal((359.25f, 0.875f, -1.5f, 0.1f, 2f, 231.7f), (back.shot_angle, back.power_gauge_amount, back.timing_value, back.hit_value, back.landing_area_value, back.decided_shot_distance));
        Assert.Equal(((byte)1, (byte)12, (byte)1), (back.is_perfect_shot, back.shot_club_number, back.is_shot));
        // start_y was never set, so it comes back as 0, and wind_speed 7 keeps its byte type
        // through the copy.
        Assert.Equal((-40.5f, 0f, 610.25f, (byte)7), (back.shot_init.start_x, back.shot_init.start_y, back.shot_init.start_z, back.shot_init.wind_speed));
    }

    [Fact]
    public void SecureVarsKeepTheOtherTypesTheGameUsesWithoutAPlainCopy()
    {
        RoundTrips(0.25f, -187.5f);
        RoundTrips<short>(-1200, 7);
        RoundTrips(123456789, -5);              // PacketManager.userCode
        RoundTrips(9000000000L, -1L);           // PVPConnector's packet sequence
    }

    [Fact]
    public void LocalCiphersReadTheirOwnDataPastTheHeaderAndNotEachOthers()
    {
        byte[] table = Encoding.UTF8.GetBytes("code\tname\r\n1\t드라이버\r\n");
        byte[] file = new byte[] { 1, 2, 3, 4 }.Concat(TableCryptoGraphy.Encrypt(table)).ToArray();
        // Decrypt takes an offset and a length, so the four header bytes are skipped: the body
        // starts at index 4 and runs for file.Length - 4 bytes.
        Assert.Equal(table, TableCryptoGraphy.Decrypt(file, 4, file.Length - 4));   // as TableLoader reads a table
        Assert.Equal(table, ServerInfoCryptoGraphy.Decrypt(ServerInfoCryptoGraphy.Encrypt(table)));

        byte[] other = null;
        // Reading with the other cipher may throw or may give other bytes; either way the result
        // must not equal the table.
        try { other = ServerInfoCryptoGraphy.Decrypt(file, 4, file.Length - 4); } catch (CryptographicException) { }
        Assert.NotEqual(table, other);

        byte[] asset = { 9, 9, 9, 9, 9, 9, 9, 9, 10, 20, 30 };   // as ResourceLoader and ClubLoader skip the 8-byte header
        // With offset 8 and length 3, only the three bytes after the header are read, and here the
        // result equals them byte for byte.
        Assert.Equal(new byte[] { 10, 20, 30 }, AssetCryptography.Decrypt(asset, 8, asset.Length - 8));
    }
}
