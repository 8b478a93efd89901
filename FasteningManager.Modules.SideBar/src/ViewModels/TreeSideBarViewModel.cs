/*
 * View model for the sidebar tree of receivers and their tools. It builds one receiver node per
 * entry in the receiver service's local list, each with tools 1 to 8, and keeps treeStatus as the
 * working copy of selections. On navigation in, it reloads receivers, copies the stored selection
 * and broadcasts it so tool nodes set their checks. On first load it starts listening for node
 * changes and publishes the tree status. On navigation out it stops listening and writes
 * treeStatus back to the shared container.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace FasteningManager.Modules.SideBar.ViewModels
{
    public class TreeSideBarViewModel : RegionViewModelBase
    {
        /// <summary>
        /// Every receiver node gets this many tools, numbered from 1.
        /// </summary>
        const int toolCapacity = 8;
        private readonly IRecvSettingService receiverService;
        private List<SideBarChangedParameter> treeStatus;
        private readonly AppDataContainer container;

        //フィールド
        private bool isLoaded;

        //ビューインタフェース
        public ReactiveCommand LoadedCommand { get; set; }

        //公開プロパティ
        public ReadOnlyReactiveCollection<ReceiverItemViewModel> TreeNodes { get; }


        public TreeSideBarViewModel(AppDataContainer container, IRecvSettingService receiverService, IEventAggregator eventAggregator,
                                    IMaterialDesignDialogService dialogService, ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            this.container = container;
            this.receiverService = receiverService;
            TreeNodes = this.receiverService.LocalReceiverList.ToReadOnlyReactiveCollection(x
                => new ReceiverItemViewModel(x, Enumerable.Range(1, toolCapacity).Select(y => new ToolAllocation() { ToolId = y }), eventAggregator, logger)).AddTo(disposables);

            LoadedCommand = new ReactiveCommand().WithSubscribe(Loaded).AddTo(disposables);

            this.isLoaded = false;
        }
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]表示", nameof(OnNavigatedTo));
            base.OnNavigatedTo(navigationContext);
            receiverService.RefreshLocalReceivers();
            // ToList copies the stored list, so edits reach the container only when
            // OnNavigatedFrom assigns treeStatus back.
            treeStatus = container.TreeSelectList.ToList();
            eventAggregator.GetEvent<SideBarCheckSetEvent>().Publish(container.TreeSelectList);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了", nameof(OnNavigatedFrom));
            eventAggregator.GetEvent<SideBarNodeChangedEvent>().Unsubscribe(NodeChenged);
            container.TreeSelectList = treeStatus;
            base.OnNavigatedFrom(navigationContext);
        }

        private void Loaded()
        {
            LogInfo("[画面]表示完了", nameof(Loaded));
            // isLoaded makes the subscription and the first publishes happen once per view model,
            // even if the Loaded event fires again.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;
            eventAggregator.GetEvent<SideBarNodeChangedEvent>().Subscribe(NodeChenged);
            eventAggregator.GetEvent<SideBarTreeChangedEvent>().Publish(new SideBarTreeChangeStatus() { ChangeStatus = treeStatus });
            eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();
        }
        private void NodeChenged(IEnumerable<SideBarChangedParameter> changedRecv)
        {
            if (changedRecv != null)
            {
                // One node's list carries a single receiver number, so Max picks it; for example,
                // a list for receiver 3 removes every old receiver-3 entry, and the eight new ones
                // are appended.
                foreach (var x in treeStatus.Where(x => x.RecvNo == changedRecv.Max(m => m.RecvNo)).ToList())
                {
                    treeStatus.Remove(x);
                }
                treeStatus.AddRange(changedRecv);
            }
            // A null list still republishes the current status unchanged.
            eventAggregator.GetEvent<SideBarTreeChangedEvent>().Publish(new SideBarTreeChangeStatus() { ChangeStatus = treeStatus });
        }
    }
}
