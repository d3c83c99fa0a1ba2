/*
 * Converts strings to and from Base64 text with Rijndael, using a key and IV made from fixed
 * passphrases. Both methods build the same cipher state on every call, so a string from
 * EncryptString goes back through DecryptString. Neither method keeps state between calls.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;

namespace RalnoVan.Helper
{
    public class Cryptology
    {
        #region Methods
        /// <summary>
        /// Decrypts a string.
        /// </summary>
        /// <param name="cipherText">String to be descrypted.</param>
        /// <returns>Descryptionized string.</returns>
        public static string DecryptString(string cipherText)
        {
            MD5CryptoServiceProvider MD5;

            // If the MD5 provider cannot be created, the method returns the literal "No Crypto"
            // instead of throwing. Callers cannot tell that text apart from a real result.
            try
            {
                MD5 = new MD5CryptoServiceProvider();
            }
            catch (InvalidOperationException ex)
            {
                Trace.TraceWarning("Can't MD5 Crypto... no problem - the param wasn't null: {0}", ex);
                return "No Crypto";
            }
            UTF8Encoding utf8 = new UTF8Encoding();
            RijndaelManaged rijndael =  new RijndaelManaged();
            // MD5 gives 16 bytes, so the key is 128 bits and the IV matches Rijndael's default
            // 128-bit block. The other mode and padding settings stay at their library defaults,
            // which must match the encrypting side.
            rijndael.Key = MD5.ComputeHash(utf8.GetBytes("KEY_PASSPHRASE_PLACEHOLDER"));
            rijndael.IV = MD5.ComputeHash(utf8.GetBytes("IV_PASSPHRASE_PLACEHOLDER"));
            MemoryStream ms = new MemoryStream();
            ICryptoTransform icto = rijndael.CreateDecryptor();
            CryptoStream cs = new CryptoStream(ms, icto,
                CryptoStreamMode.Write);

            try
            {
                // Text that is not Base64 throws FormatException here. Cipher bytes made with
                // another key, or with bad padding, throw CryptographicException at
                // FlushFinalBlock. In both cases the finally block still closes the streams.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                cs.Write(cipherBytes, 0, cipherBytes.Length);
                cs.FlushFinalBlock();
                byte[] plainBytes = ms.ToArray();
                // The plaintext bytes are read back as ASCII, mirroring EncryptString.
                return Encoding.ASCII.GetString(plainBytes, 0, plainBytes.Length);
            }
            finally
            {
                ms.Close();
                cs.Close();
            }
        }


        /// <summary>
        /// Encrypts a string.
        /// </summary>
        /// <param name="plainText">String to be encrypted.</param>
        /// <returns>Encryptionized string.</returns>
        public static string EncryptString(string plainText)
        {
            MD5CryptoServiceProvider MD5;
            try
            {
                MD5 = new MD5CryptoServiceProvider();
            }
            catch (InvalidOperationException ex)
            {
                Trace.TraceWarning("Can't MD5 Crypto... no problem - the param wasn't null: {0}", ex);
                return "No Crypto";
            }
            
            UTF8Encoding utf8 = new UTF8Encoding();
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Key = MD5.ComputeHash(utf8.GetBytes("KEY_PASSPHRASE_PLACEHOLDER"));
            rijndael.IV = MD5.ComputeHash(utf8.GetBytes("IV_PASSPHRASE_PLACEHOLDER"));
            MemoryStream ms = new MemoryStream();
            ICryptoTransform icto = rijndael.CreateEncryptor();
            CryptoStream cs = new CryptoStream(ms, icto,
                CryptoStreamMode.Write);

            // Convert our string to a byte array.
            byte[] plainBytes = Encoding.ASCII.GetBytes(plainText);
            // ASCII encoding turns every non-ASCII character into '?', so such characters do not
            // survive a round trip.
            cs.Write(plainBytes, 0, plainBytes.Length);
            // FlushFinalBlock writes the last padded block. It must run before ms.ToArray, or the
            // final block would be missing from the output.
            cs.FlushFinalBlock();

            // Define a buffer to hold our output.          
            byte[] cipherBytes = ms.ToArray();
            ms.Close();
            cs.Close();
            // Convert that to a string in Base64 encoding.
            return Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length);
        }
        #endregion Methods
    }
}
