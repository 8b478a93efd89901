/*
 * Holds the cycle-time screen's selected tab as a reactive property that is disposed with the view
 * model; navigation in and out only defers to the base class, and nothing here reacts to the tab.
 */
using System.Windows;
using System.Windows.Controls;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.Analyze.ViewModels
{
    public class ViewAnalyzeCycleTimeViewModel : RegionViewModelBase
    {
        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }

        public ViewAnalyzeCycleTimeViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            // Added to disposables so the property is released along with the view model's other
            // resources.
            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
        }
    }
}
