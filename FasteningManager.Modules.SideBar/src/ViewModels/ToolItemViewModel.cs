/*
 * Tree leaf for one tool under a receiver. A change to IsChecked first reports the tool's new
 * state to the parent's status list, then recomputes the parent's tri-state check from all
 * siblings. It also listens on SideBarCheckSetEvent, so a saved selection list can set its check
 * from outside.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.DataModels.DTOs;
using Prism.Events;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FasteningManager.Modules.SideBar.ViewModels
{
    public class ToolItemViewModel : TreeItemViewModelBase<ToolAllocation>
    {
        private readonly ReceiverItemViewModel parent;


        public ReactivePropertySlim<bool> IsChecked { get; set; }

        public ReactivePropertySlim<int> ToolNo { get; set; }

        public ToolItemViewModel(ToolAllocation treeItem, ReceiverItemViewModel parent, IEventAggregator eventAggregator, ILogger logger)
            : base(treeItem, eventAggregator, logger)
        {
            this.parent = parent;
            ToolNo = new ReactivePropertySlim<int>(treeItem.ToolId).AddTo(disposables);
            IsChecked = new ReactivePropertySlim<bool>(false).AddTo(disposables);
            IsChecked.Subscribe(x =>
            {
                CheckedChanged(x);
                UpdateParent();
            }).AddTo(disposables);
            eventAggregator.GetEvent<SideBarCheckSetEvent>().Subscribe(UpdateChecked);
        }

        ~ToolItemViewModel()
        {
            eventAggregator.GetEvent<SideBarCheckSetEvent>().Unsubscribe(UpdateChecked);
        }

        private void CheckedChanged(bool state)
        {
            // These guards cover calls made while the parent is still being built, such as the
            // value raised when IsChecked is first subscribed.
            if (parent == null || parent.IsChecked == null || parent.Children == null)
            {
                return;
            }

            parent.OnChildCheckedChanged(ToolNo.Value, state);
        }

        private void UpdateParent()
        {
            if (parent == null || parent.IsChecked == null || parent.Children == null)
            {
                return;
            }

            var isCheckedAll = parent.Children.All(x => x.IsChecked.Value);
            var isUnCheckedAll = parent.Children.All(x => !x.IsChecked.Value);

            // All checked gives true, none checked gives false, anything else gives null; for
            // example, 3 of 8 checked sets null, which the parent ignores instead of pushing it
            // down.
            parent.IsChecked.Value = isCheckedAll ? true : isUnCheckedAll ? false : null;
        }

        private void UpdateChecked(IEnumerable<SideBarChangedParameter> checkList)
        {
            // Picks the entry matching both this tool's receiver number and tool number. With no
            // match the check stays as it is, and an equal value is skipped so no change fires.
            var update = checkList.Where(x => x.RecvNo == parent.RecvNo.Value).Where(x => x.ToolNo == ToolNo.Value).FirstOrDefault()?.IsSelect;
            if (update.HasValue)
            {
                if (update.Value != IsChecked.Value)
                {
                    IsChecked.Value = update.Value;
                }
            }
        }
    }
}
