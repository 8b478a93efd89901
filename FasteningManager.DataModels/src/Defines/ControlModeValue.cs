/*
 * Enumerates control modes, each tied to a localized label in the shared resources.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// Numbers are implicit: Param 0, Batch 1, Job 2, ExCtrl 3, so reordering members changes them.
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum ControlModeValue
    {
        /// <summary>
        /// Each Display entry names a resource key and the type to look it up in.
        /// </summary>
        [Display(Name = nameof(Resources.TighteningColValParam), ResourceType = typeof(Resources))]
        Param,
        [Display(Name = nameof(Resources.TighteningColValBatch), ResourceType = typeof(Resources))]
        Batch,
        [Display(Name = nameof(Resources.TighteningColValJob), ResourceType = typeof(Resources))]
        Job,
        [Display(Name = nameof(Resources.TighteningColValExCtrl), ResourceType = typeof(Resources))]
        ExCtrl
    }
}
