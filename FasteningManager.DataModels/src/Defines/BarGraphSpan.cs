using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 棒グラフ時間フィルタ
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum BarGraphSpan
    {
        /// <summary>
        /// 1時間
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbHour), ResourceType = typeof(Resources))]
        Hour = 0,
        /// <summary>
        /// 1日
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbDay), ResourceType = typeof(Resources))]
        Day,
        /// <summary>
        /// 1週間
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbWeek), ResourceType = typeof(Resources))]
        Week,
        /// <summary>
        /// 1ヶ月
        /// </summary>
        [Display(Name = nameof(Resources.AnlzCmpCmbMonth), ResourceType = typeof(Resources))]
        Month,
    }
}
