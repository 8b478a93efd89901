namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    ///操作対象コントロールの種類
    /// </summary>
    public enum InteractiveCtrl
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None,
        /// <summary>
        /// テキストボックス
        /// </summary>
        TextBox,
        /// <summary>
        /// 日時操作ボタン
        /// </summary>
        DatePicker,
    }
}
