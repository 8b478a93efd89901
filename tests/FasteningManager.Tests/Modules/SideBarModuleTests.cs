/*
 * Checks that ticking nodes in the side bar tree publishes SideBarTreeChangedEvent with the whole
 * receiver and tool list, with IsSelect set on the ticked entries. Keys are compared as RecvNo *
 * 10 + ToolNo.
 */
using System.Linq;
using FasteningManager.Core.Events;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Modules.SideBar.ViewModels;
using Prism.Events;
using Prism.Regions;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    [Collection(nameof(ModuleViewModels))]
    public class SideBarModuleTests : ModuleTestBase
    {
        [Fact]
        public void Ticks_PublishTheSelectedReceiverToolKeys()
        {
            var events = new EventAggregator();
            SideBarTreeChangeStatus published = null;
            events.GetEvent<SideBarTreeChangedEvent>().Subscribe(x => published = x, ThreadOption.PublisherThread, true, null);
            var vm = new TreeSideBarViewModel(new AppDataContainer(), Receivers, events, Dialogs, Logger);
            vm.OnNavigatedTo(new NavigationContext(null, null));
            // Navigation, then LoadedCommand, before any tree node is read.
            vm.LoadedCommand.Execute();

            // One tool of receiver 2, then the whole of receiver 1 through its own box.
            vm.TreeNodes[1].Children[2].IsChecked.Value = true;
            // Node 1, child 2 is receiver 2, tool 3, giving the key 2 * 10 + 3 = 23.
            Assert.Equal(new[] { 23 }, published.ChangeStatus.Where(x => x.IsSelect).Select(x => x.RecvNo * 10 + x.ToolNo));
            // Ticking a receiver's own box ticks every tool under it, and the earlier tick on
            // receiver 2 is kept.
            vm.TreeNodes[0].IsChecked.Value = true;

            Assert.Equal(new[] { 11, 12, 13, 14, 15, 16, 17, 18, 23 },
                published.ChangeStatus.Where(x => x.IsSelect).Select(x => x.RecvNo * 10 + x.ToolNo).OrderBy(x => x));
            // Unticked entries are published too, so the status holds 80 entries rather than just
            // the nine ticked.
            Assert.Equal(80, published.ChangeStatus.Count());
        }
    }
}
