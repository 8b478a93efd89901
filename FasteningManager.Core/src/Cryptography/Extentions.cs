using System;

namespace FasteningManager.Core.Cryptography
{
    /// <summary>
    /// Thin wrappers over System.Convert. Invalid Base64 throws FormatException.
    /// </summary>
    public static class Extentions
    {
        /// <summary>
        /// バイト配列から Base64 文字列を作る
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        /// <returns></returns>
        public static string ToBase64Encord(this byte[] bytes) => System.Convert.ToBase64String(bytes);

        /// <summary>
        /// Base64 文字列を バイト配列にする
        /// </summary>
        /// <param name="bytes">Base64 文字列</param>
        /// <returns></returns>
        public static byte[] ToBase64Decord(this string bytes) => System.Convert.FromBase64String(bytes);
    }
}
