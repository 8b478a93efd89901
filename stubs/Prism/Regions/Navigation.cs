// Stand-in for Prism's Prism.Regions navigation types (Prism is not served here): INavigationAware, IConfirmNavigationRequest,
// IRegionMemberLifetime, IRegionNavigationService, NavigationContext, NavigationParameters, NavigationResult.
using System;
using Prism.Common;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public interface IRegionMemberLifetime
    {
        /// <summary>False removes the view from its region once it is navigated away from.</summary>
        bool KeepAlive { get; }
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }
    }

    public class NavigationContext
    {
        /// <summary>
        /// Unlike Prism's NavigationContext, this one takes no target Uri, so the context carries
        /// no Uri.
        /// </summary>
        public NavigationContext(IRegionNavigationService navigationService, NavigationParameters parameters)
        {
            NavigationService = navigationService;
            Parameters = parameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; }

        public NavigationParameters Parameters { get; }
    }

    public class NavigationParameters : ParametersBase
    {
        public NavigationParameters() { }

        public NavigationParameters(string query) : base(query) { }
    }

    public class NavigationResult
    {
        public NavigationResult(NavigationContext context, bool? result)
        {
            Context = context;
            Result = result;
        }

        public NavigationResult(NavigationContext context, Exception error)
        {
            Context = context;
            Error = error;
            Result = false;
        }

        public bool? Result { get; }

        public Exception Error { get; }

        public NavigationContext Context { get; }
    }
}
