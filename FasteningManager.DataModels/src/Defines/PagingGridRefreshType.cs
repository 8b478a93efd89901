namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// ページネーションとデータグリッドに関わる状態定義
    /// </summary>
    public enum PagingGridRefreshType
    {
        /// <summary>
        /// 表示データのヘッダ部分を選択しデータが変化
        /// </summary>
        ItemChanged,

        /// <summary>
        /// コントローラのページングボタンを操作
        /// </summary>
        Paging,
    }
}
