/*
 * Turns sequences of ICsvData objects into CSV lines and writes them to a file. Columns come from
 * public fields and properties that carry CsvMappingAttribute, sorted by its Index, and header
 * titles are read from the resource file. TtngDispInfo rows instead use a fixed column list. The
 * static FormatType supplies the separator and, for culture-selected columns, the format provider,
 * so it must be set before any conversion. Rows are formatted in parallel and put back into input
 * order before writing.
 */
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Lang;
using FasteningManager.Resources.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Reactive.Bindings;
using System.ComponentModel;
using System.Windows.Data;
using System.Reflection;
using System.Resources;
using FasteningManager.Core.Misc;

namespace FasteningManager.Core.Converters
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// CSV出力を定義する
    /// </summary>
    public class CsvConverter
    {
        /// <summary>
        /// 機種毎のCSVレイアウト制御
        /// </summary>
        public static CsvFormat FormatType { get; set; }

        /// <summary>
        /// CSV形式のファイルを作成する
        /// </summary>
        /// <typeparam name="T">CSV情報を定義するクラス</typeparam>
        /// <param name="src">CSV化元のリスト</param>
        /// <param name="filename">CSV出力先のファイル名</param>
        /// <param name="mode">Create/Append制御</param>
        public static void ToCsvData<T>(IEnumerable<T> src, string filename, string tgtNullValue = "", WriteMode mode = WriteMode.Create)
            where T : ICsvData
        {
            // Every row is formatted here, before the file is touched, while the sort back into
            // input order is deferred until the lines are written.
            var lines = ToCsvData(src, tgtNullValue);

            // ヘッダー付与が必要なモードの場合、ヘッダー行を付与
            if (mode == WriteMode.Create || mode == WriteMode.AppendCreate)
            {
                // Create and AppendCreate put the header first; Append writes only data rows, for
                // adding to a file that already has a header.
                lines = new[] { CreateColumnHeader<T>() }.Concat(lines);
            }

            // Create overwrites the file, while both append modes add to its end and create it if
            // absent. A mode missing from this table makes First throw InvalidOperationException.
            var modeWithAction = new[] {
                new { Mode = WriteMode.Create             , Proc = new Action<string, IEnumerable<string>, Encoding>(File.WriteAllLines) },
                new { Mode = WriteMode.Append             , Proc = new Action<string, IEnumerable<string>, Encoding>(File.AppendAllLines) },
                new { Mode = WriteMode.AppendCreate       , Proc = new Action<string, IEnumerable<string>, Encoding>(File.AppendAllLines) },
            };

            modeWithAction.First(x => x.Mode == mode).Proc(filename, lines, Encoding.UTF8);
        }

        /// <summary>
        /// CSV形式の行を取得する
        /// </summary>
        /// <typeparam name="T">CSV情報を定義するクラス</typeparam>
        /// <param name="src">CSV化元のリスト</param>
        private static IEnumerable<string> ToCsvData<T>(IEnumerable<T> src, string tgtNullValue = "")
            where T : ICsvData
        {
            // ForAll adds from several threads at once, so the collection must be synchronized;
            // each entry keeps its input position alongside its text.
            var syncList = new SynchronizedCollection<(int Index, string Value)>();

            int index = 0;
            // The counter is incremented as the sequential source is read, before the work is
            // spread over threads, so items get positions 0, 1, 2 in input order; the later sort
            // relies on these positions.
            src.Select(x => (Index: index++, Value: x))
               .AsParallel()
               .ForAll(x => 
                        { 
                            var s = ToCsvData(x.Value, tgtNullValue);
                            syncList.Add((x.Index, s));
                        });

            // 並列処理で順序が崩れるため、入力したときのIndex順にソートして、値をstringだけにする
            return syncList.OrderBy(x => x.Item1)
                            .Select(x => x.Item2);
        }


        /// <summary>
        /// CSV形式でレイアウトした行を取得する
        /// </summary>
        /// <typeparam name="T">CSV情報を定義するクラス</typeparam>
        /// <param name="src">CSV情報を定義するクラスのオブジェクト</param>
        private static string ToCsvData<T>(T src, string tgtNullValue = "") where T : ICsvData
        {
            IEnumerable<string> members;

            // The type check is exact, so only T declared as TtngDispInfo takes the fixed
            // 48-column layout. Every other T, including an interface type holding TtngDispInfo
            // objects, is laid out from attributes.
            if (typeof(T) == typeof(TtngDispInfo))
            {
                members = ToTtngCsvData(src as TtngDispInfo, tgtNullValue);
            }
            else
            {
                // Unattributed members sort with index -1 but yield null and are dropped. Members
                // with equal Index keep the order GetMembers returned. If tgtNullValue is itself
                // null, a member whose value is null also yields null, and its column disappears
                // from that row.
                members = GetMemberInfos(typeof(T))
                            .OrderBy(x => GetCsvIndexCore(x))
                            .Select(x => GetMemberValueToString(x, src, tgtNullValue))
                            .Where(x => x != null);
            }

            // CreateColumnHeader joins with the same separator, so header and row fields split the
            // same way.
            return string.Join(FormatType.GetCsvSeparator(), members);
        }

        private static string GetMemberValueToString<T>(MemberInfo member, T src, string tgtNullValue = "")
            where T : ICsvData
        {
            // Unattributed members return null, which the row builder uses to leave them out.
            var attr = GetCsvMappingAttribute(member);
            if (attr == null)
            {
                return null;
            }

            object value;
            object val;

            switch (member.MemberType)
            {
                case MemberTypes.Field:
                    // Fields are written with plain ToString, ignoring the attribute's Format and
                    // CultureSelect; a null field becomes tgtNullValue.
                    value = typeof(T).GetField(member.Name).GetValue(src);
                    return value?.ToString() ?? tgtNullValue;
                case MemberTypes.Property:
                    var pi = typeof(T).GetProperty(member.Name);
                    value = pi.GetValue(src, null);
                    // ReactiveProperty-typed members, detected by the type name prefix, are
                    // unwrapped to their current Value, so the wrapped value is written rather
                    // than the wrapper object.
                    val = (pi.PropertyType.Name.StartsWith("ReactiveProperty") == true) ? ((IReactiveProperty)value).Value : value;

                    // With CultureSelect the CSV format's provider is used; otherwise null is
                    // passed, which IFormattable treats as the current culture.
                    var culture = attr.CultureSelect ? FormatType.GetCsvFormatProvider() : null;

                    // Formattable values use attr.Format; for example, 12.34 with "F1" gives
                    // "12.3". Other values use ToString, and a null result becomes tgtNullValue.
                    return (val is IFormattable formattable ? formattable.ToString(attr.Format, culture) : (val != null ? val.ToString() : null)) ?? tgtNullValue;
                default:
                    // GetMemberInfos yields only fields and properties, so this branch is not
                    // reached from the callers shown here.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the column position from the attribute, or -1 for a null or unattributed member.
        /// Such members sort first and are then filtered out by the callers.
        /// </summary>
        private static int GetCsvIndexCore(MemberInfo mi)
        {
            if (mi == null)
            {
                return -1;
            }
            var attr = GetCsvMappingAttribute(mi);
            if (attr != null)
            {
                return attr.Index;
            }
            return -1;
        }

        /// <summary>
        /// CSV形式のヘッダー行を取得する
        /// </summary>
        /// <typeparam name="T">CSV情報を定義するクラス</typeparam>
        public static string CreateColumnHeader<T>() where T : ICsvData
        {
            // Index情報を元にソートし、ヘッダを取得する
            var members = GetMemberInfos(typeof(T))
                        .OrderBy(x => GetCsvIndexCore(x))
                        .Select(x => GetCsvColumnTitle<T>(x))
                        .Where(x => x != null);

            // Uses the same member order and filtering as the attribute path for rows, so each
            // title lines up with its value column. The header is built this way for every T,
            // TtngDispInfo included.
            return string.Join(FormatType.GetCsvSeparator(), members);
        }

        /// <summary>
        /// CSVのヘッダ名取得する
        /// </summary>
        /// <param name="member">CSVヘッダー列挙定義クラスのメンバー</param>
        private static string GetCsvColumnTitle<T>(MemberInfo member) where T : ICsvData
        {
            // Returning null drops the column from the header, just as rows drop unattributed
            // members.
            var attr = GetCsvMappingAttribute(member);
            if (attr == null)
                return null;

            // リソースファイルからカラムタイトルのベースとなる文字列を取得
            var title = new ResourceManager(typeof(Resources)).GetString(attr.ResourceId, LanguageService.Current.Culture);

            // コンバータの設定があるときは変換
            if (!string.IsNullOrEmpty(attr.Converter))
            {
                // The converter type is looked up by the name given in the attribute, and a new
                // instance is created for each title; it receives the resource text and may
                // replace it.
                var conv = Activator.CreateInstance(Utilities.GetConverterType(attr.Converter)) as IValueConverter;

                // 変換結果が空だったときは、DisplayNameToHeaderでオーバーライドする
                var result = conv.Convert(title, typeof(string), null, null) as string;

                // An empty conversion result falls back to the member's
                // DisplayNameToHeaderAttribute description, or to an empty string when that
                // attribute is absent. An empty title keeps the column in the header, unlike null,
                // which drops it.
                if (string.IsNullOrEmpty(result))
                {

                    var meta = member.GetCustomAttribute<DisplayNameToHeaderAttribute>();
                    return meta?.Description ?? string.Empty;
                }
                else
                {
                    return result;
                }
            }

            // Without a converter the resource text is used as is. It is read in
            // LanguageService.Current.Culture, which can differ from the culture used to format
            // numbers.
            return title;
        }

        /// <summary>
        /// CSVマッピング処理で利用している属性を取得する
        /// </summary>
        private static CsvMappingAttribute GetCsvMappingAttribute(MemberInfo mi)
        {
            // Inherited attributes are not considered, and when a member carries several
            // CsvMappingAttribute instances only the first one returned is used.
            return mi.GetCustomAttributes(typeof(CsvMappingAttribute), false)
                     .Cast<CsvMappingAttribute>()
                     .FirstOrDefault();
        }

        /// <summary>
        /// CSVの元とするメンバー（フィールド・プロパティ）を取得する
        /// </summary>
        /// <param name="target">CSVの元とするクラス</param>
        private static IEnumerable<MemberInfo> GetMemberInfos(Type target)
        {
            // GetMembers without binding flags returns only public instance and static members, so
            // non-public fields and properties never become columns.
            return target.GetMembers()
                    .Where(x => x.MemberType == MemberTypes.Field || x.MemberType == MemberTypes.Property);
        }

        /// <summary>
        /// 値をParseできるように文字列にして返します
        /// </summary>
        private static string GetValueToString(object value, string tgtNullValue, string format = "", bool culture = false)
        {
            // Formats the fixed TtngDispInfo columns the way attributed properties are formatted.
            // IFormattable values use the given format and the optional CSV provider, others fall
            // back to ToString, and a null value becomes tgtNullValue.
            var formattable = value as IFormattable;

            CultureInfo formatProvider;
            if (formattable != null)
            {
                formatProvider = culture ? FormatType.GetCsvFormatProvider() : null;
                // An empty format gives the type's default text, and with culture false the null
                // provider means the current culture. For example, 3.46 with "F1" and culture true
                // gives "3.5", written with the CSV provider's decimal separator.
                return formattable.ToString(format, formatProvider) ?? tgtNullValue;
            }
            return (value != null ? value.ToString() : null) ?? tgtNullValue;
        }

        /// <summary>
        /// Ttngsの表示/CSV出力情報を取得する
        /// </summary>
        private static IEnumerable<string> ToTtngCsvData(TtngDispInfo src, string tgtNullValue)
        {
            // The list order is the column order of a TtngDispInfo row. Columns passed true (the
            // torque, offset, angle and the Upper/Lower/Work/Ttng time values) use the CSV format
            // provider; the rest use the current culture.
            return new List<string>
            {
                GetValueToString(src.RecvName             ,tgtNullValue,"",false),
                GetValueToString(src.RecvModel            ,tgtNullValue,"",false),
                GetValueToString(src.RecvInformation      ,tgtNullValue,"",false),
                GetValueToString(src.ToolNo               ,tgtNullValue,"",false),
                GetValueToString(src.ToolModel            ,tgtNullValue,"",false),
                GetValueToString(src.ToolIdentifier       ,tgtNullValue,"",false),
                GetValueToString(src.ComIdentifier        ,tgtNullValue,"",false),
                GetValueToString(src.ControlMode          ,tgtNullValue,"",false),
                GetValueToString(src.Count                ,tgtNullValue,"",false),
                GetValueToString(src.BatchNum             ,tgtNullValue,"",false),
                GetValueToString(src.BatchCount           ,tgtNullValue,"",false),
                GetValueToString(src.TtngPgNo             ,tgtNullValue,"",false),
                GetValueToString(src.Date                 ,tgtNullValue,"",false),
                GetValueToString(src.Time                 ,tgtNullValue,"",false),
                GetValueToString(src.OkNok                ,tgtNullValue,"",false),
                GetValueToString(src.NokMessage           ,tgtNullValue,"",false),
                GetValueToString(src.FwdRev               ,tgtNullValue,"",false),
                GetValueToString(src.ShutoffTrq           ,tgtNullValue,"F1",true),
                GetValueToString(src.UpperTrq             ,tgtNullValue,"F1",true),
                GetValueToString(src.LowerTrq             ,tgtNullValue,"F1",true),
                GetValueToString(src.ResultTrq            ,tgtNullValue,"F1",true),
                GetValueToString(src.OffsetCt             ,tgtNullValue,"F2",true),
                GetValueToString(src.OffsetDt             ,tgtNullValue,"F2",true),
                GetValueToString(src.ConvUpperTrq         ,tgtNullValue,"F2",true),
                GetValueToString(src.ConvLowerTrq         ,tgtNullValue,"F2",true),
                GetValueToString(src.ConvResultTrq        ,tgtNullValue,"F2",true),
                GetValueToString(src.CollectConvTrq       ,tgtNullValue,"F2",true),
                GetValueToString(src.UpperNoLoadAng       ,tgtNullValue,"F0",true),
                GetValueToString(src.LowerNoLoadAng       ,tgtNullValue,"F0",true),
                GetValueToString(src.NoLoadAng            ,tgtNullValue,"F0",true),
                GetValueToString(src.UpperSeatedAng       ,tgtNullValue,"F0",true),
                GetValueToString(src.LowerSeatedAng       ,tgtNullValue,"F0",true),
                GetValueToString(src.SeatedAng            ,tgtNullValue,"F0",true),
                GetValueToString(src.ImpactCount          ,tgtNullValue,"F0",false),
                GetValueToString(src.UpperRoundPulse      ,tgtNullValue,"F0",false),
                GetValueToString(src.LowerRoundPulse      ,tgtNullValue,"F0",false),
                GetValueToString(src.RoundPulse           ,tgtNullValue,"F0",false),
                GetValueToString(src.UpperTtngTime        ,tgtNullValue,"F2",true),
                GetValueToString(src.LowerTtngTime        ,tgtNullValue,"F2",true),
                GetValueToString(src.WorkTime             ,tgtNullValue,"F2",true),
                GetValueToString(src.TtngTime             ,tgtNullValue,"F1",true),
                GetValueToString(src.BatteryLevel         ,tgtNullValue,"F0",false),
                GetValueToString(src.ErrMessage           ,tgtNullValue,"",false),
                GetValueToString(src.TotalWorkTime        ,tgtNullValue,"F0",false),
                GetValueToString(src.TotalImpactTime      ,tgtNullValue,"F0",false),
                GetValueToString(src.TotalImpactScrewCount,tgtNullValue,"F0",false),
                GetValueToString(src.TotalScrewCount      ,tgtNullValue,"F0",false),
                GetValueToString(src.BatteryMfgDate       ,tgtNullValue,"yyyy/MM/dd", false),
            };
        }
    }
}
