/*
 * Attribute giving a property or field an integer order for showing its error messages; at most
 * one per member and not inherited.
 */
using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// エラーメッセージの表示順を指定する属性
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false,
        AllowMultiple = false
    )]
    public class PgErrorMsgDisplayOrderAttribute : Attribute
    {

        /// <summary>
        /// 表示順
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="order">表示順</param>
        public PgErrorMsgDisplayOrderAttribute(int order)
        {
            // The setter stays public, so a named argument can still change Order after
            // construction.
            Order = order;
        }
    }
}
