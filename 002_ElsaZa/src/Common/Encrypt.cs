/*
 * Encrypts and decrypts strings with AES, deriving the key and IV from the constructor's password
 * and a fixed salt through Rfc2898DeriveBytes. EncryptString turns UTF-16 text into Base64, and
 * DecryptString reverses it. The round trip works only because both methods derive the key and IV
 * the same way and use the same text encoding.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ElsaZa.Common
{
    public class Encrypt
    {
        private string EncryptionKey { get; }
        public Encrypt(string encryptionKey)
        {
            this.EncryptionKey = encryptionKey;
        }

        public  string EncryptString(string clearText)
        {
            
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            
            using (Aes EncryptorAesCommon = Aes.Create())
            {

                byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, salt);
                // The key takes the first 32 derived bytes and the IV takes the next 16. Swapping
                // these two calls or changing the counts changes both values and leaves earlier
                // cipher text undecryptable.
                EncryptorAesCommon.Key = pdb.GetBytes(32);
                EncryptorAesCommon.IV = pdb.GetBytes(16);
                
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, EncryptorAesCommon.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearBytes, 0, clearBytes.Length);
                        cs.Close();
                    }
                    // This is read only after the CryptoStream has closed, because closing it
                    // writes the final padded block.
                    clearText = Convert.ToBase64String(ms.ToArray());
                    
                }
            }
            
            return clearText;
        }

        public string DecryptString(string cipherText)
        {
            // Spaces are turned back into '+', since URL form decoding turns '+' into spaces. A
            // null cipherText throws here, and text that isn't valid Base64 throws on the next
            // line.
            cipherText = cipherText.Replace(" ", "+");
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            
            using (Aes EncryptorAesCommon = Aes.Create())
            {
                byte[] salt = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(EncryptionKey, salt);
                EncryptorAesCommon.Key = pdb.GetBytes(32);
                EncryptorAesCommon.IV = pdb.GetBytes(16);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, EncryptorAesCommon.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherBytes, 0, cipherBytes.Length);
                        cs.Close();
                    }
                    // The bytes are decoded as UTF-16 to match EncryptString. With a wrong
                    // password, closing the stream above normally throws a CryptographicException
                    // for bad padding before this line is reached.
                    cipherText = Encoding.Unicode.GetString(ms.ToArray());
                    
                }
            }
           
            return cipherText;
        }
    }
    
}
