using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using Prism.Events;
using System.Collections;
using System.Collections.Generic;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// 画面遷移イベント
    /// </summary>
    public class NavigateViewEvent : PubSubEvent<string>
    { }

    /// <summary>
    /// データグリッドリセット時のパラメータ
    /// </summary>
    public class PagingDataGridResetParameter
    {
        /// <summary>
        /// データグリッドの種別
        /// </summary>
        public PageDataGridType GridType { get; set; }

        /// <summary>
        /// リフレッシュ種別
        /// </summary>
        public PagingGridRefreshType RefreshType { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        public int FilterCount { get; set; }

        /// <summary>
        /// 表示件数
        /// </summary>
        public int DispCount { get; set; }

        /// <summary>
        /// 選択件数
        /// </summary>
        public int SelectedCount { get; set; }

        /// <summary>
        /// 現在のページ
        /// </summary>
        public int CurrentPage { get; set; }
    }

    /// <summary>
    /// ビューに全選択状態を伝えるイベント
    /// </summary>
    public class SelectAllStatusFromView
    {
        /// <summary>
        /// データグリッド種別
        /// </summary>
        public PageDataGridType GridType { get; set; }

        /// <summary>
        /// 全選択の状態
        /// </summary>
        public bool IsCheckedSelectAll { get; set; }
    }

    /// <summary>
    /// ページングデータグリッド関連
    ///  引数なしのイベントはスナックバーのため上部に
    /// </summary>
    public class PagingDataGridResetEvent : PubSubEvent<PagingDataGridResetParameter>
    { }

    /// <summary>
    /// データグリッド関連
    /// </summary>
    public class PagingDataGridRefreshEvent : PubSubEvent
    { }

    /// <summary>
    /// データグリッドのチェック状態が変わったよ的な
    /// </summary>
    public class PagingDataGridCheckChangedEvent : PubSubEvent<IEnumerable<PageGridCheckedInfo>>
    { }

    /// <summary>
    /// 非表示カラムの設定へ
    /// </summary>
    public class PagingDataGridHideColumnEvent : PubSubEvent
    { }

    /// <summary>
    /// 設定変更を通知する
    /// </summary>
    public class PagingDataGridTotalRefreshEvent : PubSubEvent<PageDataGridType>
    { }

    /// <summary>
    /// スナックバーのメッセージ通知
    /// </summary>
    public class PagingDataGridSnackbarMsgEvent : PubSubEvent<string>
    { }

    /// <summary>
    /// ビューから全選択状態の整合性を送信するためのイベント
    /// </summary>
    public class PagingDataGridSelectAllFromViewEvent : PubSubEvent<SelectAllStatusFromView>
    { }
}
