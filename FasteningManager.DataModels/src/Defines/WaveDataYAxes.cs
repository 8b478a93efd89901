/*
 * Lists the three choices for the Y axis of a waveform view, with values fixed explicitly at 0 to
 * 2 and a Display resource key for each.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Torque is 0, so default(WaveDataYAxes) picks Torque. Angle has the number 1, the same as
    /// WaveDataXAxes.Angle, but the two belong to separate types.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum WaveDataYAxes
    {
        /// <summary>
        /// トルク
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbYTorque", ResourceType = typeof(Resources.Properties.Resources))]
        Torque = 0,

        /// <summary>
        /// 角度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbYAngle", ResourceType = typeof(Resources.Properties.Resources))]
        Angle = 1,

        /// <summary>
        /// ローラ角度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbYRound", ResourceType = typeof(Resources.Properties.Resources))]
        Round = 2,
    }
}
