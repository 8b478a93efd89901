namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// ページ上のデータグリッドを制御するコマンドパラメータ定義
    /// </summary>
    public enum PageDataGridCommand
    {
        /// <summary>
        /// 処理状態リセット
        /// </summary>
        None,

        /// <summary>
        /// データ削除
        /// </summary>
        Delete,

        /// <summary>
        /// データ出力
        /// </summary>
        Output
    }
}
