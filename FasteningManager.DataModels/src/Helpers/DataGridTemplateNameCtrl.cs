namespace FasteningManager.DataModels.DTOs.Helpers
{
    /// <summary>
    /// データグリッド列のDataTemplateリソース名
    /// </summary>
    public enum DataGridTemplateNameCtrl
    {
        /// <summary>
        /// 日付と時刻を合わせたカレンダー
        /// </summary>
        CombinedCalendar,
    }
}
