/*
 * Names each bit of a 23-bit error value with its own enum member, running in order from bit 0
 * (value 1) to bit 22 (value 0x400000 = 4194304). Every member has exactly one bit set. Each
 * member carries a Display attribute pointing at a string in Resources.Properties.Resources whose
 * key ends in the same bit index; for example, the member at bit 5 uses
 * TighteningColValErrorMsgIMPBit5. The enum is bound to EnumDisplayTypeConverter as its
 * TypeConverter.
 */
using FasteningManager.DataModels.DTOs.Misc;
using System.ComponentModel;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// No member has the value 0 and the enum has no [Flags] attribute, so default(TtngImpErrorMsg)
    /// has no name. A value with two bits set, such as ImpNotificationProtect | ImpNotificationWarn
    /// = 3, matches no member, and Enum.ToString returns "3". Bit 0 (value 1) has the same number
    /// as TtngImpNokMsg.Error.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum TtngImpErrorMsg
    {
        // ユーザ・ヘルパー公開分
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit0", ResourceType = typeof(Resources.Properties.Resources))]
        ImpNotificationProtect = 0b0000_0000_0000_0000_0000_0001,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit1", ResourceType = typeof(Resources.Properties.Resources))]
        ImpNotificationWarn = 0b0000_0000_0000_0000_0000_0010,

        /// <summary>
        /// Bit 2 = 4. Throughout the enum the Display key suffix equals the bit index, so adding or
        /// moving a member means changing the value and the key together to keep that pairing.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit2", ResourceType = typeof(Resources.Properties.Resources))]
        DataUpperLimitFailed = 0b0000_0000_0000_0000_0000_0100,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit3", ResourceType = typeof(Resources.Properties.Resources))]
        ParameterFailed = 0b0000_0000_0000_0000_0000_1000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit4", ResourceType = typeof(Resources.Properties.Resources))]
        CircuitUndeterminedMode = 0b0000_0000_0000_0000_0001_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit5", ResourceType = typeof(Resources.Properties.Resources))]
        LockProtect = 0b0000_0000_0000_0000_0010_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit6", ResourceType = typeof(Resources.Properties.Resources))]
        TrqSensorProtect = 0b0000_0000_0000_0000_0100_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit7", ResourceType = typeof(Resources.Properties.Resources))]
        TrqSensorFailed = 0b0000_0000_0000_0000_1000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit8", ResourceType = typeof(Resources.Properties.Resources))]
        MotorSensorFailed = 0b0000_0000_0000_0001_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit9", ResourceType = typeof(Resources.Properties.Resources))]
        BatterySensorFailed = 0b0000_0000_0000_0010_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit10", ResourceType = typeof(Resources.Properties.Resources))]
        BatteryHighTempProtect = 0b0000_0000_0000_0100_0000_0000,

        /// <summary>
        /// Bit 11 = 0x800 = 2048; the pattern of key suffix equal to bit index holds here as for
        /// every other member.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit11", ResourceType = typeof(Resources.Properties.Resources))]
        MoterHighTempProtect = 0b0000_0000_0000_1000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit12", ResourceType = typeof(Resources.Properties.Resources))]
        LowVoltageProtect = 0b0000_0000_0001_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit13", ResourceType = typeof(Resources.Properties.Resources))]
        OvercurrentProtect = 0b0000_0000_0010_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit14", ResourceType = typeof(Resources.Properties.Resources))]
        ShutoffIncomplete = 0b0000_0000_0100_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit15", ResourceType = typeof(Resources.Properties.Resources))]
        StopBeforeShutoff = 0b0000_0000_1000_0000_0000_0000,

        /// <summary>
        /// Bit 16 = 0x10000 = 65536 is the first value above 16 bits, so from here on the members
        /// fall outside the 16-bit range that TtngPgErrorMsg covers.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit16", ResourceType = typeof(Resources.Properties.Resources))]
        TighteningFailed = 0b0000_0001_0000_0000_0000_0000,

        /// <summary>
        /// Bit 17 = 0x20000 = 131072, the same number as TtngImpNokMsg.Angle.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit17", ResourceType = typeof(Resources.Properties.Resources))]
        LowerAngleFailedAfter = 0b0000_0010_0000_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit18", ResourceType = typeof(Resources.Properties.Resources))]
        UpperAngleFailedAfter = 0b0000_0100_0000_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit19", ResourceType = typeof(Resources.Properties.Resources))]
        LowerAngleFailedBefore = 0b0000_1000_0000_0000_0000_0000,

        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit20", ResourceType = typeof(Resources.Properties.Resources))]
        UpperAngleFailedBefore = 0b0001_0000_0000_0000_0000_0000,

        /// <summary>
        /// Bit 21 = 0x200000 = 2097152, the same number as TtngImpNokMsg.Torque.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit21", ResourceType = typeof(Resources.Properties.Resources))]
        LowerTrqFailed = 0b0010_0000_0000_0000_0000_0000,

        /// <summary>
        /// Bit 22 is the highest bit; all 23 members OR'd together give 0x7FFFFF = 8388607, well
        /// inside the int range of the enum's underlying type.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Display(Name = "TighteningColValErrorMsgIMPBit22", ResourceType = typeof(Resources.Properties.Resources))]
        UpperTrqFailed = 0b0100_0000_0000_0000_0000_0000,
    }

}
