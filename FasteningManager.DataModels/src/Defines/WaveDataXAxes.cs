/*
 * Lists the three choices for the X axis of a waveform view, with explicit values 0 to 2 and a
 * Display resource key for each choice's text.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Time is 0, so default(WaveDataXAxes) and any field of this type left unset select Time.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum WaveDataXAxes
    {
        /// <summary>
        /// 時間
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbXTime", ResourceType = typeof(Resources.Properties.Resources))]
        Time = 0,

        /// <summary>
        /// 角度
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbXAngle", ResourceType = typeof(Resources.Properties.Resources))]
        Angle = 1,

        /// <summary>
        /// HIT数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "WaveDetailCmbXHitCnt", ResourceType = typeof(Resources.Properties.Resources))]
        HitCount = 2,
    }
}
