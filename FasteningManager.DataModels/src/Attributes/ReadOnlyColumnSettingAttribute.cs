/*
 * Attribute stating whether a property or field is a read-only grid column; at most one per member
 * and not inherited.
 */
using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// 読み取り専用属性
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false,
        AllowMultiple = false
    )]
    public class ReadOnlyColumnSettingAttribute : Attribute
    {
        /// <summary>
        /// 読み取り専用
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// 読み取り専用属性ステータス
        /// </summary>
        /// <param name="readOnly">読み取り専用</param>
        public ReadOnlyColumnSettingAttribute(bool readOnly)
        {
            // IsReadOnly is get-only, so this constructor argument is the only place it is set.
            IsReadOnly = readOnly;
        }
    }

}
