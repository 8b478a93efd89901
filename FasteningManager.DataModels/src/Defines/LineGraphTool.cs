using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 折れ線グラフツールSN
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum LineGraphTool
    {
        /// <summary>
        /// Tool1
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool1), ResourceType = typeof(Resources))]
        Tool1 = 1,
        /// <summary>
        /// Tool2
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool2), ResourceType = typeof(Resources))]
        Tool2,
        /// <summary>
        /// Tool3
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool3), ResourceType = typeof(Resources))]
        Tool3,
        /// <summary>
        /// Tool4
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool4), ResourceType = typeof(Resources))]
        Tool4,
        /// <summary>
        /// Tool5
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool5), ResourceType = typeof(Resources))]
        Tool5,
        /// <summary>
        /// Tool6
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool6), ResourceType = typeof(Resources))]
        Tool6,
        /// <summary>
        /// Tool7
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool7), ResourceType = typeof(Resources))]
        Tool7,
        /// <summary>
        /// Tool8
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbTool8), ResourceType = typeof(Resources))]
        Tool8,
    }
}
