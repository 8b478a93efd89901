/*
 * Lists the locally registered receivers that have a serial number and keeps Uri in step with the
 * address of the selected receiver. The receiver list is refreshed and read only once, in the
 * constructor, so later changes to the service's list do not show up here. After that, each change
 * of SelectedDevice goes through SetUri into Uri.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace FasteningManager.Modules.DeviceSetting.ViewModels
{
    public class ViewDeviceSettingHomeViewModel : RegionViewModelBase
    {
        public List<ReceiverAllocation> DeviceList { get; set; }
        public ReactivePropertySlim<Uri> Uri { get; }
        public ReactiveProperty<ReceiverAllocation> SelectedDevice { get; set; }

        public ViewDeviceSettingHomeViewModel(IEventAggregator eventAggregator, IRecvSettingService recvSettingService, IMaterialDesignDialogService dialogService, ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            // The registered receivers (a slot with a serial number), each with its web page address.
            recvSettingService.RefreshLocalReceivers();
            // Every entry's Detail is read here, so it must not be null. Receivers with a null or
            // empty serial are left out.
            DeviceList = recvSettingService.LocalReceiverList.Where(x => !string.IsNullOrEmpty(x.Detail.Serial)).ToList();
            Uri = new ReactivePropertySlim<Uri>().AddTo(disposables);
            SelectedDevice = new ReactiveProperty<ReceiverAllocation>().AddTo(disposables);
            // ReactiveProperty sends its current value when subscribed, so SetUri runs at once
            // with null and leaves Uri empty until a device is picked.
            SelectedDevice.Subscribe(SetUri);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }

        private void SetUri(ReceiverAllocation selected)
        {
            // Clearing the selection, or a receiver without Detail, sets Uri to null instead of
            // throwing.
            Uri.Value = selected?.Detail?.Uri;
        }

    }
}
