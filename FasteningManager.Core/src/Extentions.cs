/*
 * Extension helpers shared across the app: they derive view names and IDs, convert numbers and
 * Base64, parse model names into enums and copy entities. Most enum helpers turn the value into
 * its declaring field with GetField(ToString()) and read a custom attribute from it. They fall
 * back to a default, an empty string or null when the field or attribute is missing. Torque
 * conversion goes through the unit held by TorqueUnitService.Current, so the same number converts
 * differently whenever that unit changes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Mvvm;
using FasteningManager.Core.Misc;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.Core
{
    /// <summary>
    /// 共通拡張メソッド定義クラス
    /// </summary>
    public static class Extentions
    {
        /// <summary>
        /// ViewModel から ViewModel名 を生成
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public static string ToViewName<T>(this T viewModel) where T : ViewModelBase => viewModel.GetType().Name.Replace("ViewModel", string.Empty);

        /// <summary>
        /// ViewNameから 画面ID を取得
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ToViewId(this string name)
        {
            // The lookbehind and lookahead keep only the text between a leading View and a
            // trailing ViewModel, so "ViewLoginViewModel" yields "Login".
            var match = Regex.Match(name, "(?<=View).+(?=ViewModel)");
            // Names without that shape, such as "Login", come back unchanged instead of failing.
            if (!match.Success) return name;

            return match.Value;
        }

        /// <summary>
        /// Object から Type Name を生成
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToTypeName(this object obj) => obj.GetType().Name;


        /// <summary>
        /// 受信機名（数値）から数値を取得
        /// </summary>
        /// <param name="recvNoStr"></param>
        /// <returns></returns>
        public static int GetRecvNo(this string recvNoStr) => int.TryParse(Regex.Replace(recvNoStr, "[^0-9]", ""), out var result) ? result : 0;

        /// <summary>
        /// トルク単位Factor値を取得
        /// </summary>
        /// <param name="trqUnit"></param>
        /// <returns></returns>
        public static double GetTrqUnitFactor(this TorqueUnitType trqUnit)
        {
            var idType = trqUnit.GetType();
            // An enum value's ToString gives its member name, which GetField maps to the field
            // that carries the attributes. A value not defined in the enum prints as a number,
            // finds no field and falls to the default below.
            var memInfo = idType.GetField(trqUnit.ToString());

            // Only the first UnitFactorAttribute counts. A missing field or attribute gives 1, so
            // ConvTrqUnitToNm and ConvTrqUnitFromNm then leave the value unchanged, for example 10
            // stays 10.
            return memInfo?.GetCustomAttributes(false).OfType<UnitFactorAttribute>().FirstOrDefault()?.NmBaseFactor ?? 1d;
        }

        /// <summary>
        /// トルク単位表示名を取得
        /// </summary>
        /// <param name="trqUnit"></param>
        /// <returns></returns>
        public static string GetTrqUnitDispName(this TorqueUnitType trqUnit)
        {
            var idType = trqUnit.GetType();
            var memInfo = idType.GetField(trqUnit.ToString());

            var display = memInfo?.GetCustomAttributes(false).OfType<DisplayAttribute>().FirstOrDefault();
            // GetName can return a localized name. When it yields null the raw Name is tried, and
            // a member without a DisplayAttribute gives an empty string rather than null.
            return display?.GetName() ?? display?.Name ?? string.Empty;
        }

        /// <summary>
        /// 一度に表示するアイテム数を取得
        /// </summary>
        /// <param name="gridType"></param>
        /// <returns></returns>
        public static int GetItemsParPage(this PageDataGridType gridType)
        {
            var idType = gridType.GetType();
            var memInfo = idType.GetField(gridType.ToString());

            // Without a PageGridTypeAdditionAttribute the page size falls back to 1 item, not 0,
            // so callers dividing by it do not meet zero from this path.
            return memInfo?.GetCustomAttributes(false).OfType<PageGridTypeAdditionAttribute>().FirstOrDefault()?.ItemsParPage ?? 1;
        }

        /// <summary>
        /// バイト配列をBase64にエンコード
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToBase64Encord(this byte[] src) => Convert.ToBase64String(src);

        /// <summary>
        /// バイト配列
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static byte[] ToBase64Decord(this string src) => Convert.FromBase64String(src);

        /// <summary>
        /// トルク単位→Nm変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double ConvTrqUnitToNm(this double src) => src * TorqueUnitService.Current.TorqueUnit.GetTrqUnitFactor();

        /// <summary>
        /// Nm→トルク単位変換
        /// </summary>
        /// <param name="nm"></param>
        /// <returns></returns>
        public static double ConvTrqUnitFromNm(this double nm) => nm / TorqueUnitService.Current.TorqueUnit.GetTrqUnitFactor();

        /// <summary>
        /// 受信機型式ネームから型式種類を取得
        /// </summary>
        /// <param name="recv"></param>
        /// <returns></returns>
        public static RecvModelType? GetModelType(this ReceiverModelNames recv)
        {
            var idType = recv.GetType();
            var memInfo = idType.GetField(recv.ToString());
            // Null when the member has no ReceiverModelTypeAttribute or the value is not a defined
            // member of the enum.
            return memInfo?.GetCustomAttribute<ReceiverModelTypeAttribute>()?.Type;
        }

        /// <summary>
        /// 型式名文字列から<see cref="ReceiverModelNames"/>へEnum変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static ReceiverModelNames ToReceiverModelNames(this string src)
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric strings, even ones
            // matching no defined member. A null or otherwise unmatched string ends in
            // UnknownModelException rather than a default value.
            if (!Enum.TryParse<ReceiverModelNames>(src, out var modelName))
                throw new UnknownModelException(src);

            return modelName;
        }

        /// <summary>
        /// Toolの型式ネームから型式種類を取得
        /// </summary>
        /// <param name="tool"></param>
        /// <returns></returns>
        public static ToolModelType? GetModelType(this ToolModelNames tool)
        {
            var idType = tool.GetType();
            var memInfo = idType.GetField(tool.ToString());
            // Same attribute lookup as the receiver overload. It is null when the
            // ToolModelTypeAttribute is absent.
            return memInfo?.GetCustomAttribute<ToolModelTypeAttribute>()?.Type;
        }

        /// <summary>
        /// 型式名文字列から<see cref="ToolModelNames"/>へEnum変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static ToolModelNames ToToolModelNames(this string src)
        {
            // Same parsing rules as ToReceiverModelNames: an unknown tool model name throws
            // UnknownModelException.
            if (!Enum.TryParse<ToolModelNames>(src, out var modelName))
                throw new UnknownModelException(src);

            return modelName;
        }

        /// <summary>
        /// 動作モード選択肢 メッセージ
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToControlModeString(this ControlModeValue src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Returns null, not an empty string, when the member lacks a DisplayAttribute, unlike
            // GetTrqUnitDispName.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// Ok・Nok文字列
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToOkNokString(this OkNokValue src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Same DisplayAttribute lookup as ToControlModeString, null when the attribute is
            // absent.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// 正転・逆転方向文字列
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToFwdRevString(this FwdRevValue src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Same lookup, null when the direction member has no DisplayAttribute.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// タイトル判定メッセージ（Ok）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToMsgString(this TtngImpNokMsg src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Same lookup for NOK title messages, null without a DisplayAttribute.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// タイトル判定メッセージ（Nok）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToMsgString(this TtngImpErrorMsg src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Same lookup for error title messages, null without a DisplayAttribute.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// Overload for PG NOK messages. It uses the same DisplayAttribute lookup and returns null
        /// without one.
        /// </summary>
        public static string ToMsgString(this TtngPgNokMsg src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// PGラン判定メッセージ
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string ToMsgString(this TtngPgErrorMsg src)
        {
            var memInfo = src.GetType().GetField(src.ToString());
            // Same lookup for PG error messages, null without a DisplayAttribute.
            return memInfo?.GetCustomAttribute<DisplayAttribute>()?.GetName();
        }

        /// <summary>
        /// PGランエラーメッセージ表示順を取得
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static int GetPgErrorMsgDisplayOrder(this TtngPgErrorMsg src)
        {
            // Every value passed here must be a defined member carrying a
            // PgErrorMsgDisplayOrderAttribute, because neither the field nor the attribute is
            // null-checked before Order is read.
            return src.GetType().GetField(src.ToString())
                           .GetCustomAttribute<PgErrorMsgDisplayOrderAttribute>().Order;
        }


        /// <summary>
        /// Int32で変換（変換できない場合は例外）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static int ToInt32(this object src) => Convert.ToInt32(src);

        /// <summary>
        /// Int32で変換（nullの場合はnullを返す）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static int? ToNullableInt32(this object src) => src is null ? null : Convert.ToInt32(src);

        /// <summary>
        /// Doubleで変換（変換できない場合は例外）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double ToDouble(this object src) => Convert.ToDouble(src);

        /// <summary>
        /// Doubleで変換（nullの場合はnullを返す）
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static double? ToNullableDouble(this object src) => src is null ? null : Convert.ToDouble(src);

        /// <summary>
        /// CSVフォーマットの設定を取得
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static CsvFormatSettingAttribute GetCsvFormatSetting(this CsvFormat elem)
        {
            var idType = elem.GetType();
            var memInfo = idType.GetField(elem.ToString());

            // Null when the member has no CsvFormatSettingAttribute. GetCsvSeparator and
            // GetCsvFormatProvider then pass that null on to their callers.
            return memInfo?.GetCustomAttribute<CsvFormatSettingAttribute>();
        }

        /// <summary>
        /// CSVフォーマットの区切り文字を取得
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static string GetCsvSeparator(this CsvFormat elem) => GetCsvFormatSetting(elem)?.Separator;

        /// <summary>
        /// CSVフォーマットのコードページを取得
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static CultureInfo GetCsvFormatProvider(this CsvFormat elem) => GetCsvFormatSetting(elem)?.Culture;

        /// <summary>
        /// Copies every public property value except Id from src onto dest by matching names, so
        /// dest keeps its own key.
        /// </summary>
        public static void CopyEntity<T>(this T src, T dest) where T : T_EntityBase
        {
            // dest's type is read once before the loop. src is filtered by name, so only a
            // property literally called Id is skipped.
            var destType = dest.GetType();
            // Properties come from the runtime types of both objects. dest's runtime type must
            // expose a writable property of the same name for each property found on src.
            var properties = src.GetType().GetProperties().Where(x => x.Name != "Id");
            foreach (var prop in properties)
            {
                // Values are assigned as they are read, so reference-typed properties end up
                // pointing at the same objects in src and dest.
                destType.GetProperty(prop.Name).SetValue(dest, prop.GetValue(src));
            }
        }
    }
}
