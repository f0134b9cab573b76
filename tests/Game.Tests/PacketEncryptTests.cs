/*
 * Round-trips a small JSON text through PacketEncrypt's AES with a freshly generated 32-character
 * key, and checks that decrypting with a second fresh key does not give the text back.
 */
using Xunit;

// The packet cipher that every request and answer goes through.
public class PacketEncryptTests
{
    [Fact]
    public void AesRoundTripsWithItsKeyAndFailsWithAnother()
    {
        string key = PacketEncrypt.GetAESKey();
        Assert.Equal(32, key.Length);
        string sealedText = PacketEncrypt.AES_encrypt("{\"user_code\":7}", key);
        Assert.NotEqual("{\"user_code\":7}", sealedText);
        Assert.Equal("{\"user_code\":7}", PacketEncrypt.AES_decrypt(sealedText, key));
        Assert.NotEqual("{\"user_code\":7}", PacketEncrypt.AES_decrypt(sealedText, PacketEncrypt.GetAESKey()));
    }
}
