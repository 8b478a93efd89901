/*
 * Navigation base view model that accepts every navigation request and lets Prism reuse the same
 * instance. When the user navigates away, it blanks the screen's child regions. UnloadChildView
 * derives a screen ID from the class name and collects the RegionNames constants prefixed with it.
 * It then publishes one NavigateViewEvent per matching live region, pointing that region at
 * ViewBlank.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// 画面遷移向けの基底クラス
    /// </summary>
    public class RegionViewModelBase : DialogHostViewModelBase, INavigationAware, IConfirmNavigationRequest
    {
        protected readonly IEventAggregator eventAggregator;

        public RegionViewModelBase(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(dialogService, logger)
        {
            this.eventAggregator = eventAggregator;
        }

        public virtual void ConfirmNavigationRequest(NavigationContext navigationContext, System.Action<bool> continuationCallback)
        {
            // Always confirms, so leaving this view is not held back unless an override decides
            // otherwise.
            continuationCallback(true);
        }

        /// <summary>
        /// Returning true makes Prism reuse the existing instance of this view when navigating to
        /// it again.
        /// </summary>
        public virtual bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Takes the region manager that owns the navigating region, so the child regions
            // registered there can be found.
            UnloadChildView(navigationContext.NavigationService.Region.RegionManager.Regions);
        }

        public virtual void OnNavigatedTo(NavigationContext navigationContext) { }

        /// <summary>
        /// 画面遷移のイベントを通知する
        /// </summary>
        /// <param name="navigatePath"></param>
        protected void NavigateView(string navigatePath) => eventAggregator.GetEvent<NavigateViewEvent>().Publish(navigatePath);


        /// <summary>
        /// 画面ＩＤから画面遷移resion名のリストを取得
        /// </summary>
        /// <param name="regions"></param>
        protected virtual void UnloadChildView(IRegionCollection regions)
        {
            // "ViewSettingViewModel" becomes "Setting". A type name not shaped View…ViewModel
            // stays whole and then matches only constants starting with that full name.
            var viewName = Regex.Replace(GetType().Name, "^(View)(.+)(ViewModel)$", "$2");

            //リージョン名リスト作成
            var childrenRegions = typeof(RegionNames).GetFields(BindingFlags.Static | BindingFlags.Public)
                .Where(x => x.Name.StartsWith(viewName))
                .Select(x => (string)x.GetValue(null));

            //子ビューリージョンのリージョンリスト作成
            var regionsOfChildren = regions.Where(x => childrenRegions.Any(y => x.Name == y));

            //子ビューリージョンのビューを削除
            //⇒リージョンマネージャから削除しないことでアカウント毎にビューの状態を保持することが可能となる
            //　パフォーマンス向上にもつながる見込み
            foreach (var region in regionsOfChildren)
            {
                // Publishes a path such as "<region>:ViewBlank" and leaves the navigation itself
                // to the event's subscriber. Because names are matched by prefix, "Setting" also
                // blanks regions of constants like "SettingDetail…".
                NavigateView(region.Name + ":ViewBlank");
            }
        }
    }
}
