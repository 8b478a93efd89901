namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Command sent to a graph: redraw it or remove all of its data.
    /// </summary>
    public enum GraphCommand
    {
        /// <summary>
        /// 更新
        /// </summary>
        Rendar = 0,
        /// <summary>
        /// 全データ削除
        /// </summary>
        Clear,
    }
}
