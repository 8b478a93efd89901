using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 棒グラフレシーバー
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum BarGraphRecv
    {
        /// <summary>
        /// 全て
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbAllRecv), ResourceType = typeof(Resources))]
        All = 0,
        /// <summary>
        /// Recv1
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv1), ResourceType = typeof(Resources))]
        Recv1,
        /// <summary>
        /// Recv2
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv2), ResourceType = typeof(Resources))]
        Recv2,
        /// <summary>
        /// Recv3
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv3), ResourceType = typeof(Resources))]
        Recv3,
        /// <summary>
        /// Recv4
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv4), ResourceType = typeof(Resources))]
        Recv4,
        /// <summary>
        /// Recv5
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv5), ResourceType = typeof(Resources))]
        Recv5,
        /// <summary>
        /// Recv6
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv6), ResourceType = typeof(Resources))]
        Recv6,
        /// <summary>
        /// Recv7
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv7), ResourceType = typeof(Resources))]
        Recv7,
        /// <summary>
        /// Recv8
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv8), ResourceType = typeof(Resources))]
        Recv8,
        /// <summary>
        /// Recv9
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv9), ResourceType = typeof(Resources))]
        Recv9,
        /// <summary>
        /// Recv10
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbRecv10), ResourceType = typeof(Resources))]
        Recv10,
    }
}
