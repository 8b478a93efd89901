/*
 * Shared base for the sidebar tree nodes: it holds the source DTO, the event aggregator subclasses
 * publish on, and expand and selection flags for the tree view.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using Prism.Events;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.SideBar.ViewModels
{
    public class TreeItemViewModelBase<T>
        : ViewModelBase where T : class
    {
        protected IEventAggregator eventAggregator;
        public T SourceData { get; }
        public ReactivePropertySlim<bool> IsExpand { get; set; }
        public ReactivePropertySlim<bool> IsSelected { get; set; }
        public TreeItemViewModelBase(T treeItem, IEventAggregator eventAggregator, ILogger logger) : base(logger)
        {
            this.eventAggregator = eventAggregator;
            SourceData = treeItem;
            // Nodes start expanded and unselected; both properties go into disposables, so they
            // are released with the view model.
            IsExpand = new ReactivePropertySlim<bool>(true).AddTo(disposables);
            IsSelected = new ReactivePropertySlim<bool>(false).AddTo(disposables);
        }
    }
}
