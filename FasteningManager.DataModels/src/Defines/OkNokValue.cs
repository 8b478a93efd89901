/*
 * Enumerates judgement results with explicit numbers 0 to 2 and localized labels.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum OkNokValue
    {
        [Display(Name = nameof(Resources.TighteningColValNok), ResourceType = typeof(Resources))]
        Nok = 0,
        [Display(Name = nameof(Resources.TighteningColValOk), ResourceType = typeof(Resources))]
        Ok = 1,
        /// <summary>
        /// Reverse has no Display attribute, so unlike Nok and Ok it names no label resource.
        /// </summary>
        Reverse = 2,
    }
}
