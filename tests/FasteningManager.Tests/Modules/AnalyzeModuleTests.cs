using System;
using System.Linq;
using System.Threading;
using FasteningManager.Core.Events;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Modules.Analyze.ViewModels;
using FasteningManager.Modules.Graph.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Services;
using Prism.Events;
using Prism.Regions;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    using Res = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// The analyze screens with the graph page in their graph region, as the home's navigation
    /// paths join them: a screen's selectors raise RefreshGraphEvent, and the graph page draws with
    /// GraphDataService set to the kind its path names. The screens' own OnNavigatedTo is not
    /// called: it subscribes the drawing dialog, which goes through Application.Current.Dispatcher
    /// (null outside a WPF application). Tab changes need a TabItem, which can't be built here.
    /// </summary>
    [Collection(nameof(ModuleViewModels))]
    public class AnalyzeModuleTests : ModuleTestBase
    {
        private readonly EventAggregator events = new EventAggregator();
        private readonly SemaphoreSlim drawn = new SemaphoreSlim(0);
        private readonly GraphPlotViewModel plot;

        public AnalyzeModuleTests()
        {
            plot = new GraphPlotViewModel(new GraphDataService(events, new TighteningRepository { ConnectionString = Connection }, Logger), events, Dialogs, Logger);
            events.GetEvent<GraphVisibleEndEvent>().Subscribe(() => drawn.Release(), ThreadOption.PublisherThread, true);
        }

        /// <summary>The graph page navigated by the last segment of a home path.</summary>
        private void OpenGraph(string path) => plot.OnNavigatedTo(new NavigationContext(null, new NavigationParameters(path.Split('?')[1])));

        /// <summary>Makes one choice and waits for the graph page's redraw (it draws on a worker).</summary>
        private void Choose(Action choice)
        {
            choice();
            Assert.True(drawn.Wait(TimeSpan.FromSeconds(30)));
        }

        private static T_TighteningHistory Ttng(int tool, DateTime at, int okNok, double torque = 0)
            => new T_TighteningHistory { RecvNo = 1, ToolNo = tool, RecvModel = "EYFRW2", ToolModel = "EYFMH1WC", OkNok = okNok, ResultTrq = torque, DateTime = at };

        [Fact]
        public void Compare_ChosenReceiverThenSpan_DrawTheNgBarsOfThatSpan()
        {
            var now = DateTime.Now;
            Add(Ttng(1, now.AddMinutes(-30), 0), Ttng(2, now.AddHours(-5), 0), Ttng(2, now.AddHours(-5), 1));
            string path = null;
            events.GetEvent<NavigateViewEvent>().Subscribe(x => path = x, ThreadOption.PublisherThread, true, null);
            var compare = new ViewAnalyzeCompareViewModel(events, Dialogs, Logger);
            new ViewAnalyzeHomeViewModel(events, Dialogs, new RegionManager(), Logger).OnNavigatedTo(null);
            OpenGraph(path);

            Choose(() => compare.SelectedRecv.Value = BarGraphRecv.Recv1);
            var graph = plot.GraphParameter.Value;
            string Tool(int no) => $"{Res.AnlzCmpGraphRecv}1 {Res.AnlzCmpGraphTool}{no}";
            Assert.Equal(GraphType.BarGraph, graph.GraphType);
            Assert.Equal(new[] { (Tool(1), 1.0) }, graph.Graphs.Select(x => (x.Label, x.Value)));

            Choose(() => compare.SelectedSpan.Value = BarGraphSpan.Day);
            Assert.Equal(new[] { (Tool(1), 1.0), (Tool(2), 0.5) }, graph.Graphs.Select(x => (x.Label, x.Value)));
        }

        [Fact]
        public void Timeline_ChosenToolThenSpan_DrawTheTorqueLineOfThatSpan()
        {
            // Whole seconds: the hour and day torque lines put a point per second.
            var now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            Add(Ttng(1, now.AddMinutes(-30), 1, 12), Ttng(2, now.AddMinutes(-20), 1, 7), Ttng(2, now.AddHours(-5), 1, 9));
            var timeline = new ViewAnalyzeTimelineViewModel(events, Dialogs, Logger);
            // The path of the home's timeline tab (ViewAnalyzeHomeViewModel's tab map).
            OpenGraph("AnalyzeHomeTabRegion:ViewAnalyzeTimeline/AnalyzeTimelineGraphRegion:GraphPlot?GraphKind=TrqLine");

            // Receiver 1 and the hour are the starting choices.
            Choose(() => timeline.SelectedTool.Value = LineGraphTool.Tool2);
            var graph = plot.GraphParameter.Value;
            Assert.Equal(GraphType.LineGraph, graph.GraphType);
            Assert.Equal(new[] { (now.AddMinutes(-20).ToOADate(), 7.0) }, graph.Lines[0].Values.Select(p => (p.X, p.Y)));

            // The torque line keeps every 60th row from the first, so of the day's two only the older.
            Choose(() => timeline.SelectedSpan.Value = LineGraphSpan.Day);
            Assert.Equal(new[] { (now.AddHours(-5).ToOADate(), 9.0) }, graph.Lines[0].Values.Select(p => (p.X, p.Y)));
        }
    }
}
