/*
 * Small helpers that resolve a converter type by name within this assembly and split a date-time
 * format string at spaces. The date part runs up to the last space and the time part starts after
 * the first one. With two spaces, as in "a b c", the date part is "a b" and the time part is "b
 * c"; with no space, both are empty.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace FasteningManager.Core.Misc
{
    public static class Utilities
    {
        public static Type GetConverterType(this string converterName)
        {
            // Assembly.GetType returns null when no class of that name exists in the Converters
            // namespace.
            return System.Reflection.Assembly.GetExecutingAssembly().GetType("FasteningManager.Core.Converters." + converterName);
        }

        /// <summary>
        /// `yyyy/MM/dd hh:mm` から日付部分だけ取る
        /// </summary>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public static string GetDateFormat(string formatString) => Regex.Match(formatString, @"^.+(?= .*)").Value;

        /// <summary>
        /// `yyyy/MM/dd hh:mm` から時間部分だけ取る
        /// </summary>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public static string GetTimeFormat(string formatString) => Regex.Match(formatString, @"(?<=.+ ).*").Value;
    }
}
