/*
 * Collects the string names of screen regions as constants, grouped into shell and home regions,
 * history grids, history side menus and analysis graphs, so every reference to a region uses one
 * shared string.
 */
namespace FasteningManager.Core
{
    public static class RegionNames
    {
        public const string ShellRegion = "ShellRegion";
        public const string HomeRegion = "HomeRegion";
        /// <summary>
        /// The value differs from the constant name (Tab instead of Home), so anything matching the
        /// raw string must use WorkingHistoryTabRegion.
        /// </summary>
        public const string WorkingHistoryHomeRegion = "WorkingHistoryTabRegion";
        public const string AnalyzeHomeTabRegion = "AnalyzeHomeTabRegion";
        /// <summary>
        /// Three of these grid values drop the word History (for example TighteningGridRegion), so
        /// a value cannot be derived from its constant name.
        /// </summary>
        public const string TighteningHistoryGridRegion = "TighteningGridRegion";
        public const string ErrorHistoryGridRegion = "ErrorHistoryGridRegion";
        public const string CalibrationHistoryGridRegion = "CalibrationGridRegion";
        public const string TorqueCheckHistoryGridRegion = "TorqueCheckGridRegion";

        // 締付けサイドメニュー
        public const string TighteningHistorySideMenuRegion = "TighteningSideMenuRegion";
        public const string ErrorHistorySideMenuRegion = "ErrorHistorySideMenuRegion";
        /// <summary>
        /// This value omits History, as the tightening side menu value does, while the
        /// error-history side menu value keeps it.
        /// </summary>
        public const string CalibrationHistorySideMenuRegion = "CalibrationSideMenuRegion";

        // 分析画面
        public const string AnalyzeCompareGraphRegion = "AnalyzeCompareGraphRegion";
        public const string AnalyzeTimelineGraphRegion = "AnalyzeTimelineGraphRegion";
        public const string AnalyzeCycleTimeGraphRegion = "AnalyzeCycleTimeGraphRegion";
        public const string WaveDataGraphRegion = "WaveDataGraphRegion";
    }
}
