using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using FasteningManager.Core.Logger;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    /// <summary>
    /// The module view models share the dialog-host stack, the config file and the UI culture, which
    /// are process-wide, so their tests run alone.
    /// </summary>
    [CollectionDefinition(nameof(ModuleViewModels), DisableParallelization = true)]
    public class ModuleViewModels { }

    /// <summary>
    /// The only test double: questions are answered OK, sub-dialogs by the handler given for their
    /// name (else OK), and every sub-dialog name, its parameters and every message are recorded.
    /// </summary>
    public class ScriptedDialogService : IMaterialDesignDialogService
    {
        public Dictionary<string, Func<object[], Task<IDialogResult>>> SubDialogs { get; } = new Dictionary<string, Func<object[], Task<IDialogResult>>>();
        public List<(string Name, object[] Parameters)> Opened { get; } = new List<(string, object[])>();
        public List<string> Messages { get; } = new List<string>();

        public bool IsDialogShow(string dialogHostName) => true;

        public Task<IDialogResult> ShowSubDialog(string name, string host = "RootHost", params object[] parameters)
        {
            Opened.Add((name, parameters));
            return SubDialogs.TryGetValue(name, out var answer) ? answer(parameters) : Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK));
        }

        public Task<ButtonResult> ShowCommonDialog(string title, string message, string host = "RootHost",
            MsgboxIconType icon = MsgboxIconType.msgboxIconTypeNone, MsgboxButtonType button = MsgboxButtonType.OK, params string[] buttonTexts)
            => ShowInfo(title, message, host);

        public Task<ButtonResult> ShowInfo(string title, string message, string host = "RootHost")
        {
            lock (Messages) Messages.Add(message);
            return Task.FromResult(ButtonResult.OK);
        }

        public Task<ButtonResult> ShowQuestion(string title, string message, string host = "RootHost",
            MsgboxButtonType button = MsgboxButtonType.YesNoCancel, params string[] buttonTexts) => ShowInfo(title, message, host);

        public Task<IDialogResult> ShowWaiting(string title, string message, string annotation, MsgboxButtonType button = default, string host = "RootHost")
            => Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK));

        public Task ShowRebootDialog() => Task.CompletedTask;

        public void CloseDialog(string host) { }
    }

    /// <summary>
    /// A migrated temporary database, the services the option and side-bar screens take (joined as
    /// the program joins them) and the root dialog host the main window pushes.
    /// </summary>
    public class ModuleTestBase : TempDatabaseTestBase
    {
        protected readonly ScriptedDialogService Dialogs = new ScriptedDialogService();
        protected readonly AppSettingService AppSettings;
        protected readonly RecvSettingService Receivers;

        /// <summary>
        /// The test thread stands for the UI thread: collections bound to the screens update at once.
        /// </summary>
        static ModuleTestBase() => ReactivePropertyScheduler.SetDefault(ImmediateScheduler.Instance);

        public ModuleTestBase()
        {
            AppSettings = new AppSettingService(new AppSettingRepository { ConnectionString = Connection }, Logger);
            AppSettings.Initialize();
            Receivers = new RecvSettingService(new LocalReceiverRepository { ConnectionString = Connection }, new LiveReceiverRepository(),
                AppSettings, new ReceiverRegistRepository(), Logger);
            Receivers.Initialize();
            DialogHost.Current.Push("RootHost");
        }

        public override void Dispose()
        {
            DialogHost.Current.Pop();
            base.Dispose();
        }

        /// <summary>
        /// Runs a screen action and waits until the async void handlers it started have finished,
        /// as the UI thread goes on with them after the action returns.
        /// </summary>
        protected static void Settle(Action action)
        {
            var handlers = new PendingHandlers();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(handlers);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            Assert.True(SpinWait.SpinUntil(() => handlers.Idle, 10_000));
        }

        /// <summary>Counts the async void methods started under it; their continuations run on the pool.</summary>
        private sealed class PendingHandlers : SynchronizationContext
        {
            private int pending;
            public bool Idle => Volatile.Read(ref pending) == 0;
            public override void OperationStarted() => Interlocked.Increment(ref pending);
            public override void OperationCompleted() => Interlocked.Decrement(ref pending);
        }
    }
}
