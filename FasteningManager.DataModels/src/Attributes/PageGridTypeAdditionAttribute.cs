using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// データグリッド種別の付加情報を指定する属性
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false,
        AllowMultiple = false
    )]
    public class PageGridTypeAdditionAttribute : Attribute
    {
        /// <summary>
        /// 1ページあたりの表示件数
        /// </summary>
        public int ItemsParPage { get; set; }
    }

}
