/*
 * Names six result categories whose numbers equal bits 0, 1, 2, 4, 6 and 8 of TtngPgErrorMsg
 * (ParameterError, StopBeforeClutchActuation, RotationTimeExceeded, RotationCountExceeded,
 * TorqueExceeded, RotationDirectionChanged). Bits 3, 5, 7 and 9 to 15 have no member here.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum TtngPgNokMsg
    {
        // ユーザ・ヘルパー公開分
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGError", ResourceType = typeof(Resources.Properties.Resources))]
        Error1 = 0b0000_0000_0000_0001,

        /// <summary>
        /// The member is named Angle but its Display key is the Clutch resource; its value 2
        /// matches StopBeforeClutchActuation.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGClutch", ResourceType = typeof(Resources.Properties.Resources))]
        Angle = 0b0000_0000_0000_0010,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGRotationTime", ResourceType = typeof(Resources.Properties.Resources))]
        RotationTime = 0b0000_0000_0000_0100,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGRotationCount", ResourceType = typeof(Resources.Properties.Resources))]
        RotationCount = 0b0000_0000_0001_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGTorque", ResourceType = typeof(Resources.Properties.Resources))]
        Torque = 0b0000_0000_0100_0000,

        /// <summary>
        /// Error2 = 256 shares Error1's display key, so both show the same text.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgPGError", ResourceType = typeof(Resources.Properties.Resources))]
        Error2 = 0b0000_0001_0000_0000,
    }
}
