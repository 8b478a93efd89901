using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 折れ線グラフレシーバー
    /// </summary>

    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum LineGraphRecv
    {
        /// <summary>
        /// Recv1
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv1), ResourceType = typeof(Resources))]
        Recv1 = 1,
        /// <summary>
        /// Recv2
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv2), ResourceType = typeof(Resources))]
        Recv2,
        /// <summary>
        /// Recv3
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv3), ResourceType = typeof(Resources))]
        Recv3,
        /// <summary>
        /// Recv4
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv4), ResourceType = typeof(Resources))]
        Recv4,
        /// <summary>
        /// Recv5
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv5), ResourceType = typeof(Resources))]
        Recv5,
        /// <summary>
        /// Recv6
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv6), ResourceType = typeof(Resources))]
        Recv6,
        /// <summary>
        /// Recv7
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv7), ResourceType = typeof(Resources))]
        Recv7,
        /// <summary>
        /// Recv8
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv8), ResourceType = typeof(Resources))]
        Recv8,
        /// <summary>
        /// Recv9
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv9), ResourceType = typeof(Resources))]
        Recv9,
        /// <summary>
        /// Recv10
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbRecv10), ResourceType = typeof(Resources))]
        Recv10,
    }
}
