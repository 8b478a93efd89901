namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// None is 0, so it is the default value of any uninitialized field of this type.
    /// </summary>
    public enum ViewFunction
    {
        /// <summary>
        /// 未定義
        /// </summary>
        None,

        /// <summary>
        /// 作業履歴画面
        /// </summary>
        WorkingHistory,

        /// <summary>
        /// 設定タブ
        /// </summary>
        DeviceSetting,

        /// <summary>
        /// 解析タブ
        /// </summary>
        Analyze,

        /// <summary>
        /// キャリブレーションタブ
        /// </summary>
        Calibration,
    }
}
