/*
 * Fills receiver slots 2 and 5 in the database, then checks that the device setting screen lists
 * exactly those two, in slot order. Choosing the second one must show the web view address the
 * repository gives for slot 5.
 */
using System.Linq;
using FasteningManager.Modules.DeviceSetting.ViewModels;
using FasteningManager.Repositories;
using Prism.Events;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    [Collection(nameof(ModuleViewModels))]
    public class DeviceSettingModuleTests : ModuleTestBase
    {
        [Fact]
        public void DeviceList_HoldsTheRegisteredReceivers_AndShowsTheChosenOnesPage()
        {
            var repo = new LocalReceiverRepository { ConnectionString = Connection };
            foreach (var (no, ip) in new[] { (2, "127.0.0.1"), (5, "127.0.0.2") })
            {
                // Each slot is read by its number, given a name, model, serial and address, and
                // written back under the same number.
                var slot = repo.GetOneByRecvNo(no);
                (slot.RecvName, slot.RecvModel, slot.RecvSerial, slot.IpAddr) = ($"Line {no}", "EYFRW2", $"R240000{no}", ip);
                repo.UpdateByRecvNo(slot);
            }

            var vm = new ViewDeviceSettingHomeViewModel(new EventAggregator(), Receivers, Dialogs, Logger);

            Assert.Equal(new[] { 2, 5 }, vm.DeviceList.Select(x => x.RecvId));
            // Index 1 is slot 5, given the order checked just above.
            vm.SelectedDevice.Value = vm.DeviceList[1];
            Assert.NotNull(vm.Uri.Value);
            Assert.Equal(repo.GetWebViewUri(5), vm.Uri.Value);
        }
    }
}
