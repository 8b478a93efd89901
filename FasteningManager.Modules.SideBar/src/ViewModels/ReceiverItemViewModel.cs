/*
 * Tree node for one receiver, with a tri-state check over its tool children. recvStatus holds one
 * entry per tool (receiver number, tool number, selection). The whole list is published on
 * SideBarNodeChangedEvent when a child reports a change or when checking the receiver pushes a
 * state down. During such a bulk push, the eventPublish flag mutes the children's reports, so one
 * event goes out instead of one per child.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using Prism.Events;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FasteningManager.Modules.SideBar.ViewModels
{
    public class ReceiverItemViewModel : TreeItemViewModelBase<ReceiverAllocation>
    {
        private readonly List<SideBarChangedParameter> recvStatus;

        public ReactivePropertySlim<bool?> IsChecked { get; set; }

        public ReactivePropertySlim<int> RecvNo { get; set; }

        public ReactivePropertySlim<string> SubText { get; set; }

        public ReactiveCollection<ToolItemViewModel> Children { get; }

        private bool eventPublish = true;

        public ReceiverItemViewModel(ReceiverAllocation treeItem, IEnumerable<ToolAllocation> toolItems, IEventAggregator eventAggregator, ILogger logger)
            : base(treeItem, eventAggregator, logger)
        {
            IsChecked = new ReactivePropertySlim<bool?>(false).AddTo(disposables);
            // Subscribing raises the current value at once, so UpdateChildren runs here with false
            // before Children exists; the null check on Children covers that call.
            IsChecked.Subscribe(UpdateChildren).AddTo(disposables);
            RecvNo = new ReactivePropertySlim<int>(treeItem.RecvId).AddTo(disposables);
            SubText = new ReactivePropertySlim<string>(treeItem.Detail.RecvName).AddTo(disposables);
            var children = toolItems.Select(x => new ToolItemViewModel(x, this, eventAggregator, logger));
            recvStatus = children.Select(x => new SideBarChangedParameter() { RecvNo = RecvNo.Value, ToolNo = x.ToolNo.Value, IsSelect = x.IsChecked.Value }).ToList();
            Children = new ReactiveCollection<ToolItemViewModel>().AddTo(disposables);
            Children.AddRange(children);
        }

        public void OnChildCheckedChanged(int toolNo, bool isSelected)
        {
            // The entry is replaced rather than changed in place, which moves it to the end of the
            // list. toolNo must already be in recvStatus, since RecvNo is read from the found
            // entry.
            var update = recvStatus.FirstOrDefault(x => x.ToolNo == toolNo);
            recvStatus.Remove(update);
            recvStatus.Add(new SideBarChangedParameter() { RecvNo = update.RecvNo, ToolNo = toolNo, IsSelect = isSelected });
            if (eventPublish)
            {
                eventAggregator.GetEvent<SideBarNodeChangedEvent>().Publish(recvStatus);
            }
        }

        private void UpdateChildren(bool? state)
        {
            if (Children?.Any() != true)
            {
                return;
            }

            // Null is the mixed state a child sets when only some tools are checked; returning
            // keeps it from overwriting the children.
            if (state == null)
            {
                return;
            }

            var publish = false;
            // Setting a child re-enters through its own subscription: it updates recvStatus
            // silently and recomputes this node's state, which passes through null until all
            // children match.
            foreach (var child in Children)
            {
                if (child.IsChecked.Value != state)
                {
                    publish = true;
                    eventPublish = false;
                    child.IsChecked.Value = state.Value;
                    eventPublish = true;
                }
            }

            if (publish)
            {
                eventAggregator.GetEvent<SideBarNodeChangedEvent>().Publish(recvStatus);
            }
        }
    }
}
