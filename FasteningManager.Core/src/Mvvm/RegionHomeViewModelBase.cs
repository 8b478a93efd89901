/*
 * Home-screen base view model. On Destroy it empties every region whose name appears in
 * ChildRegions, then runs the inherited cleanup.
 */
using System.Collections.Generic;
using System.Linq;
using FasteningManager.Core.Logger;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// HomeView用のViewModelの基底クラス
    /// </summary>
    public class RegionHomeViewModelBase : RegionViewModelBase
    {
        protected IRegionManager regionManager;

        /// <summary>
        /// 子ビューリージョンのリージョン名リスト
        /// </summary>
        protected List<string> ChildRegions { get; set; }

        public RegionHomeViewModelBase(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService,
            IRegionManager regionManager, ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            this.regionManager = regionManager;
            // Starts empty, so Destroy clears no region until names are added to this list.
            ChildRegions = new List<string>();
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void Destroy()
        {
            // Only regions currently registered with the region manager are matched. A name in
            // ChildRegions with no live region is simply skipped.
            var regions = regionManager.Regions.Where(x => ChildRegions.Any(y => x.Name == y));

            //子ビューリージョンのビューを削除
            foreach (var region in regions)
            {
                // RemoveAll drops the views held by the region before base cleanup runs.
                region.RemoveAll();
            }
            base.Destroy();
        }
    }
}
