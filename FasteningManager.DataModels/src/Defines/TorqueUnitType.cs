using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// トルク表示単位
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum TorqueUnitType
    {
        /// <summary>
        /// N.m
        /// </summary>
        [UnitFactor(NmBaseFactor = 1)]
        [Display(Name = nameof(Resources.SysSettingRadioTorqueNm), ResourceType = typeof(Resources))]
        Nm = 0,

        /// <summary>
        /// in-lb
        /// </summary>
        [UnitFactor(NmBaseFactor = 0.113)]
        [Display(Name = nameof(Resources.SysSettingRadioTorqueInLbs), ResourceType = typeof(Resources))]
        InLbs,

        /// <summary>
        /// ft-lb
        /// </summary>
        [UnitFactor(NmBaseFactor = 1.356)]
        [Display(Name = nameof(Resources.SysSettingRadioTorqueFtLbs), ResourceType = typeof(Resources))]
        FtLbs,

        /// <summary>
        /// kgf.m
        /// </summary>
        [UnitFactor(NmBaseFactor = 9.806)]
        [Display(Name = nameof(Resources.SysSettingRadioTorqueKgfM), ResourceType = typeof(Resources))]
        KgfM,
        
        /// <summary>
        /// kgf.cm
        /// </summary>
        [UnitFactor(NmBaseFactor = 0.09806)]
        [Display(Name = nameof(Resources.SysSettingRadioTorqueKgfCm), ResourceType = typeof(Resources))]
        KgfCm,
    }
}
