using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// メンテナンス予約時間
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum MaintenanceOclock
    {
        /// <summary>
        /// 0時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock0), ResourceType = typeof(Resources))]
        Oclock0 = 0,

        /// <summary>
        /// 1時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock1), ResourceType = typeof(Resources))]
        Oclock1,

        /// <summary>
        /// 2時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock2), ResourceType = typeof(Resources))]
        Oclock2,

        /// <summary>
        /// 3時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock3), ResourceType = typeof(Resources))]
        Oclock3,

        /// <summary>
        /// 4時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock4), ResourceType = typeof(Resources))]
        Oclock4,

        /// <summary>
        /// 5時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock5), ResourceType = typeof(Resources))]
        Oclock5,

        /// <summary>
        /// 6時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock6), ResourceType = typeof(Resources))]
        Oclock6,

        /// <summary>
        /// 7時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock7), ResourceType = typeof(Resources))]
        Oclock7,

        /// <summary>
        /// 8時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock8), ResourceType = typeof(Resources))]
        Oclock8,

        /// <summary>
        /// 9時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock9), ResourceType = typeof(Resources))]
        Oclock9,

        /// <summary>
        /// 10時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock10), ResourceType = typeof(Resources))]
        Oclock10,

        /// <summary>
        /// 11時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock11), ResourceType = typeof(Resources))]
        Oclock11,

        /// <summary>
        /// 12時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock12), ResourceType = typeof(Resources))]
        Oclock12,

        /// <summary>
        /// 13時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock13), ResourceType = typeof(Resources))]
        Oclock13,

        /// <summary>
        /// 14時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock14), ResourceType = typeof(Resources))]
        Oclock14,

        /// <summary>
        /// 15時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock15), ResourceType = typeof(Resources))]
        Oclock15,

        /// <summary>
        /// 16時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock16), ResourceType = typeof(Resources))]
        Oclock16,

        /// <summary>
        /// 17時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock17), ResourceType = typeof(Resources))]
        Oclock17,

        /// <summary>
        /// 18時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock18), ResourceType = typeof(Resources))]
        Oclock18,

        /// <summary>
        /// 19時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock19), ResourceType = typeof(Resources))]
        Oclock19,

        /// <summary>
        /// 20時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock20), ResourceType = typeof(Resources))]
        Oclock20,

        /// <summary>
        /// 21時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock21), ResourceType = typeof(Resources))]
        Oclock21,

        /// <summary>
        /// 22時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock22), ResourceType = typeof(Resources))]
        Oclock22,

        /// <summary>
        /// 23時
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingFreqOclock23), ResourceType = typeof(Resources))]
        Oclock23,
    }
}
