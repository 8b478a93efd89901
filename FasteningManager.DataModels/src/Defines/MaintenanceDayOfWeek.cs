using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// メンテナンス期間有効曜日
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum MaintenanceDayOfWeek
    {
        /// <summary>
        /// 月曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekMon), ResourceType = typeof(Resources))]
        Monday = 0,

        /// <summary>
        /// 火曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekTue), ResourceType = typeof(Resources))]
        Tuesday,

        /// <summary>
        /// 水曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekWed), ResourceType = typeof(Resources))]
        Wednesday,

        /// <summary>
        /// 木曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekThu), ResourceType = typeof(Resources))]
        Thursday,

        /// <summary>
        /// 金曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekFri), ResourceType = typeof(Resources))]
        Friday,

        /// <summary>
        /// 土曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekSat), ResourceType = typeof(Resources))]
        Saturday,

        /// <summary>
        /// 日曜日
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqDayOfWeekSun), ResourceType = typeof(Resources))]
        Sunday,
    }
}
