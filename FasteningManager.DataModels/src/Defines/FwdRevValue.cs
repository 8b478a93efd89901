/*
 * Enumerates rotation direction values, each tied to a localized label.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// Numbers are explicit, so the values stay 0, 1 and 2 even if members are reordered.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum FwdRevValue
    {
        /// <summary>
        /// Nok (0) and Ok (1) both carry the forward label; only Reverse (2) carries the reverse
        /// label.
        /// </summary>
        [Display(Name = nameof(Resources.TighteningColValForward), ResourceType = typeof(Resources))]
        Nok = 0,
        [Display(Name = nameof(Resources.TighteningColValForward), ResourceType = typeof(Resources))]
        Ok = 1,
        [Display(Name = nameof(Resources.TighteningColValReverse), ResourceType = typeof(Resources))]
        Reverse = 2,
    }
}
