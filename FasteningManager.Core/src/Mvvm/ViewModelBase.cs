/*
 * Abstract base for view models that holds the logger and a CompositeDisposable, wraps logging for
 * each level, and empties the disposables in Destroy. KeepAlive is false, so Prism regions drop
 * the view when it is deactivated.
 */
using FasteningManager.Core.Logger;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Regions;
using System;
using System.Reactive.Disposables;
using System.Reactive;
using System.Runtime.CompilerServices;

namespace FasteningManager.Core.Mvvm
{
    public abstract class ViewModelBase : BindableBase, IDestructible, IRegionMemberLifetime
    {
        protected ILogger logger;

        public bool KeepAlive => false;

        protected CompositeDisposable disposables = new CompositeDisposable();

        protected ViewModelBase(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// CallerMemberName is filled in at the call site, so the log names the member of the
        /// derived view model rather than this wrapper.
        /// </summary>
        protected void LogDebug(string message, [CallerMemberName] string caller = "") => logger.Log(message, LogLevel.Debug, caller);

        protected void LogWarn(string message, [CallerMemberName] string caller = "") => logger.Log(message, LogLevel.Warn, caller);

        protected void LogError(string message, [CallerMemberName] string caller = "") => logger.Log(message, LogLevel.Error, caller);

        protected void LogError(string message, Exception exception, [CallerMemberName] string caller = "") => logger.Log(message, exception, LogLevel.Error, caller);

        protected void LogInfo(string message, [CallerMemberName] string caller = "") => logger.Log(message, LogLevel.Info, caller);

        public virtual void Destroy()
        {
            // Rx disposes every registered item, and anything added afterwards is disposed at
            // once.
            disposables.Dispose();
        }
    }
}
