/*
 * Turns strings into Base64 text and back with AES in CBC mode, using one static key for both
 * directions. EncryptData writes the IV followed by the ciphertext. DecryptData splits that layout
 * at the block size, so it only reads text produced by EncryptData with this same key. Malformed
 * Base64 and failed decryption come back as an empty string rather than an exception.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RGPlugins.Utilities
{
    /// <summary>
    /// Encrypts the app's own small files (local prices, logs): AES with a random IV in front,
    /// as Base64. DecryptData gives an empty string for text it did not produce.
    /// </summary>
    public static class CryptoUtil
    {
        /// <summary>
        /// SHA-256 yields 32 bytes, so AES runs with a 256-bit key.
        /// </summary>
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("RGPlugins.Utilities.CryptoUtil"));

        public static string EncryptData(string data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // A fresh IV on each call makes the same input encrypt differently every time. The
                // IV is stored in front of the ciphertext for decryption.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(data ?? string.Empty);
                // EncryptCbc pads with PKCS7. For "abc", 3 bytes become one 16-byte block; with
                // the 16-byte IV that makes 32 bytes, or 44 Base64 characters. An empty input
                // still yields one full padding block.
                byte[] cipher = aes.EncryptCbc(plain, aes.IV);

                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string DecryptData(string data)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(data);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = Key;
                    // AES has a 128-bit block, so the IV length is 16 bytes.
                    int ivLength = aes.BlockSize / 8;
                    // Input of 16 bytes or fewer holds at most an IV and no ciphertext block, so
                    // it decodes to an empty string.
                    if (bytes.Length <= ivLength)
                    {
                        return string.Empty;
                    }

                    byte[] iv = new byte[ivLength];
                    Buffer.BlockCopy(bytes, 0, iv, 0, ivLength);
                    // DecryptCbc strips the padding and throws CryptographicException when the key
                    // or the bytes do not fit; that exception is caught below.
                    byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(bytes, ivLength, bytes.Length - ivLength), iv);
                    return Encoding.UTF8.GetString(plain);
                }
            }
            catch (FormatException)
            {
                return string.Empty;
            }
            catch (CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
