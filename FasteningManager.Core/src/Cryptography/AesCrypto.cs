/*
 * Encrypts and decrypts strings with AES, passing ciphertext, IV and key around as Base64 text.
 * Keys come from CreateKey, which stretches a master password with a Base64 salt through
 * HashSHA256. IVs come from CreateIv, which hashes a fresh GUID. The static settings are shared
 * across the process and read on every call, so Encrypt and Decrypt only round-trip while both see
 * the same settings, key and IV.
 */
using FasteningManager.DataModels;
using System;
using System.IO;
using System.Security.Cryptography;

namespace FasteningManager.Core.Cryptography
{
    public static class AesCrypto
    {
        /// <summary>
        /// ブロックサイズ
        /// </summary>
        public static int BlockSize { get; set; } = 128;

        /// <summary>
        /// 鍵長
        /// </summary>
        public static int KeySize { get; set; } = 128;

        /// <summary>
        /// 暗号化モード
        /// </summary>
        public static CipherMode Mode { get; set; } = CipherMode.CBC;

        /// <summary>
        /// パディングモード
        /// </summary>
        public static PaddingMode Padding { get; set; } = PaddingMode.PKCS7;

        /// <summary>
        /// 鍵生成
        /// </summary>
        /// <param name="masterPw">マスタ鍵</param>
        /// <param name="salt">ソルト</param>
        /// <returns>Base64文字列</returns>
        public static string CreateKey(string masterPw, string salt) => HashSHA256.GetHash(masterPw, salt, KeySize / 8).ToBase64Encord();

        /// <summary>
        /// IV生成
        /// </summary>
        /// <returns>Base64文字列</returns>
        public static string CreateIv() => HashSHA256.GetHash(Guid.NewGuid().ToString(), BlockSize / 8).ToBase64Encord();

        /// <summary>
        /// 暗号化
        /// </summary>
        /// <param name="src">元文字列</param>
        /// <param name="iv">IV</param>
        /// <param name="key">鍵</param>
        /// <returns>暗号化された文字列</returns>
        public static string Encrypt(string src, string iv, string key)
        {
            var cipher = string.Empty;
            var aes = new AesCryptoServiceProvider();
            aes.BlockSize = BlockSize;
            aes.KeySize = KeySize;
            aes.Mode = Mode;
            aes.Padding = Padding;
            // The decoded IV must be BlockSize/8 bytes long, which is 16 with the default 128, and
            // CreateIv produces exactly that length.
            aes.IV = iv.ToBase64Decord();
            aes.Key = key.ToBase64Decord();
            using (var ms = new MemoryStream())
            using (var enc = aes.CreateEncryptor())
            using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
            {
                // Closing the writer closes the CryptoStream, which writes the final PKCS7-padded
                // block, so the buffer is read only after this inner block ends; reading it
                // earlier would lose the last block.
                using (var sw = new StreamWriter(cs))
                {
                    sw.Write(src);
                }
                // Example: five bytes of UTF-8 text pad to one 16-byte block, which gives 24
                // Base64 characters; an empty string still yields one full block of padding.
                cipher = ms.ToArray().ToBase64Encord();
            }
            return cipher;
        }

        /// <summary>
        /// 復号化
        /// </summary>
        /// <param name="cipher">暗号化された文字列</param>
        /// <param name="iv">IV</param>
        /// <param name="key">鍵</param>
        /// <returns>元文字列</returns>
        public static string Decrypt(string cipher, string iv, string key)
        {
            var decrypt = string.Empty;
            var aes = new AesCryptoServiceProvider();
            aes.BlockSize = BlockSize;
            aes.KeySize = KeySize;
            aes.Mode = Mode;
            aes.Padding = Padding;
            aes.IV = iv.ToBase64Decord();
            aes.Key = key.ToBase64Decord();
            // The CryptoStream removes the padding when the reader reaches the end, and the reader
            // then decodes the remaining bytes back into text.
            using (var ms = new MemoryStream(cipher.ToBase64Decord()))
            using (var enc = aes.CreateDecryptor())
            using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Read))
            using (var sr = new StreamReader(cs))
            {
                decrypt = sr.ReadToEnd();
            }
            return decrypt;
        }
    }
}
