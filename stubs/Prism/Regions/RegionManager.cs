// Stand-in for Prism's Prism.Regions.RegionManager (Prism is not served here): the region manager and the attached
// properties that let XAML declare regions (RegionName) and scope them (RegionManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Prism.Regions
{
    public class RegionManager : IRegionManager
    {
        /// <summary>Every region declared in XAML; each joins the region manager found up its tree.</summary>
        private static readonly List<WeakReference<Region>> declaredRegions = new List<WeakReference<Region>>();

        // Keeps a declared region alive as long as its host.
        private static readonly DependencyProperty HostedRegionProperty =
            DependencyProperty.RegisterAttached("HostedRegion", typeof(Region), typeof(RegionManager), new PropertyMetadata(null));

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private readonly RegionCollection regions = new RegionCollection();

        public IRegionCollection Regions => regions;

        public IRegionManager CreateRegionManager() => new RegionManager();

        public void RequestNavigate(string regionName, string source) => RequestNavigate(regionName, source, null, null);

        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback)
            => RequestNavigate(regionName, source, navigationCallback, null);

        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
            => RequestNavigate(regionName, source, null, navigationParameters);

        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (regions.ContainsRegionWithName(regionName))
            {
                regions[regionName].RequestNavigate(source, navigationCallback, navigationParameters);
            }
            else
            {
                navigationCallback?.Invoke(new NavigationResult(new NavigationContext(null, navigationParameters),
                    new InvalidOperationException($"The region '{regionName}' is not in this region manager.")));
            }
        }

        public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject element) => (IRegionManager)element.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject element, IRegionManager value) => element.SetValue(RegionManagerProperty, value);

        /// <summary>
        /// Moves each declared region into the region manager now found up its tree (or out of its old one when none
        /// is found any more).
        /// </summary>
        public static void UpdateRegions()
        {
            List<Region> regions;
            lock (declaredRegions)
            {
                declaredRegions.RemoveAll(x => !x.TryGetTarget(out _));
                regions = declaredRegions.Select(x => x.TryGetTarget(out var r) ? r : null).Where(x => x != null).ToList();
            }

            foreach (var region in regions)
            {
                if (!region.Host.CheckAccess()) continue;

                // An IRegionManager that is not this RegionManager class counts as no manager
                // here, so the region leaves its old manager and joins none. Prism adds the region
                // to the Regions of whatever IRegionManager it finds.
                var manager = FindRegionManager(region.Host) as RegionManager;
                if (ReferenceEquals(manager, region.RegionManager)) continue;

                (region.RegionManager as RegionManager)?.regions.Remove(region);
                region.RegionManager = manager;
                manager?.regions.Add(region);
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                var manager = GetRegionManager(element);
                if (manager != null) return manager;
                element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
            }
            return null;
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;
            if (d is not ContentControl host)
                throw new NotSupportedException("Only a ContentControl can host a region in this stand-in.");

            var region = new Region((string)e.NewValue, host);
            host.SetValue(HostedRegionProperty, region);
            lock (declaredRegions)
            {
                declaredRegions.Add(new WeakReference<Region>(region));
            }
            host.Loaded += (s, a) => UpdateRegions();
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> list = new List<IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    UpdateRegions();
                    return list.FirstOrDefault(x => x.Name == regionName)
                        ?? throw new KeyNotFoundException($"The region '{regionName}' is not in this region manager.");
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                UpdateRegions();
                return list.Any(x => x.Name == regionName);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                UpdateRegions();
                return list.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            /// <summary>A newer host of the same name takes the name over.</summary>
            internal void Add(Region region)
            {
                // A region whose name is already present replaces the older one here, where
                // Prism's region collection throws an ArgumentException for the duplicate name.
                list.RemoveAll(x => x.Name == region.Name);
                list.Add(region);
            }

            internal void Remove(Region region) => list.Remove(region);
        }
    }
}
