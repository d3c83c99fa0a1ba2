/*
 * Encrypts and decrypts strings with Rijndael, using a key and IV that both methods derive the
 * same way from two constant phrases, so the output of EncryptString can be read back by
 * DecryptString. Each call hashes the phrases with MD5 and runs the bytes through a CryptoStream
 * into a memory buffer. Text goes in and out as ASCII, and the cipher text is carried as Base64.
 * The calls share no state except the static logger.
 */
namespace RalnoVan.Cryptology
{
    using RalnoVan.Diagnostics;
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Class used to handle encryption and decryption of configuration items.
    /// </summary>
    public sealed class Cryptology
    {
        /// <summary>
        /// Knuth - Seminumerical Algorithms
        /// </summary>
        private const string PASSWORD_TO_HASH = "Knuth - Seminumerical Algorithms";

        /// <summary>
        /// Unable to encrypt due to user's FIPS policy setting at registry setting HKLM\System\CurrentControlSet\Control\Lsa\FipsAlgorithmPolicy
        /// </summary>
        private const string FIPS_POLICY_NOT_ALLOW = "Unable to encrypt due to user's FIPS policy setting at registry setting HKLM\\System\\CurrentControlSet\\Control\\Lsa\\FipsAlgorithmPolicy";

        /// <summary>
        /// Knuth - Fundamental Algorithms
        /// </summary>
        private const string SALT_TO_HASH = "Knuth - Fundamental Algorithms";

        /// <summary>
        /// A logging object used to implement all logging exposed in this class.
        /// </summary>
        private static readonly Logger logger = new Logger(typeof(Cryptology).FullName);

        /// <summary>
        /// Gets the logging object used by this class.
        /// </summary>
        private static Logger Logger
        {
            get { return logger; }
        }

        /// <summary>
        /// Decrypts a cipher text string into a plain text string.
        /// </summary>
        /// <param name="cipherText">Cipher text to decode.</param>
        /// <returns>Decoded plain text string.</returns>
        public static string DecryptString(string cipherText)
        {
            MD5CryptoServiceProvider md5CryptoService;
            try
            {
                // The platform can refuse to create the MD5 provider, for example under an
                // enforced FIPS policy. In that case the error is logged as a warning and the
                // method gives up.
                md5CryptoService = new MD5CryptoServiceProvider();
            }
            catch (InvalidOperationException ex)
            {
                Cryptology.Logger.Warn(string.Empty, ex);
                // An empty result here looks the same as a decrypted empty string.
                return string.Empty;
            }

            UTF8Encoding utf8Encoding = new UTF8Encoding();
            RijndaelManaged key = new RijndaelManaged();
            // MD5 yields 16 bytes, so this is a 128-bit key, and the 16-byte IV fits Rijndael's
            // default 128-bit block. Both must be derived exactly as in EncryptString, or
            // decryption fails.
            key.Key = md5CryptoService.ComputeHash(utf8Encoding.GetBytes(PASSWORD_TO_HASH));
            key.IV = md5CryptoService.ComputeHash(utf8Encoding.GetBytes(SALT_TO_HASH));
            MemoryStream memoryStream = new MemoryStream();
            ICryptoTransform decryptor = key.CreateDecryptor();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);
            string outString;

            try
            {
                // Null or malformed Base64 input throws here. The finally block still closes the
                // streams, and the exception reaches the caller.
                byte[] fromBase64String = Convert.FromBase64String(cipherText);
                cryptoStream.Write(fromBase64String, 0, fromBase64String.Length);
                // This removes the padding from the last block. Input not made by EncryptString
                // usually throws CryptographicException here.
                cryptoStream.FlushFinalBlock();
                byte[] plainBytes = memoryStream.ToArray();
                outString = Encoding.ASCII.GetString(plainBytes, 0, plainBytes.Length);
            }
            finally
            {
                memoryStream.Close();
                cryptoStream.Close();
            }

            return outString;
        }

        /// <summary>
        /// Encrypts a plain text string into a cipher text string.
        /// </summary>
        /// <param name="plainText">Plain text to encrypt.</param>
        /// <returns>Encoded cipher text string.</returns>
        public static string EncryptString(string plainText)
        {
            MD5CryptoServiceProvider md5CryptoService;
            try
            {
                // This is the same provider check as in DecryptString: on failure, it logs a
                // warning and returns an empty string.
                md5CryptoService = new MD5CryptoServiceProvider();
            }
            catch (InvalidOperationException ex)
            {
                Cryptology.Logger.Warn(string.Empty, ex);
                return string.Empty;
            }

            UTF8Encoding utf8Encoding = new UTF8Encoding();
            RijndaelManaged key = new RijndaelManaged();
            key.Key = md5CryptoService.ComputeHash(utf8Encoding.GetBytes(PASSWORD_TO_HASH));
            key.IV = md5CryptoService.ComputeHash(utf8Encoding.GetBytes(SALT_TO_HASH));
            MemoryStream memoryStream = new MemoryStream();
            ICryptoTransform encryptor = key.CreateEncryptor();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            // Characters outside ASCII become '?', so they don't come back unchanged from
            // DecryptString. A null plainText throws here.
            byte[] bytes = Encoding.ASCII.GetBytes(plainText);

            cryptoStream.Write(bytes, 0, bytes.Length);
            // The data is padded to whole 16-byte blocks. For example, "hello" (5 bytes) gives 16
            // cipher bytes and 24 Base64 characters, and an empty string still gives one block.
            cryptoStream.FlushFinalBlock();
            byte[] cipherBytes = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(cipherBytes, 0, cipherBytes.Length);
        }
    }
}
