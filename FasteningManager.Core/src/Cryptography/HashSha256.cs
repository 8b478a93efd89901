/*
 * Derives bytes from a password with PBKDF2 over HMAC-SHA256 at 4096 iterations, returning as many
 * bytes as the caller asks for.
 */
using FasteningManager.DataModels;
using System.Security.Cryptography;

namespace FasteningManager.Core.Cryptography
{
    public static class HashSHA256
    {
        /// <summary>
        /// Here the int is the salt length, so each call draws a new random salt and the same
        /// password gives different bytes every time.
        /// </summary>
        public static byte[] GetHash(string pw, int size)
        {
            //　ハッシュ化
            var deriveBytes = new Rfc2898DeriveBytes(pw,
                                                     size,
                                                     4096,
                                                     new HashAlgorithmName("SHA256"));

            return deriveBytes.GetBytes(size);
        }

        public static byte[] GetHash(string pw, string salt) => GetHash(pw, salt, 32);


        /// <summary>
        /// The salt is Base64 text, and the same password with the same salt always yields the same
        /// bytes.
        /// </summary>
        public static byte[] GetHash(string pw, string salt, int size)
        {
            //　ハッシュ化
            var deriveBytes = new Rfc2898DeriveBytes(pw,
                                                     salt.ToBase64Decord(),
                                                     4096,
                                                     new HashAlgorithmName("SHA256"));

            return deriveBytes.GetBytes(size);
        }
    }
}
