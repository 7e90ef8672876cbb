/*
 * Encrypts and decrypts strings with a 256-bit key derived from a passphrase, using CBC mode and
 * Base64 text on the outside. Both methods derive the key the same way through PasswordDeriveBytes
 * from the passphrase alone and use the one fixed initVectorBytes, so the same plaintext and
 * passphrase always give the same ciphertext. Decrypt only recovers text encrypted with the same
 * passphrase.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace MainWebsite
{
    public static class StringCipher
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int keysize = 256;

        /// <summary>
        /// Encodes plainText as UTF-8, encrypts it with RijndaelManaged's default block size and
        /// padding, and Base64-encodes the output; a 5-byte input fills one 16-byte block and
        /// returns 24 Base64 characters. A null plainText throws from GetBytes.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                // keysize / 8 gives 32 bytes, the 256-bit key size named by the constant.
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                cryptoStream.FlushFinalBlock();
                                // ToArray is read only after FlushFinalBlock writes the last
                                // padded block; reading it earlier would leave that block out.
                                return Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses Encrypt: Base64-decode, derive the same key, decrypt with the same IV, then
        /// UTF-8-decode the bytes produced. Text that is not valid Base64 throws FormatException,
        /// and a wrong passphrase normally fails padding removal with a CryptographicException.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null))
            {
                byte[] keyBytes = password.GetBytes(keysize / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // The buffer is sized to the ciphertext length, which is never
                                // shorter than the plaintext because padding only adds bytes;
                                // decryptedByteCount then trims the unused tail.
                                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both methods share this fixed IV, so changing it makes every string encrypted before the
        /// change fail to decrypt.
        /// </summary>
        private static readonly byte[] initVectorBytes = Encoding.ASCII.GetBytes("tu89geji340t89u2");
    }
}
