// Stand-in for Prism's Prism.Regions.Region (Prism is not served here): a region hosted by a ContentControl, whose
// Content is the active view; navigation resolves views by their registered name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;

namespace Prism.Regions
{
    public class Region : IRegion, IRegionNavigationService
    {
        /// <summary>Views added by navigation and not yet removed; the host shows one of them.</summary>
        private readonly List<object> views = new List<object>();

        internal Region(string name, ContentControl host)
        {
            Name = name;
            Host = host;
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; internal set; }

        internal ContentControl Host { get; }

        IRegion IRegionNavigationService.Region => this;

        public void RemoveAll()
        {
            foreach (var view in views.ToList())
            {
                Remove(view);
            }
        }

        public void RequestNavigate(string source) => RequestNavigate(source, null, null);

        /// <summary>
        /// Asks the current view (and its view model) to confirm, then navigates. Failures come back
        /// through the callback's NavigationResult.Error instead of being thrown.
        /// </summary>
        public void RequestNavigate(string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(this, navigationParameters);
            var reported = false;
            void Report(NavigationResult result)
            {
                reported = true;
                navigationCallback?.Invoke(result);
            }

            try
            {
                var current = Host.Content;
                Confirm(ViewAndViewModel<IConfirmNavigationRequest>(current), 0, context, canLeave =>
                {
                    if (!canLeave)
                    {
                        Report(new NavigationResult(context, false));
                        return;
                    }
                    NavigationResult result;
                    try
                    {
                        Navigate(current, source, context);
                        result = new NavigationResult(context, true);
                    }
                    catch (Exception ex)
                    {
                        result = new NavigationResult(context, ex);
                    }
                    Report(result);
                });
            }
            catch (Exception ex) when (!reported)
            {
                Report(new NavigationResult(context, ex));
            }
        }

        private static void Confirm(List<IConfirmNavigationRequest> askers, int index, NavigationContext context, Action<bool> continuation)
        {
            if (index >= askers.Count)
            {
                continuation(true);
                return;
            }
            askers[index].ConfirmNavigationRequest(context, ok =>
            {
                if (ok) Confirm(askers, index + 1, context, continuation);
                else continuation(false);
            });
        }

        private void Navigate(object current, string source, NavigationContext context)
        {
            if (current != null)
            {
                ViewAndViewModel<INavigationAware>(current).ForEach(x => x.OnNavigatedFrom(context));
            }

            // An existing view of that name is reused when it (or its view model) accepts the navigation.
            var view = views.FirstOrDefault(x => (x.GetType().Name == source || x.GetType().FullName == source)
                                                 && ViewAndViewModel<INavigationAware>(x).Take(1).All(n => n.IsNavigationTarget(context)));
            if (view == null)
            {
                view = ContainerLocator.Container.Resolve(typeof(object), source);
                // Unity builds a bare object for a name nobody registered.
                if (view.GetType() == typeof(object))
                    throw new InvalidOperationException($"No view is registered for navigation as '{source}'.");
                ViewModelLocator.AutowireViewModel(view);
                views.Add(view);
            }

            Host.Content = view;

            if (current != null && !ReferenceEquals(current, view) && !KeepAlive(current))
            {
                Remove(current);
            }

            ViewAndViewModel<INavigationAware>(view).ForEach(x => x.OnNavigatedTo(context));
        }

        private void Remove(object view)
        {
            views.Remove(view);
            if (ReferenceEquals(Host.Content, view))
            {
                Host.Content = null;
            }
            ViewAndViewModel<IDestructible>(view).ForEach(x => x.Destroy());
        }

        /// <summary>A view stays in the region unless it or its view model says KeepAlive false.</summary>
        private static bool KeepAlive(object view)
        {
            var lifetime = ViewAndViewModel<IRegionMemberLifetime>(view).FirstOrDefault();
            return lifetime?.KeepAlive ?? true;
        }

        /// <summary>The view, then its DataContext, that implement T.</summary>
        private static List<T> ViewAndViewModel<T>(object view) where T : class
        {
            var found = new List<T>();
            if (view is T v) found.Add(v);
            if (view is FrameworkElement element && !ReferenceEquals(element.DataContext, view) && element.DataContext is T vm) found.Add(vm);
            return found;
        }
    }
}
