/*
 * Names three result categories whose numbers equal single bits of TtngImpErrorMsg: Error = 1 (bit
 * 0, ImpNotificationProtect), Angle = 0x20000 (bit 17, LowerAngleFailedAfter) and Torque =
 * 0x200000 (bit 21, LowerTrqFailed), each with its own resource key for display.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum TtngImpNokMsg
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgIMPError", ResourceType = typeof(Resources.Properties.Resources))]
        Error = 0b0000_0000_0000_0000_0000_0001,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgIMPAngle", ResourceType = typeof(Resources.Properties.Resources))]
        Angle = 0b0000_0010_0000_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValNokMsgIMPTorque", ResourceType = typeof(Resources.Properties.Resources))]
        Torque = 0b0010_0000_0000_0000_0000_0000,
    }
}
