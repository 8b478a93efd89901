namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Whether a maintenance run is started by hand or by its schedule.
    /// </summary>
    public enum MaintenanceType
    {
        /// <summary>
        /// 手動
        /// </summary>
        Manual = 0,
        /// <summary>
        /// 自動
        /// </summary>
        Auto,
    }
}
