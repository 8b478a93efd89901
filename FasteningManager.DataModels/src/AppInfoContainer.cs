/*
 * Carries the version, launch mode, maintenance type and maintenance date; GetViewVersion returns
 * the version for display, or an empty string when none is set.
 */
using FasteningManager.DataModels.DTOs.Defines;
using System;

namespace FasteningManager.DataModels.DTOs
{
    public class AppInfoContainer
    {
        public string Version { get; set; }
        public AppLaunchMode AppMode { get; set; }
        public MaintenanceType MaintenanceType { get; set; }
        public DateTime MaintenanceDate { get; set; }

        public string GetViewVersion()
        {
            return this.Version ?? "";
        }
    }
}
