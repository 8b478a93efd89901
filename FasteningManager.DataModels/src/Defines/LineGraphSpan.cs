using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 折れ線グラフ時間フィルタ
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum LineGraphSpan
    {
        /// <summary>
        /// 1時間
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbHour), ResourceType = typeof(Resources))]
        Hour = 0,
        /// <summary>
        /// 1日
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbDay), ResourceType = typeof(Resources))]
        Day,
        /// <summary>
        /// 1週間
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbWeek), ResourceType = typeof(Resources))]
        Week,
        /// <summary>
        /// 1ヶ月
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbMonth), ResourceType = typeof(Resources))]
        Month,
        /// <summary>
        /// 1年
        /// </summary>
        [Display(Name = nameof(Resources.AnlzTimelineCmbYear), ResourceType = typeof(Resources))]
        Year,
    }
}
