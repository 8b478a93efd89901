/*
 * Lists three waveform-saving choices with explicit values 0 to 2 and a Display resource key for
 * each choice's text.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Yes is 0, not No, so default(WaveSaveType) and any field left unset mean Yes; NokOnly, at 2,
    /// is a third separate choice.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum WaveSaveType
    {
        /// <summary>
        /// 保存する
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "SysSettingRadioWaveYes", ResourceType = typeof(Resources.Properties.Resources))]
        Yes = 0,

        /// <summary>
        /// 保存しない
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "SysSettingRadioWaveNo", ResourceType = typeof(Resources.Properties.Resources))]
        No = 1,

        /// <summary>
        /// NOK波形のみ保存する
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "SysSettingRadioWaveNokOnly", ResourceType = typeof(Resources.Properties.Resources))]
        NokOnly = 2,
    }
}
