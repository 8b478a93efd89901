using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// DisplayFormat属性クラス
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class DisplayFormatAttribute : Attribute
    {
        /// <summary>
        /// 編集対象コントロール
        /// </summary>
        public InteractiveCtrl InteractiveControl { get; set; }

        /// <summary>
        /// 表示書式
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 表示時用変換器
        /// </summary>
        public string Converter { get; set; }

        /// <summary>
        /// Nullは指定値に変換
        /// </summary>
        public string TargetNullValue { get; set; }
    }
}
