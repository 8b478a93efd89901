/*
 * Names each bit of a 16-bit error value with one enum member, from bit 0 (value 1) through bit 15
 * (value 0x8000 = 32768), each with a Display resource key whose suffix equals its bit index.
 * Every member also carries a PgErrorMsgDisplayOrder number. Those numbers run from 0 to 15 and
 * each is used exactly once, but they follow an order different from the bits. The type is bound
 * to EnumDisplayTypeConverter.
 */
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// As in TtngImpErrorMsg, there is no 0 member and no [Flags] attribute, so a combined value
    /// such as ParameterError | TorqueExceeded = 0x41 = 65 matches no member. The order numbers
    /// give the high bits the low numbers: bits 9 to 15 hold orders 0 to 6, bit 8 holds 7, and bits
    /// 0 to 7 hold 8 to 15.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum TtngPgErrorMsg
    {
        // ユーザ・ヘルパー公開分
        [PgErrorMsgDisplayOrder(8)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit0", ResourceType = typeof(Resources.Properties.Resources))]
        ParameterError                  = 0b0000_0000_0000_0001,

        [PgErrorMsgDisplayOrder(9)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit1", ResourceType = typeof(Resources.Properties.Resources))]
        StopBeforeClutchActuation       = 0b0000_0000_0000_0010,

        [PgErrorMsgDisplayOrder(10)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit2", ResourceType = typeof(Resources.Properties.Resources))]
        RotationTimeExceeded            = 0b0000_0000_0000_0100,

        [PgErrorMsgDisplayOrder(11)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit3", ResourceType = typeof(Resources.Properties.Resources))]
        RotationTimeInsufficient        = 0b0000_0000_0000_1000,

        [PgErrorMsgDisplayOrder(12)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit4", ResourceType = typeof(Resources.Properties.Resources))]
        RotationCountExceeded           = 0b0000_0000_0001_0000,

        [PgErrorMsgDisplayOrder(13)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit5", ResourceType = typeof(Resources.Properties.Resources))]
        RotationCountInsufficient       = 0b0000_0000_0010_0000,

        [PgErrorMsgDisplayOrder(14)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit6", ResourceType = typeof(Resources.Properties.Resources))]
        TorqueExceeded                  = 0b0000_0000_0100_0000,

        [PgErrorMsgDisplayOrder(15)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit7", ResourceType = typeof(Resources.Properties.Resources))]
        TorqueInsufficient              = 0b0000_0000_1000_0000,

        /// <summary>
        /// Bit 8 = 256 takes order 7, placing it between the high bits and bits 0–7; its number
        /// equals TtngPgNokMsg.Error2.
        /// </summary>
        [PgErrorMsgDisplayOrder(7)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit8", ResourceType = typeof(Resources.Properties.Resources))]
        RotationDirectionChanged        = 0b0000_0001_0000_0000,

        [PgErrorMsgDisplayOrder(0)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit9", ResourceType = typeof(Resources.Properties.Resources))]
        CircuitIdentificationError      = 0b0000_0010_0000_0000,

        [PgErrorMsgDisplayOrder(1)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit10", ResourceType = typeof(Resources.Properties.Resources))]
        HighSpeedOvercurrent            = 0b0000_0100_0000_0000,

        [PgErrorMsgDisplayOrder(2)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit11", ResourceType = typeof(Resources.Properties.Resources))]
        LowSpeedOvercurrent             = 0b0000_1000_0000_0000,

        /// <summary>
        /// Bit 12 = 4096 takes order 4 while bit 13 below takes 3, so the ordering swaps these two
        /// relative to their bits.
        /// </summary>
        [PgErrorMsgDisplayOrder(4)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit12", ResourceType = typeof(Resources.Properties.Resources))]
        LowVoltage                      = 0b0001_0000_0000_0000,

        [PgErrorMsgDisplayOrder(3)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit13", ResourceType = typeof(Resources.Properties.Resources))]
        ToolLocked                      = 0b0010_0000_0000_0000,

        /// <summary>
        /// Bit 14 = 16384 takes order 6 and bit 15 takes 5, another pair swapped against bit order.
        /// </summary>
        [PgErrorMsgDisplayOrder(6)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit14", ResourceType = typeof(Resources.Properties.Resources))]
        MotorSensorError                = 0b0100_0000_0000_0000,

        /// <summary>
        /// This is the highest bit; all 16 members OR'd together give 0xFFFF = 65535.
        /// </summary>
        [PgErrorMsgDisplayOrder(5)]
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgPGBit15", ResourceType = typeof(Resources.Properties.Resources))]
        HighTemperture                  = 0b1000_0000_0000_0000,
    }
}
