/*
 * Shows the web page of a registered receiver picked from a list. The constructor refreshes the
 * service's local receivers once and keeps those with a non-empty serial in DeviceList. Choosing
 * one in SelectedDevice sets Uri, the address the view binds to, inside a two-second waiting
 * display.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    public class ViewWorkingMonitorViewModel : RegionViewModelBase
    {
        public List<ReceiverAllocation> DeviceList { get; set; }

        public ReactivePropertySlim<Uri> Uri { get; }

        public ReactiveProperty<ReceiverAllocation> SelectedDevice { get; set; }

        public ViewWorkingMonitorViewModel(IEventAggregator eventAggregator, 
            IRecvSettingService recvSettingService,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            // The registered receivers (a slot with a serial number), each with its web page address.
            recvSettingService.RefreshLocalReceivers();
            DeviceList = recvSettingService.LocalReceiverList.Where(x => !string.IsNullOrEmpty(x.Detail.Serial)).ToList();

            Uri = new ReactivePropertySlim<Uri>().AddTo(disposables);
        
            SelectedDevice = new ReactiveProperty<ReceiverAllocation>().AddTo(disposables);
            // ReactiveProperty emits its initial null on subscribe, so SetUri runs once here and
            // returns at the null check.
            SelectedDevice.Subscribe(SetUri);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
        }

        #region プライベートメソッド

        /// <summary>
        /// カメラ機器エイリアスに予め決まられたエイリアスに該当するURLをスリープ設定する
        /// </summary>
        /// <param name="selected">表示対象となるカメラ機器エイリアス</param>
        private async void SetUri(ReceiverAllocation selected)
        {
            if (selected == null)
            {
                return;
            }

            // The waiting display wraps the whole task: Uri is set at its start, and the task
            // finishes about two seconds later, after the delay.
            await ShowWaiting(Task.Run(async () =>
            {
                // カメラ画面非表示中に作業が流れてくるのを考慮して少し時間を稼いでカメラ画面を表示する
                Uri.Value = selected?.Detail?.Uri;
                // ContinueWith turns the finished delay into a ButtonResult.OK result, which
                // becomes the value the task returns.
                return await Task.Delay(2000).ContinueWith(t => ButtonResult.OK);
            }));
        }

        #endregion
    }
}
