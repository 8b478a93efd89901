using System.ComponentModel.DataAnnotations;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// メンテナンス実行周期
    /// </summary>
    public enum MaintenanceFrequency
    {
#pragma warning disable
        /// <summary>
        /// 毎週実行
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingRadioFreqWeekly), ResourceType = typeof(Resources))]
        Weekly = 0,
#pragma warning restore

        /// <summary>
        /// 毎月実行
        /// </summary>
        [Display(Name = nameof(Resources.MaintSettingRadioFreqMonthly), ResourceType = typeof(Resources))]
        Monthly,
    }
}
