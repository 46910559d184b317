/*
 * Encrypts a string with AES in ECB mode under a key given as UTF-8 text and returns the result as
 * Base64. Encrypt configures a RijndaelManaged instance and hands it to EncryptStringToBytes. That
 * method uses addByte to pad the UTF-8 plaintext with zero bytes to a multiple of 16, because the
 * cipher itself is set to add no padding.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace ElsaZa.Common
{
    public class EncryptAESECB
    {
        public EncryptAESECB()
        {
        }

        public static string Encrypt(string stringToEncrypt, string key)
        {
            using (RijndaelManaged myRijndael = new RijndaelManaged())
            {
                // The key's UTF-8 length must be 16, 24 or 32 bytes; any other length throws when
                // it is assigned.
                myRijndael.Key = Encoding.UTF8.GetBytes(key);
                myRijndael.Mode = CipherMode.ECB;
                // ECB encrypts each block on its own and never reads the IV.
                myRijndael.IV = new byte[16];
                myRijndael.Padding = PaddingMode.None;
                return EncryptStringToBytes(stringToEncrypt, myRijndael);
            }
        }

        static string EncryptStringToBytes(string plainText, RijndaelManaged myRijndael)
        {
            byte[] encrypted;

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = myRijndael.CreateEncryptor(myRijndael.Key, myRijndael.IV);

            // Create the streams used for encryption. 
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {

                    //Write all data to the stream.
                    byte[] plainByte = Encoding.UTF8.GetBytes(plainText);
                    // For example, 20 UTF-8 bytes become 32 with 12 zeros appended, 16 bytes stay
                    // 16, and empty text stays empty and encrypts to no bytes.
                    plainByte = addByte(plainByte, 16);
                    csEncrypt.Write(plainByte, 0, plainByte.Length);
                    csEncrypt.Close();
                }
                encrypted = msEncrypt.ToArray();
            }

            // Return the encrypted bytes from the memory stream.
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Rounds the length up by integer division: a length of 20 with pad 16 gives ((20 + 15) /
        /// 16) * 16 = 32.
        /// </summary>
        static byte[] addByte(byte[] encrypt, int pad)
        {
            // calcolo il padding
            byte[] tmpByte = new byte[((encrypt.Length + pad - 1) / pad) * pad];
            for (int i = 0; i < tmpByte.Length; i++)
            {
                if (i < encrypt.Length)
                {
                    tmpByte[i] = encrypt[i];
                }
                else
                {
                    // in questo caso aggiungo "byte di riempimento" di valore 0
                    // http://msdn.microsoft.com/en-us/library/system.security.cryptography.paddingmode.aspx
                    tmpByte[i] = 0;
                }
            }
            return tmpByte;
        }
    }
}
