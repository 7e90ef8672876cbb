using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web.Services;

namespace MainWebsite.Page_Class
{
    public static class Encryption
    {
        /// <summary>
        /// Encodes the text as UTF-16, encrypts it with AES using a 256-bit key and 128-bit IV
        /// derived from the EncryptionKey app setting, and returns Base64 that Decrypt reverses.
        /// </summary>
        public static string Encrypt(string clearText)
        {
            string EncryptionKey = System.Configuration.ConfigurationManager.AppSettings["EncryptionKey"];
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            // Decrypt uses the same salt array; if either one changes, the derived key and IV no
            // longer match and decryption fails.
            byte[] saltBytes = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, saltBytes);
                encryptor.Key = pdb.GetBytes(32);
                // The IV is the 16 bytes that follow the 32 key bytes from the same derivation, so
                // both methods must make these calls in this order.
                encryptor.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        // Closing flushes the final padded block into the memory stream before
                        // ToArray reads it.
                        cs.Close();
                    }
                    clearText = Convert.ToBase64String(ms.ToArray());
                }
            }
            return clearText;
        }

        public static string Decrypt(string cipherText)
        {
            string EncryptionKey = System.Configuration.ConfigurationManager.AppSettings["EncryptionKey"];
            // Turns spaces back into plus signs, since URL query decoding turns a plus in Base64
            // text into a space.
            cipherText = cipherText.Replace(" ", "+");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            byte[] saltBytes = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };
            using (Aes encryptor = Aes.Create())
            {
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, saltBytes);
                encryptor.Key = pdb.GetBytes(32);
                encryptor.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    // Uses the same Unicode encoding as Encrypt, so the original string comes
                    // back.
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                }
            }
            return cipherText;
        }
    }
}
