/*
 * Wraps BouncyCastle's AES in CCM mode with a 16-byte key, 12-byte nonce and 16-byte tag, keeping
 * the ciphertext and tag as separate arrays. Encrypt runs the cipher once and splits its combined
 * output. Decrypt joins the two parts back into the layout CCM expects, so output from Encrypt can
 * be fed straight back with the same key, nonce and associated data.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using System;

namespace Advantech.AdamForm.AdamRestfulLib
{
    public static class Aes128CcmHelper
    {
        private const int KeySize = 16; // 128 bits
        private const int NonceSize = 12; // 96 bits
        private const int TagSize = 16; // 128 bits (used in AEAD parameters)

        public static void Encrypt(byte[] key, byte[] nonce, byte[] plaintext, byte[] associatedData, out byte[] ciphertext, out byte[] tag)
        {
            // Both methods reject a wrong key or nonce length with ArgumentException before
            // touching the cipher.
            if (key.Length != KeySize) throw new ArgumentException($"Key must be {KeySize} bytes.");
            if (nonce.Length != NonceSize) throw new ArgumentException($"Nonce must be {NonceSize} bytes.");

            var ccm = new CcmBlockCipher(new AesEngine());
            // You MUST specify the tag size (MAC length) when creating AeadParameters
            var parameters = new AeadParameters(new KeyParameter(key), TagSize * 8, nonce, associatedData);
            ccm.Init(true, parameters);

            // Pre-allocate output buffer. Output will be ciphertext + tag.
            byte[] output = new byte[ccm.GetOutputSize(plaintext.Length)];
            int processed = ccm.ProcessBytes(plaintext, 0, plaintext.Length, output, 0);
            processed += ccm.DoFinal(output, processed);

            // Split the output into ciphertext and tag
            ciphertext = new byte[plaintext.Length];
            tag = new byte[TagSize];
            Array.Copy(output, 0, ciphertext, 0, plaintext.Length);
            Array.Copy(output, plaintext.Length, tag, 0, TagSize);
        }

        public static byte[] Decrypt(byte[] key, byte[] nonce, byte[] ciphertext, byte[] tag, byte[] associatedData)
        {
            if (key.Length != KeySize) throw new ArgumentException($"Key must be {KeySize} bytes.");
            if (nonce.Length != NonceSize) throw new ArgumentException($"Nonce must be {NonceSize} bytes.");
            // The tag length is checked here because the copy below always takes exactly 16 bytes
            // from it.
            if (tag.Length != TagSize) throw new ArgumentException($"Tag must be {TagSize} bytes.");

            var ccm = new CcmBlockCipher(new AesEngine());
            var parameters = new AeadParameters(new KeyParameter(key), TagSize * 8, nonce, associatedData);
            ccm.Init(false, parameters);

            // Combine ciphertext and tag for decryption
            byte[] ciphertextWithTag = new byte[ciphertext.Length + TagSize];
            Array.Copy(ciphertext, 0, ciphertextWithTag, 0, ciphertext.Length);
            Array.Copy(tag, 0, ciphertextWithTag, ciphertext.Length, TagSize);

            byte[] output = new byte[ccm.GetOutputSize(ciphertextWithTag.Length)];
            int processed = ccm.ProcessBytes(ciphertextWithTag, 0, ciphertextWithTag.Length, output, 0);
            // DoFinal checks the tag against the associated data and ciphertext and throws
            // InvalidCipherTextException on a mismatch, so altered input never yields plaintext.
            processed += ccm.DoFinal(output, processed);

            // Return the original plaintext, which is the first part of the result
            byte[] plaintext = new byte[processed];
            Array.Copy(output, 0, plaintext, 0, processed);
            return plaintext;
        }
    }
}
