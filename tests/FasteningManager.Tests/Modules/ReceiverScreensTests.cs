/*
 * Tests the receiver manager and receiver edit view models against a receiver fixture on the
 * loopback address. The login and serial number come from the fixture's data file. The manager
 * test registers a receiver in slot 2, refreshes the list through RefreshLocalReceiversEvent, and
 * deletes it. The edit test keeps the register command disabled through a bad address, a wrong
 * user and a wrong password, then registers. Both classes share one ReceiverFixture in a
 * collection that runs without parallelization.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using FasteningManager.Core.Events;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Modules.Option.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Services;
using FasteningManager.Tests.Receiver;
using Prism.Events;
using Prism.Services.Dialogs;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside others.
    /// ICollectionFixture gives every class in the collection one shared ReceiverFixture instance.
    /// </summary>
    [CollectionDefinition(nameof(ReceiverScreens), DisableParallelization = true)]
    public class ReceiverScreens : ICollectionFixture<ReceiverFixture> { }

    /// <summary>
    /// The receiver manager and edit screens against the stand-in receiver on 127.0.0.1.
    /// </summary>
    [Collection(nameof(ReceiverScreens))]
    public class ReceiverScreensTests : ModuleTestBase
    {
        /// <summary>
        /// Static, so the data file is read once for the class; UserId, Password and SerialNumber
        /// are read from it as strings.
        /// </summary>
        private static readonly JsonNode Account = JsonNode.Parse(File.ReadAllText(ReceiverFixture.DataFile));

        [Fact]
        public async Task Manager_RefreshesTheListAndDeletesAReceiver()
        {
            // RegisterLocalReceiver reports success as a bool. The test expects slot 2 at list
            // index 1.
            Assert.True(await Receivers.RegisterLocalReceiver(2, new ReceiverDetail { IpAddr = IPAddress.Loopback, UserId = (string)Account["UserId"] }, (string)Account["Password"]));
            var events = new EventAggregator();
            var sequences = new CollectSequenceManagerService(new CollectSequenceRepository { ConnectionString = Connection }, Logger);
            var vm = new ViewReceiverManagerViewModel(events, Receivers, sequences, Dialogs, Logger);

            events.GetEvent<RefreshLocalReceiversEvent>().Publish();
            // The list holds ten entries, empty slots included, so index 1 stays the same slot
            // whether or not it is filled.
            Assert.Equal(10, vm.LocalReceivers.Count);
            Assert.Equal(((string)Account["SerialNumber"], "127.0.0.1"), (vm.LocalReceivers[1].Serial, vm.LocalReceivers[1].IP.ToString()));

            // Deleting by RecvNo asks a question and then reports completion through the dialog
            // service. The slot stays in the list with its serial cleared.
            Settle(() => vm.DeleteCommand.Execute(vm.LocalReceivers[1].RecvNo));

            Assert.Equal(new[] { Resources.RcvMngDeleteQuestion, Resources.RcvMngDeleteComplete }, Dialogs.Messages);
            Assert.Null(vm.LocalReceivers[1].Serial);
        }

        [Fact]
        public void Edit_KeepsRegisterDisabledOnBadInput_ThenRegisters()
        {
            // Loads the registered slots before the edit dialog opens.
            Receivers.RefreshLocalReceivers();
            var vm = new ViewReceiverEditViewModel(new EventAggregator(), Receivers, Dialogs, Logger);
            IDialogResult closed = null;
            vm.RequestClose += r => closed = r;
            // A receiver typed in by hand: no slot yet, no address (as ViewReceiverManager passes it).
            vm.OnDialogOpened(new DialogParameters { { "param0", new ReceiverAllocation() } });

            // 256 is outside the 0–255 range of an IPv4 octet, so this address is refused even
            // with the right user and password.
            vm.IpAddress.Value = "256.0.0.1";
            vm.User.Value = (string)Account["UserId"];
            vm.Password.Value = (string)Account["Password"];
            Assert.False(vm.RegisterCommand.CanExecute());
            vm.IpAddress.Value = "127.0.0.1";
            // With a valid address, a user that is not the account's still leaves register
            // disabled.
            vm.User.Value = "root";
            Assert.False(vm.RegisterCommand.CanExecute());
            vm.User.Value = (string)Account["UserId"];
            vm.Password.Value = "password";
            Assert.False(vm.RegisterCommand.CanExecute());
            // The command becomes executable only once the address, user and password are all the
            // account's.
            vm.Password.Value = (string)Account["Password"];
            Assert.True(vm.RegisterCommand.CanExecute());

            // Registering closes the dialog through RequestClose, which is captured in closed.
            Settle(() => vm.RegisterCommand.Execute());
            vm.OnDialogClosed();

            Assert.Equal(ButtonResult.OK, closed.Result);
            Assert.Equal(Resources.RcvRegConnectComplete, Dialogs.Messages.Last());
            Receivers.RefreshLocalReceivers();
            // After a refresh, the receiver with RecvId 1 carries the serial number from the data
            // file.
            Assert.Equal((string)Account["SerialNumber"], Receivers.LocalReceiverList.Single(x => x.RecvId == 1).Detail.Serial);
        }
    }
}
