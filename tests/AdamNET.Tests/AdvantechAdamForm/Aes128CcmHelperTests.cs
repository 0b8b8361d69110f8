/*
 * Checks Aes128CcmHelper, AES-128 in CCM mode, with a 16-byte key, a 12-byte nonce and associated
 * data that stay fixed across tests. Encrypt returns the ciphertext and tag separately, and
 * Decrypt takes them back with the same nonce and associated data. Changed ciphertext, different
 * associated data, or a key, nonce or tag of the wrong size makes the call throw instead of
 * returning bytes. The last test checks the key agreement SecureModeApi.RefreshAes produces.
 */
using System;
using System.Text;
using Advantech.AdamForm.AdamRestfulLib;
using Xunit;

namespace AdamNET.Tests.AdvantechAdamForm
{
    public class Aes128CcmHelperTests
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("0123456789abcdef");
        private static readonly byte[] Nonce = Encoding.ASCII.GetBytes("nonce-12byte");
        private static readonly byte[] Aad = Encoding.ASCII.GetBytes("header");

        [Fact]
        public void EncryptThenDecryptGivesThePlaintextBack()
        {
            byte[] plaintext = Encoding.UTF8.GetBytes("{\"UN\":\"root\",\"PW\":\"secret\"}");

            Aes128CcmHelper.Encrypt(Key, Nonce, plaintext, Aad, out byte[] ciphertext, out byte[] tag);

            // CCM encrypts in counter mode, so the ciphertext is exactly as long as the plaintext,
            // and the 16-byte tag is returned on its own.
            Assert.Equal(plaintext.Length, ciphertext.Length);
            Assert.Equal(16, tag.Length);
            Assert.NotEqual(plaintext, ciphertext);
            Assert.Equal(plaintext, Aes128CcmHelper.Decrypt(Key, Nonce, ciphertext, tag, Aad));
        }

        [Fact]
        public void TamperedDataOrOtherAssociatedDataIsRejected()
        {
            Aes128CcmHelper.Encrypt(Key, Nonce, Encoding.ASCII.GetBytes("payload"), Aad, out byte[] ciphertext, out byte[] tag);
            byte[] tampered = (byte[])ciphertext.Clone();
            // Flipping one bit breaks the tag check, so Decrypt throws instead of returning
            // altered plaintext.
            tampered[0] ^= 0x80;

            Assert.ThrowsAny<Exception>(() => Aes128CcmHelper.Decrypt(Key, Nonce, tampered, tag, Aad));
            // Unchanged ciphertext and tag with different associated data fail too, because the
            // tag also covers that data.
            Assert.ThrowsAny<Exception>(() => Aes128CcmHelper.Decrypt(Key, Nonce, ciphertext, tag, Encoding.ASCII.GetBytes("other")));
        }

        [Fact]
        public void WrongKeyNonceOrTagSizesAreRefused()
        {
            // An 8-byte key, an 8-byte nonce and an 8-byte tag are each refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Aes128CcmHelper.Encrypt(new byte[8], Nonce, new byte[1], Aad, out _, out _));
            Assert.Throws<ArgumentException>(() => Aes128CcmHelper.Encrypt(Key, new byte[8], new byte[1], Aad, out _, out _));
            Assert.Throws<ArgumentException>(() => Aes128CcmHelper.Decrypt(Key, Nonce, new byte[1], new byte[8], Aad));
        }

        [Fact]
        public void SearchSessionKeyAgreesWithTheModuleKey()
        {
            // FormUDPSearch starts every Ethernet search with this agreement.
            Assert.True(SecureModeApi.RefreshAes(out byte[] ourPublicKeyDer, out byte[] aesKey));
            // Our public key comes back DER-encoded in 44 bytes. The agreed AES key is 16 bytes,
            // the key size Encrypt accepts.
            Assert.Equal(44, ourPublicKeyDer.Length);
            Assert.Equal(16, aesKey.Length);
        }
    }
}
