using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// メンテナンス実行月（週）
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum MaintenanceWeekOfMonth
    {
        /// <summary>
        /// 第1週
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqWeekOfMonth1), ResourceType = typeof(Resources))]
        First = 0,

        /// <summary>
        /// 第2週
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqWeekOfMonth2), ResourceType = typeof(Resources))]
        Second,

        /// <summary>
        /// 第3週
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqWeekOfMonth3), ResourceType = typeof(Resources))]
        Third,

        /// <summary>
        /// 第4週
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqWeekOfMonth4), ResourceType = typeof(Resources))]
        Forth,
    }
}
