/*
 * Declares Prism pub-sub events for sidebar node, tree and set changes and for opening and closing
 * the torque narrowing search, plus two payload classes. SideBarTreeChangeStatus carries a
 * sequence of SideBarChangedParameter, while TorqueCheckOpenStatus carries a single one; both
 * implement IPageGridChangeContainer.
 */
using FasteningManager.DataModels.DTOs;
using Prism.Events;
using System.Collections.Generic;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// サイドバーの状態を配信する
    /// </summary>
    public class SideBarTreeChangeStatus : IPageGridChangeContainer
    {
        /// <summary>
        /// Can hold several changed nodes at once, and is null until a sender assigns it.
        /// </summary>
        public IEnumerable<SideBarChangedParameter> ChangeStatus { get; set; }
    }

    public class TorqueCheckOpenStatus : IPageGridChangeContainer
    {
        /// <summary>
        /// Holds a single parameter, unlike the sequence in SideBarTreeChangeStatus.
        /// </summary>
        public SideBarChangedParameter ChangeStatus { get; set; }
    }

    /// <summary>
    /// サイドバーのノード変更イベント
    /// </summary>
    public class SideBarNodeChangedEvent : PubSubEvent<IEnumerable<SideBarChangedParameter>> { }

    /// <summary>
    /// サイドバー切替開始イベントイベント
    /// </summary>
    public class SideBarTreeChangedEvent : PubSubEvent<SideBarTreeChangeStatus> { }

    /// <summary>
    /// サイドバー切替終了イベント
    /// </summary>
    public class SideBarTreeChangedStopEvent : PubSubEvent { }

    /// <summary>
    /// サイドバーのセット状態が変わったイベント
    /// </summary>
    public class SideBarCheckSetEvent : PubSubEvent<IEnumerable<SideBarChangedParameter>> { }

    /// <summary>
    /// 締結トルク絞込検索起動イベント
    /// </summary>
    public class TorqueCheckOpendEvent : PubSubEvent<TorqueCheckOpenStatus> { }

    /// <summary>
    /// 締結トルク絞込検索終了イベント
    /// </summary>
    public class TorqueCheckOpendStopEvent : PubSubEvent { }
}
