/*
 * Builds the data behind the analysis screen's bar and line charts from tightening history and
 * writes it into a GraphParameter for display. A caller first picks a chart with SetGraphKind,
 * which points the public Init, Refresh and RefreshLatest delegates at one group of private
 * methods for that kind. Init sets axes and formatters, Refresh queries the repository with the
 * chosen receiver, tool and time span, then aggregates, sorts and scales the values before
 * replacing the chart's bars or lines. Each Refresh keeps its argument array so RefreshLatest can
 * repeat it, and most refreshes create a fresh CancellationTokenSource that Cancel signals.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using FasteningManager.Core;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Misc;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;

namespace FasteningManager.Services
{
    /// <summary>
    /// グラフ表示データサービスクラス
    /// </summary>
    public partial class GraphDataService : ServiceBase, IGraphDataService
    {
        #region Constructer
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator">状態遷移通知イベントオブジェクトインスタンス</param>
        public GraphDataService(IEventAggregator eventAggregator, ITighteningRepository tighteningRepository, ILogger logger)
            : base(logger)
        {
            // Only stores the dependencies; no query runs and no delegate is set until
            // SetGraphKind is called.
            this.tighteningRepository = tighteningRepository;
            this.eventAggregator = eventAggregator;
        }
        #endregion

        #region IGraphDataService 実装
        /// <summary>
        /// GraphParameter初回表示処理
        /// </summary>
        public Action<GraphParameter> Init { get; private set; }

        /// <summary>
        /// GraphParameter初回表示以降の表示処理
        /// </summary>
        public Action<GraphParameter, object[]> Refresh { get; private set; }

        /// <summary>
        /// GraphParameterの最新の表示データを表示する表示処理
        /// </summary>
        public Action<GraphParameter> RefreshLatest { get; private set; }

        /// <summary>
        /// Until this runs, Init, Refresh and RefreshLatest are null, so it must be called before
        /// any of them.
        /// </summary>
        public void SetGraphKind(GraphKind kind)
        {
            // Maps each GraphKind to its three handlers; First throws InvalidOperationException
            // for a kind not listed here, so a new kind needs a row with all three methods.
            var funcs = new[] {
                new { Kind = GraphKind.NokBar,      Init = (Action<GraphParameter>)InitNokBarGraph,      Refresh = (Action<GraphParameter, object[]>)RefreshNokBarGraph,      RefreshLatest = (Action<GraphParameter>)RefreshLatestNokBarGraph},
                new { Kind = GraphKind.RevBar,      Init = (Action<GraphParameter>)InitRevBarGraph,      Refresh = (Action<GraphParameter, object[]>)RefreshRevBarGraph,      RefreshLatest = (Action<GraphParameter>)RefreshLatestRevBarGraph},
                new { Kind = GraphKind.TrqLine,     Init = (Action<GraphParameter>)InitTrqLineGraph,     Refresh = (Action<GraphParameter, object[]>)RefreshTrqLineGraph,     RefreshLatest = (Action<GraphParameter>)RefreshLatestTrqLineGraph},
                new { Kind = GraphKind.WorkLine,    Init = (Action<GraphParameter>)InitWorkLineGraph,    Refresh = (Action<GraphParameter, object[]>)RefreshWorkLineGraph,    RefreshLatest = (Action<GraphParameter>)RefreshLatestWorkLineGraph},
                new { Kind = GraphKind.RndLine,     Init = (Action<GraphParameter>)InitRndLineGraph,     Refresh = (Action<GraphParameter, object[]>)RefreshRndLineGraph,     RefreshLatest = (Action<GraphParameter>)RefreshLatestRndLineGraph},
                new { Kind = GraphKind.OkLine,      Init = (Action<GraphParameter>)InitOkLineGraph,      Refresh = (Action<GraphParameter, object[]>)RefreshOkLineGraph,      RefreshLatest = (Action<GraphParameter>)RefreshLatestOkLineGraph},
                new { Kind = GraphKind.BatJobBar,   Init = (Action<GraphParameter>)InitBatJobBarGraph,   Refresh = (Action<GraphParameter, object[]>)RefreshBatJobBarGraph,   RefreshLatest = (Action<GraphParameter>)RefreshLatestBatJobBarGraph},
                new { Kind = GraphKind.GrpSeqBar,   Init = (Action<GraphParameter>)InitGrpSeqBarGraph,   Refresh = (Action<GraphParameter, object[]>)RefreshGrpSeqBarGraph,   RefreshLatest = (Action<GraphParameter>)RefreshLatestGrpSeqBarGraph},
                new { Kind = GraphKind.WaveDataLine,Init = (Action<GraphParameter>)InitWaveDataLineGraph,Refresh = (Action<GraphParameter, object[]>)RefreshWaveDataLineGraph,RefreshLatest = (Action<GraphParameter>)RefreshLatestWaveDataLineGraph},
            }.First(x => x.Kind == kind);
            // The stored arguments belong to the previous kind and have its types, so they are
            // dropped; RefreshLatest then does nothing until a Refresh has run for the new kind.
            latestDataParam = null;     // キャッシュクリア
            // The three delegates are swapped together so Init, Refresh and RefreshLatest always
            // belong to the same kind.
            Init = funcs.Init;
            Refresh = funcs.Refresh;
            RefreshLatest = funcs.RefreshLatest;
        }
        #endregion

        private readonly ITighteningRepository tighteningRepository;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// The argument array from the most recent Refresh, shared by every kind and replayed by
        /// the RefreshLatest handlers; null after SetGraphKind.
        /// </summary>
        private object[] latestDataParam;
        /// <summary>
        /// Replaced at the start of each bar and torque-style line refresh, so Cancel reaches only
        /// the refresh that created the current one.
        /// </summary>
        private CancellationTokenSource cancellationSource;

        #region [NG棒グラフ]を描画する処理
        /// <summary>
        /// [NG棒グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitNokBarGraph(GraphParameter parameter)
        {
            // Bar chart with a fixed Y range of 0 to 1.2 until the first refresh narrows it to
            // 1.05; ratio values are shown as percents.
            parameter.Initialize(GraphType.BarGraph);
            parameter.BarWidth = 0.3;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 0;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 1.2 };
            parameter.LabelFormatterX = null;
            // Formats a ratio with one decimal as a percent, for example 0.1234 becomes "12.3%".
            parameter.LabelFormatterY = val => string.Format("{0:0.0%}", val);
            parameter.IsDateTimeFormatX = false;
        }

        /// <summary>
        /// [NG棒グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,表示期間</param>
        private void RefreshNokBarGraph(GraphParameter paramObj, object[] param)
        {
            // Expects param[0] to be a BarGraphRecv and param[1] a BarGraphSpan; any other type or
            // a null element throws ArgumentException before any state changes.
            if (!(param[0] is BarGraphRecv recvNo) || !(param[1] is BarGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} span={span}");

            // Stored before the query, so even a refresh that later throws EmptyDataException can
            // be repeated by RefreshLatest.
            latestDataParam = param;
            // A new source per call means a Cancel from another thread during this refresh stops
            // it at the next token check.
            cancellationSource = new CancellationTokenSource();

            // All expands to receivers 1 through 10; each other value selects a single receiver
            // number.
            var recvs = new[]
            {
                new { Recv = BarGraphRecv.All, RecvNo = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } },
                new { Recv = BarGraphRecv.Recv1, RecvNo = new[] { 1 } },
                new { Recv = BarGraphRecv.Recv2, RecvNo = new[] { 2 } },
                new { Recv = BarGraphRecv.Recv3, RecvNo = new[] { 3 } },
                new { Recv = BarGraphRecv.Recv4, RecvNo = new[] { 4 } },
                new { Recv = BarGraphRecv.Recv5, RecvNo = new[] { 5 } },
                new { Recv = BarGraphRecv.Recv6, RecvNo = new[] { 6 } },
                new { Recv = BarGraphRecv.Recv7, RecvNo = new[] { 7 } },
                new { Recv = BarGraphRecv.Recv8, RecvNo = new[] { 8 } },
                new { Recv = BarGraphRecv.Recv9, RecvNo = new[] { 9 } },
                new { Recv = BarGraphRecv.Recv10, RecvNo = new[] { 10 } },
            };
            // Start times are taken from DateTime.Now at each call, so a repeated refresh always
            // looks back from the current moment.
            var spans = new[]
            {
                new { SpanType = BarGraphSpan.Hour,  Span = DateTime.Now.AddHours(-1) },
                new { SpanType = BarGraphSpan.Day, Span = DateTime.Now.AddDays(-1) },
                new { SpanType = BarGraphSpan.Week, Span = DateTime.Now.AddDays(-7) },
                new { SpanType = BarGraphSpan.Month, Span = DateTime.Now.AddMonths(-1) },
            };
            // Picks the receiver list and the span start for the chosen enum values from the two
            // tables above.
            var recvNos = recvs.FirstOrDefault(x => x.Recv == recvNo).RecvNo;
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span).Span;
            var aggrList = new List<(int RecvNo, int ToolNo, double Value)>();
            var lockObj = new object();
            // Each receiver is aggregated on its own parallel worker; List is not thread-safe, so
            // the lock serialises AddRange and the list order depends on which worker finishes
            // first.
            recvNos.AsParallel().ForAll(recv => {
                var aggr = tighteningRepository.AggregateNok(recv, graphSpan).ToArray();
                lock (lockObj) {
                    aggrList.AddRange(aggr);
                }
            });

            // No rows for any selected receiver in the span ends the refresh here and leaves the
            // current bars as they were.
            if (!aggrList.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);
            // Cancellation is checked before the chart is touched, so a cancelled refresh keeps
            // the previous graph.
            cancellationSource.Token.ThrowIfCancellationRequested();

            // Highest values first, ties broken by receiver then tool so the result does not
            // depend on the parallel order; Take keeps at most five bars, and Position is their
            // rank 0 to 4.
            var graphValues = aggrList.OrderByDescending(x => x.Value).ThenBy(x => x.RecvNo).ThenBy(x => x.ToolNo).Take(5)
                .Select((x, i) => new BarGraphValues {
                    Label = $"{Resources.Properties.Resources.AnlzCmpGraphRecv}{x.RecvNo} " + $"{Resources.Properties.Resources.AnlzCmpGraphTool}{x.ToolNo}",
                    Position = i, Value = x.Value
                });

            cancellationSource.Token.ThrowIfCancellationRequested();

            // Keeps the X limit set by Init and lowers the Y top to 1.05 so the 100% ratio mark
            // fits with a small margin.
            paramObj.UpperLimit = new Point { X = paramObj.UpperLimit.X, Y = 1.05 };
            // The bars are replaced, not merged; graphValues is deferred and runs its sort when
            // AddRange enumerates it.
            paramObj.Graphs.Clear();
            paramObj.Graphs.AddRange(graphValues);
        }

        /// <summary>
        /// [NG棒グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestNokBarGraph(GraphParameter graphParameter)
        {
            // Repeats the last NG bar refresh with its stored arguments; before any refresh it
            // does nothing.
            if (latestDataParam == null) return;
            RefreshNokBarGraph(graphParameter, latestDataParam);
        }

        #endregion

        #region [良品棒グラフ]を描画する処理
        /// <summary>
        /// [良品棒グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitRevBarGraph(GraphParameter parameter)
        {
            // Count bar chart with a Y tick of 1 and plain number labels; the refresh later resets
            // the Y top and the tick from the data.
            parameter.Initialize(GraphType.BarGraph);
            parameter.BarWidth = 0.3;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 1;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 1.2 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = val => string.Format("{0}", val);
            parameter.IsDateTimeFormatX = false;
        }
        /// <summary>
        /// [良品棒グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,表示期間</param>
        private void RefreshRevBarGraph(GraphParameter paramObj, object[] param)
        {
            // Same argument rules as the NG bar chart: param[0] a BarGraphRecv and param[1] a
            // BarGraphSpan, else ArgumentException.
            if (!(param[0] is BarGraphRecv recvNo) || !(param[1] is BarGraphSpan span))
                throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            var recvs = new[]
            {
                new { Recv = BarGraphRecv.All, RecvNo = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } },
                new { Recv = BarGraphRecv.Recv1, RecvNo = new[] { 1 } },
                new { Recv = BarGraphRecv.Recv2, RecvNo = new[] { 2 } },
                new { Recv = BarGraphRecv.Recv3, RecvNo = new[] { 3 } },
                new { Recv = BarGraphRecv.Recv4, RecvNo = new[] { 4 } },
                new { Recv = BarGraphRecv.Recv5, RecvNo = new[] { 5 } },
                new { Recv = BarGraphRecv.Recv6, RecvNo = new[] { 6 } },
                new { Recv = BarGraphRecv.Recv7, RecvNo = new[] { 7 } },
                new { Recv = BarGraphRecv.Recv8, RecvNo = new[] { 8 } },
                new { Recv = BarGraphRecv.Recv9, RecvNo = new[] { 9 } },
                new { Recv = BarGraphRecv.Recv10, RecvNo = new[] { 10 } },
            };
            var spans = new[]
            {
                new { SpanType = BarGraphSpan.Hour,  Span = DateTime.Now.AddHours(-1) },
                new { SpanType = BarGraphSpan.Day, Span = DateTime.Now.AddDays(-1) },
                new { SpanType = BarGraphSpan.Week, Span = DateTime.Now.AddDays(-7) },
                new { SpanType = BarGraphSpan.Month, Span = DateTime.Now.AddMonths(-1) },
            };

            var recvNos = recvs.FirstOrDefault(x => x.Recv == recvNo).RecvNo;
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span).Span;

            var aggrList = new List<(int RecvNo, int ToolNo, double Value)>();
            var lockObj = new object();
            // This source was created a few lines above, so this check only fires if Cancel
            // arrives in between.
            cancellationSource.Token.ThrowIfCancellationRequested();

            recvNos.AsParallel().ForAll(recv =>
            {
                // Same parallel collection as the NG chart, but values come from AggregateRev; the
                // lock keeps concurrent AddRange calls apart.
                var aggr = tighteningRepository.AggregateRev(recv, graphSpan).ToArray();
                lock (lockObj)
                {
                    aggrList.AddRange(aggr);
                }
            });

            // An empty result for every selected receiver throws here, before the chart is
            // changed.
            if (!aggrList.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);
            cancellationSource.Token.ThrowIfCancellationRequested();

            // The five largest values, tie order by receiver then tool, ranked 0 to 4 for bar
            // positions.
            var graphValues = aggrList.OrderByDescending(x => x.Value).ThenBy(x => x.RecvNo).ThenBy(x => x.ToolNo).Take(5)
                .Select((x, i) => new BarGraphValues
                {
                    Label = $"{Resources.Properties.Resources.AnlzCmpGraphRecv}{x.RecvNo} " + $"{Resources.Properties.Resources.AnlzCmpGraphTool}{x.ToolNo}",
                    Position = i, Value = x.Value
                });

            // Adds one percent of head room and rounds up, for example 250 becomes 252.5 and then
            // 253.
            Func<int, int> ceiling = x => (int)Math.Ceiling(x * 1.01);

            cancellationSource.Token.ThrowIfCancellationRequested();

            // The maximum is truncated to int, raised by ceiling and floored at 10; a top value of
            // 250.7 gives 253, a top value of 7 gives 8 and then 10.
            paramObj.UpperLimit = new Point { X = paramObj.UpperLimit.X, Y = ceiling((int)aggrList.Max(x => x.Value)) > 10 ? ceiling((int)aggrList.Max(x => x.Value)) : 10 };
            // The tick follows the raised maximum, not the floored limit: 253 gives 15 and 8 gives
            // 1.
            paramObj.TickSpaceY = GetTickSpaceY(ceiling((int)aggrList.Max(x => x.Value)));
            paramObj.Graphs.Clear();
            paramObj.Graphs.AddRange(graphValues);
        }

        /// <summary>
        /// [良品棒グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestRevBarGraph(GraphParameter graphParameter)
        {
            // Replays the last good-part bar refresh; nothing happens if no refresh has run since
            // SetGraphKind.
            if (latestDataParam == null) return;
            RefreshRevBarGraph(graphParameter, latestDataParam);
        }

        #endregion

        #region [トルク折線グラフ]を描画する処理
        /// <summary>
        /// [トルク折線グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitTrqLineGraph(GraphParameter parameter)
        {
            // Time-based line chart: X values are OLE Automation dates, so IsDateTimeFormatX is
            // on, and both limits start at zero until data arrives.
            parameter.Initialize(GraphType.LineGraph);
            parameter.BarWidth = 0;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 0;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 0 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = null;
            parameter.IsDateTimeFormatX = true;
        }

        /// <summary>
        /// [トルク折線グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,Tool機種No,表示期間</param>
        private void RefreshTrqLineGraph(GraphParameter paramObj, object[] param)
        {
            // Expects LineGraphRecv, LineGraphTool and LineGraphSpan in positions 0, 1 and 2;
            // their integer values are passed to the repository as receiver and tool numbers.
            if (!(param[0] is LineGraphRecv recvNo) || !(param[1] is LineGraphTool toolNo) || !(param[2] is LineGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} toolNo={toolNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            // LineGraphSpan.Hour starts one hour back and Day starts one day back. The format
            // string sets the bucket size: to the second for those two, per day for Week and
            // Month, and per month for Year.
            var spans = new[]
            {
                new { SpanType = LineGraphSpan.Hour,   Span = DateTime.Now.AddHours(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Day,  Span = DateTime.Now.AddDays(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Week,  Span = DateTime.Now.AddDays(-7), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Month,  Span = DateTime.Now.AddMonths(-1), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Year,  Span = DateTime.Now.AddYears(-1), Format = "yyyy/MM"}
            };
            // graphSpan carries both the start time for the query and the format string that later
            // sets the bucket size.
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span);

            // Only measures the query and the plot building for the debug log; it has no effect on
            // the result.
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();

            LogDebug($"[グラフ]抽出開始");
            // Fetches every history row for this receiver and tool since the span start into an
            // array, so later steps can scan it several times.
            var baseSeq = tighteningRepository.GetTimelineDataNotReverse((int)recvNo, (int)toolNo, graphSpan.Span).ToArray();
            LogDebug($"[グラフ]抽出終了 ElapsedMilliseconds={ stopwatch.ElapsedMilliseconds }");

            // With no rows there is nothing to draw or pick a model from, so the refresh stops
            // here.
            if (!baseSeq.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);
            cancellationSource.Token.ThrowIfCancellationRequested();

            var graphSeq = new List<LinePlotValues>();

            // One row per supported receiver and tool model pair. Upper or Center may be null, and
            // the matching line is then left out. A Selrozo pair draws converted torque values and
            // has no Upper line.
            var plotDefines = new[]
            {
                new
                {
                    Recv = RecvModelType.HighSpec,   Tool = ToolModelType.Imp,
                    Result = (Func<T_TighteningHistory, double>)(x => x.ResultTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.ShutoffTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Center = (Func<T_TighteningHistory, double>)(x => x.UpperTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerTrq.GetValueOrDefault().ConvTrqUnitFromNm())
                },
                new
                {
                    Recv = RecvModelType.Simple,  Tool = ToolModelType.Imp,
                    Result = (Func<T_TighteningHistory, double>)(x => x.ResultTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.ShutoffTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Center = (Func<T_TighteningHistory, double>)(x => x.UpperTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerTrq.GetValueOrDefault().ConvTrqUnitFromNm())
                },
                new
                {
                    Recv = RecvModelType.Selrozo, Tool = ToolModelType.PgLorratoPlus,
                    Result = (Func<T_TighteningHistory, double>)(x => x.ConvResultTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Upper  = (Func<T_TighteningHistory, double>)null,
                    Center = (Func<T_TighteningHistory, double>)(x => x.ConvUpperTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.ConvLowerTrq.GetValueOrDefault().ConvTrqUnitFromNm()),
                }
            };
            LogDebug($"*** GraphSource RecvModel={baseSeq.Max(x => x.RecvModel)} ToolModel={baseSeq.Max(x => x.ToolModel)}", nameof(RefreshTrqLineGraph));
            // The row is chosen by the highest RecvModel and highest ToolModel found in the data,
            // each mapped to a model type; both must match the same row in plotDefines.
            var graphSource = plotDefines.FirstOrDefault(x => x.Recv ==baseSeq.Max(y => y.RecvModel).ToReceiverModelNames().GetModelType()
                && x.Tool == baseSeq.Max(y => y.ToolModel).ToToolModelNames().GetModelType());
            // Model pairs without a row cannot be drawn as torque lines and end with
            // NotSupportedException.
            if (graphSource == null) throw new NotSupportedException(Resources.Properties.Resources.AnlzTimelineRefreshNotCovered);

            LogDebug($"*** GraphSource Recv={graphSource.Recv} Tool={graphSource.Tool}", nameof(RefreshTrqLineGraph));
            cancellationSource.Token.ThrowIfCancellationRequested();

            // 描画用サンプリング処理
            LogDebug("***[グラフ]サンプリング処理開始");
            // Keeps every sixtieth row starting at index 0, so 150 rows become the rows at 0, 60
            // and 120; at least one row always remains.
            var sampledSrc = baseSeq.Where((x, i) => i % 60 == 0).ToArray();
            LogDebug("***[グラフ]サンプリング処理終了");

            LogDebug($"[グラフ]プロットデータ生成開始 ElapsedMilliseconds={stopwatch.ElapsedMilliseconds}");
            // The result line is added first and so becomes Lines[0], which the X limits read; Imp
            // tools and other tools get different label formats, each filled with the current
            // torque unit name.
            graphSeq.Add(new LinePlotValues
            {
                Label = string.Format(graphSource.Tool == ToolModelType.Imp ? Resources.Properties.Resources.TighteningColResTorque : Resources.Properties.Resources.TighteningColConveResultTrq, TorqueUnitService.Current.TorqueUnit.GetTrqUnitDispName()),
                Color = System.Drawing.Color.Red,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetTorqueLinePlot(sampledSrc, graphSource.Result, graphSpan.Format))
            });

            cancellationSource.Token.ThrowIfCancellationRequested();

            // Skipped for Selrozo rows, whose Upper is null; the Upper selector reads ShutoffTrq.
            if (graphSource.Upper != null)
            graphSeq.Add(new LinePlotValues
            {
                Label = string.Format(graphSource.Tool == ToolModelType.Imp ? Resources.Properties.Resources.TighteningColMaxTorque : Resources.Properties.Resources.TighteningColConvUpperTrq, TorqueUnitService.Current.TorqueUnit.GetTrqUnitDispName()),
                Color = System.Drawing.Color.Yellow,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(sampledSrc, graphSource.Upper, graphSpan.Format))
            });
            cancellationSource.Token.ThrowIfCancellationRequested();
            // Every torque row has a Lower selector, so this line is always added.
            graphSeq.Add(new LinePlotValues
            {
                Label = string.Format(graphSource.Tool == ToolModelType.Imp ? Resources.Properties.Resources.TighteningColMinTorque : Resources.Properties.Resources.TighteningColConvLowerTrq, TorqueUnitService.Current.TorqueUnit.GetTrqUnitDispName()),
                Color = System.Drawing.Color.DarkOliveGreen,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(sampledSrc, graphSource.Lower, graphSpan.Format))
            });
            cancellationSource.Token.ThrowIfCancellationRequested();
            // Added last when present; its label format is the same for every model pair.
            if(graphSource.Center !=null )
            graphSeq.Add(new LinePlotValues
            {
                Label = string.Format(Resources.Properties.Resources.TighteningColShutoff, TorqueUnitService.Current.TorqueUnit.GetTrqUnitDispName()),
                Color = System.Drawing.Color.DodgerBlue,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(sampledSrc, graphSource.Center, graphSpan.Format))
            });
            LogDebug($"[グラフ]プロットデータ生成終了 ElapsedMilliseconds={stopwatch.ElapsedMilliseconds}");

            cancellationSource.Token.ThrowIfCancellationRequested();

            // X limits span the result line's first and last buckets; Y top is twice the largest
            // value on any line, for example values from 5 to 20 give a top of 40.
            paramObj.UpperLimit = new Point { X = graphSeq.ElementAt(0).Values.Max(x => x.X), Y = graphSeq.Max(x => x.Values.Max(y => y.Y)) * 2 };
            // The Y bottom is the negated smallest value, so a smallest value of 5 puts the bottom
            // at -5.
            paramObj.LowerLimit = new Point { X = graphSeq.ElementAt(0).Values.Min(x => x.X), Y = -(graphSeq.Min(x => x.Values.Min(y => y.Y))) };
            // Lines are replaced as a whole after all checks, so an exception above leaves the
            // previous lines in place.
            paramObj.Lines.Clear();

            paramObj.Lines.AddRange(graphSeq);
        }

        /// <summary>
        /// [トルク折線グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestTrqLineGraph(GraphParameter graphParameter)
        {
            // Repeats the last torque refresh with a new time window based on the current time.
            if (latestDataParam == null) return;
            RefreshTrqLineGraph(graphParameter, latestDataParam);
        }

        /// <summary>
        /// Groups rows by their timestamp text in the given format and plots the mean per bucket;
        /// with "yyyy/MM/dd" two rows on one day become a single point at that day's midnight, as
        /// an OLE date, with their average.
        /// </summary>
        private IEnumerable<Point> GetTorqueLinePlot(IEnumerable<T_TighteningHistory> src, Func<T_TighteningHistory, double> column, string format) => src.GroupBy(x => x.DateTime.ToString(format)).Select(x => new Point { X = DateTime.ParseExact(x.Key, format, null).ToOADate(), Y = x.Average(column) }).OrderBy(x => x.X);
        /// <summary>
        /// Draws a flat line at the mean of the selected column over all rows, placed at the same
        /// buckets as the result line so both share X values.
        /// </summary>
        private IEnumerable<Point> GetReferenceLinePlot(IEnumerable<T_TighteningHistory> src, Func<T_TighteningHistory, double> column, string format)
        {
            // One mean over every row, not per bucket: limits of 10 and 12 give 11 at every point.
            var yAve = src.Average(column);
            return src.GroupBy(x => x.DateTime.ToString(format))
                .Select(x => new Point { X = DateTime.ParseExact(x.Key, format, null).ToOADate(), Y = yAve })
                .OrderBy(x => x.X);
        }

        #endregion

        #region [作業時間折線グラフ]を描画する処理
        /// <summary>
        /// [作業時間折線グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitWorkLineGraph(GraphParameter parameter)
        {
            // Time-based line chart for work or tightening time, set up exactly like the torque
            // chart.
            parameter.Initialize(GraphType.LineGraph);
            parameter.BarWidth = 0;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 0;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 0 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = null;
            parameter.IsDateTimeFormatX = true;
        }
        /// <summary>
        /// [作業時間折線グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,Tool機種No,表示期間</param>
        private void RefreshWorkLineGraph(GraphParameter paramObj, object[] param)
        {
            // Same three argument types and order as the torque chart.
            if (!(param[0] is LineGraphRecv recvNo) || !(param[1] is LineGraphTool toolNo) || !(param[2] is LineGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} toolNo={toolNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            var spans = new[]
            {
                new { SpanType = LineGraphSpan.Hour,   Span = DateTime.Now.AddHours(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Day,  Span = DateTime.Now.AddDays(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Week,  Span = DateTime.Now.AddDays(-7), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Month,  Span = DateTime.Now.AddMonths(-1), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Year,  Span = DateTime.Now.AddYears(-1), Format = "yyyy/MM"}
            };
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span);

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Unlike the torque chart there is no every-sixtieth sampling; every row in the span
            // is plotted.
            var baseSeq = tighteningRepository.GetTimelineDataNotReverse((int)recvNo, (int)toolNo, graphSpan.Span).ToArray();
            if (!baseSeq.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);

            cancellationSource.Token.ThrowIfCancellationRequested();
            var graphSeq = new List<LinePlotValues>();

            #region グラフ描画業種ロジック
            // For HighSpec and Simple with an Imp tool only the tightening time is drawn. For Selrozo models
            // the work time is drawn with its upper and lower time limits.
            var plotDefines = new[]
            {
               new
                {
                    Recv = RecvModelType.HighSpec,  Tool = ToolModelType.Imp,
                    Result = (Func<T_TighteningHistory, double>)(x => x.TtngTime.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)null,
                    Lower  = (Func<T_TighteningHistory, double>)null
                },
               new
                {
                    Recv = RecvModelType.Simple, Tool = ToolModelType.Imp,
                    Result = (Func<T_TighteningHistory, double>)(x => x.TtngTime.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)null,
                    Lower  = (Func<T_TighteningHistory, double>)null
                },
               new
                {
                    Recv = RecvModelType.Selrozo, Tool = ToolModelType.PgLorratoPlus,
                    Result = (Func<T_TighteningHistory, double>)(x => x.WorkTime.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.UpperTtngTime.GetValueOrDefault()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerTtngTime.GetValueOrDefault())
                },
                new
                {
                    Recv = RecvModelType.Selrozo, Tool = ToolModelType.PgLorrato,
                    Result = (Func<T_TighteningHistory, double>)(x => x.WorkTime.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.UpperTtngTime.GetValueOrDefault()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerTtngTime.GetValueOrDefault())
                },
            };
            #endregion

            LogDebug($"*** GraphSource RecvModel={baseSeq.Max(x => x.RecvModel)} ToolModel={baseSeq.Max(x => x.ToolModel)}", nameof(RefreshWorkLineGraph));
            // The model pair is chosen from the highest RecvModel and ToolModel in the data, as in
            // the torque chart.
            var graphSource = plotDefines.FirstOrDefault(x => x.Recv ==baseSeq.Max(y => y.RecvModel).ToReceiverModelNames().GetModelType()
                && x.Tool == baseSeq.Max(y => y.ToolModel).ToToolModelNames().GetModelType());
            // A pair not listed above throws EmptyDataException with the not-covered message
            // rather than NotSupportedException.
            if (graphSource == null) throw new EmptyDataException(Resources.Properties.Resources.AnlzTimelineRefreshNotCovered);
            LogDebug($"*** GraphSource Recv={graphSource.Recv} Tool={graphSource.Tool}", nameof(RefreshWorkLineGraph));

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Imp tools plot tightening time and other tools plot work time, matching the Result
            // selector of the chosen row.
            graphSeq.Add(new LinePlotValues
            {
                Label = graphSource.Tool == ToolModelType.Imp ? Resources.Properties.Resources.TighteningColTighteningTime : Resources.Properties.Resources.TighteningColWorkTime,
                Color = System.Drawing.Color.Red,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetWorktimeLinePlot(baseSeq, graphSource.Result, graphSpan.Format))
            });

            // Only Selrozo rows have limits, so HighSpec and Simple Imp charts show just the
            // result line.
            if (graphSource.Upper != null)
            {
                cancellationSource.Token.ThrowIfCancellationRequested();
                graphSeq.Add(new LinePlotValues
                {
                    Label = Resources.Properties.Resources.TighteningColMaxTighteningTime,
                    Color = System.Drawing.Color.Yellow,
                    Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(baseSeq, graphSource.Upper, graphSpan.Format))
                });
            }
            // Lower is non-null exactly when Upper is, so limit lines come in pairs.
            if (graphSource.Lower != null)
            {
                cancellationSource.Token.ThrowIfCancellationRequested();
                graphSeq.Add(new LinePlotValues
                {
                    Label = Resources.Properties.Resources.TighteningColMinTighteningTime,
                    Color = System.Drawing.Color.DarkOliveGreen,
                    Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(baseSeq, graphSource.Lower, graphSpan.Format))
                });
            }

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Y top is twice the largest value and Y bottom the negated smallest, with X taken
            // from the result line.
            paramObj.UpperLimit = new Point { X = graphSeq.ElementAt(0).Values.Max(x => x.X), Y = graphSeq.Max(x => x.Values.Max(y => y.Y)) * 2 };
            paramObj.LowerLimit = new Point { X = graphSeq.ElementAt(0).Values.Min(x => x.X), Y = -(graphSeq.Min(x => x.Values.Min(y => y.Y))) };
            paramObj.Lines.Clear();
            paramObj.Lines.AddRange(graphSeq);
        }

        /// <summary>
        /// [作業時間折線グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestWorkLineGraph(GraphParameter graphParameter)
        {
            // Replays the last work time refresh when one is stored.
            if (latestDataParam == null) return;
            RefreshWorkLineGraph(graphParameter, latestDataParam);
        }
        /// <summary>
        /// Same bucketing as the torque plot: rows grouped by timestamp text in the span's format,
        /// mean per bucket, sorted by time.
        /// </summary>
        private IEnumerable<Point> GetWorktimeLinePlot(IEnumerable<T_TighteningHistory> src, Func<T_TighteningHistory, double> column, string format)
            => src.GroupBy(x => x.DateTime.ToString(format)).Select(x => new Point { X = DateTime.ParseExact(x.Key, format, null).ToOADate(), Y = x.Average(column) }).OrderBy(x => x.X);
        #endregion

        #region [回転数折線グラフ]を描画する処理
        /// <summary>
        /// [回転数折線グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitRndLineGraph(GraphParameter parameter)
        {
            // Rotation line chart with a Y tick of 1; the limits are set from data at refresh
            // time.
            parameter.Initialize(GraphType.LineGraph);
            parameter.BarWidth = 0;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 1;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 0 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = null;
            parameter.IsDateTimeFormatX = true;
        }
        /// <summary>
        /// [回転数折線グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,Tool機種No,表示期間</param>
        private void RefreshRndLineGraph(GraphParameter paramObj, object[] param)
        {
            // Same three argument types and order as the other time-based line charts.
            if (!(param[0] is LineGraphRecv recvNo) || !(param[1] is LineGraphTool toolNo) || !(param[2] is LineGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} toolNo={toolNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            var spans = new[]
            {
                new { SpanType = LineGraphSpan.Hour,   Span = DateTime.Now.AddHours(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Day,  Span = DateTime.Now.AddDays(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Week,  Span = DateTime.Now.AddDays(-7), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Month,  Span = DateTime.Now.AddMonths(-1), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Year,  Span = DateTime.Now.AddYears(-1), Format = "yyyy/MM"}
            };
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span);

            cancellationSource.Token.ThrowIfCancellationRequested();
            // All rows in the span are used without sampling.
            var baseSeq = tighteningRepository.GetTimelineDataNotReverse((int)recvNo, (int)toolNo, graphSpan.Span).ToArray();
            if (!baseSeq.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);

            cancellationSource.Token.ThrowIfCancellationRequested();
            var graphSeq = new List<LinePlotValues>();

            #region グラフ描画業種ロジック
            // Only Selrozo receivers with PgLorratoPlus or PgLorrato tools are defined. Every row has Upper and Lower,
            // so both limit lines below are always added.
            var plotDefines = new[]
            {
                new
                {
                    Recv = RecvModelType.Selrozo,  Tool = ToolModelType.PgLorratoPlus,
                    Result = (Func<T_TighteningHistory, double>)(x => x.RoundPulse.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.UpperRoundPulse.GetValueOrDefault()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerRoundPulse.GetValueOrDefault())
                },
                new
                {
                    Recv = RecvModelType.Selrozo,  Tool = ToolModelType.PgLorrato,
                    Result = (Func<T_TighteningHistory, double>)(x => x.RoundPulse.GetValueOrDefault()),
                    Upper  = (Func<T_TighteningHistory, double>)(x => x.UpperRoundPulse.GetValueOrDefault()),
                    Lower  = (Func<T_TighteningHistory, double>)(x => x.LowerRoundPulse.GetValueOrDefault())
                }
            };
            #endregion

            LogDebug($"*** GraphSource RecvModel={baseSeq.Max(x => x.RecvModel)} ToolModel={baseSeq.Max(x => x.ToolModel)}", nameof(RefreshRndLineGraph));
            // The pair is taken from the highest RecvModel and ToolModel values in the rows.
            var graphSource = plotDefines.FirstOrDefault(x => x.Recv ==baseSeq.Max(y => y.RecvModel).ToReceiverModelNames().GetModelType()
                && x.Tool == baseSeq.Max(y => y.ToolModel).ToToolModelNames().GetModelType());
            // Pairs with no rotation data, such as the HighSpec or Simple Imp models, end here with
            // EmptyDataException.
            if (graphSource == null) throw new EmptyDataException(Resources.Properties.Resources.AnlzTimelineRefreshNotCovered);
            LogDebug($"*** GraphSource Recv={graphSource.Recv} Tool={graphSource.Tool}", nameof(RefreshRndLineGraph));

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Mean rotation per time bucket, added first so the X limits come from it.
            graphSeq.Add(new LinePlotValues
            {
                Label = Resources.Properties.Resources.TighteningColRotation,
                Color = System.Drawing.Color.Red,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetRoundLinePlot(baseSeq, graphSource.Result, graphSpan.Format))
            });

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Every rotation row has an Upper selector, so the upper limit line is added without a
            // null check.
            graphSeq.Add(new LinePlotValues
            {
                Label = Resources.Properties.Resources.TighteningColMaxRotation,
                Color = System.Drawing.Color.Yellow,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(baseSeq, graphSource.Upper, graphSpan.Format))
            });
            cancellationSource.Token.ThrowIfCancellationRequested();
            graphSeq.Add(new LinePlotValues
            {
                Label = Resources.Properties.Resources.TighteningColMinRotation,
                Color = System.Drawing.Color.DarkOliveGreen,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(GetReferenceLinePlot(baseSeq, graphSource.Lower, graphSpan.Format))
            });

            cancellationSource.Token.ThrowIfCancellationRequested();
            // Same scaling as the other line charts: twice the largest value at the top and the
            // negated smallest at the bottom.
            paramObj.UpperLimit = new Point { X = graphSeq.ElementAt(0).Values.Max(x => x.X), Y = graphSeq.Max(x => x.Values.Max(y => y.Y)) * 2 };
            paramObj.LowerLimit = new Point { X = graphSeq.ElementAt(0).Values.Min(x => x.X), Y = -(graphSeq.Min(x => x.Values.Min(y => y.Y))) };
            paramObj.Lines.Clear();
            paramObj.Lines.AddRange(graphSeq);
        }

        /// <summary>
        /// [回転数折線グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestRndLineGraph(GraphParameter graphParameter)
        {
            // Replays the last rotation refresh with the stored arguments.
            if (latestDataParam == null) return;
            RefreshRndLineGraph(graphParameter, latestDataParam);
        }
        /// <summary>
        /// Groups rows by formatted timestamp and averages the selected column, giving one point
        /// per bucket ordered by time.
        /// </summary>
        private IEnumerable<Point> GetRoundLinePlot(IEnumerable<T_TighteningHistory> src, Func<T_TighteningHistory, double> column, string format)
            => src.GroupBy(x => x.DateTime.ToString(format)).Select(x => new Point { X = DateTime.ParseExact(x.Key, format, null).ToOADate(), Y = x.Average(column) }).OrderBy(x => x.X);
        #endregion

        #region [OK率折線グラフ]を描画する処理
        /// <summary>
        /// [OK率折線グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitOkLineGraph(GraphParameter parameter)
        {
            // OK-rate line chart; Y values are ratios shown as percents.
            parameter.Initialize(GraphType.LineGraph);
            parameter.BarWidth = 0;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 0;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 0 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = val => string.Format("{0:0.0%}", val);
            parameter.IsDateTimeFormatX = true;
        }

        /// <summary>
        /// [OK率折線グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,Tool機種No,表示期間</param>
        private void RefreshOkLineGraph(GraphParameter paramObj, object[] param)
        {
            // Same three argument types and order as the other time-based line charts.
            if (!(param[0] is LineGraphRecv recvNo) || !(param[1] is LineGraphTool toolNo) || !(param[2] is LineGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} toolNo={toolNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            var spans = new[]
            {
                new { SpanType = LineGraphSpan.Hour,   Span = DateTime.Now.AddHours(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Day,  Span = DateTime.Now.AddDays(-1), Format = "yyyy/MM/dd HH:mm:ss"},
                new { SpanType = LineGraphSpan.Week,  Span = DateTime.Now.AddDays(-7), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Month,  Span = DateTime.Now.AddMonths(-1), Format = "yyyy/MM/dd"},
                new { SpanType = LineGraphSpan.Year,  Span = DateTime.Now.AddYears(-1), Format = "yyyy/MM"}
            };
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span);

            // Uses GetTimelineData rather than GetTimelineDataNotReverse, and there is no
            // cancellation check before this query.
            var baseSeq = tighteningRepository.GetTimelineData((int)recvNo, (int)toolNo, graphSpan.Span).ToArray();
            if (!baseSeq.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);
            var graphSeq = new List<LinePlotValues>();

            // The rows carry no selectors; the table only decides which model pairs may be drawn,
            // here including Selrozo with Imp.
            var plotDefines = new[]
            {
                new
                {
                    Recv = RecvModelType.HighSpec,   Tool = ToolModelType.Imp,
                },
                new
                {
                    Recv = RecvModelType.Simple,  Tool = ToolModelType.Imp,
                },
                new
                {
                    Recv = RecvModelType.Selrozo, Tool = ToolModelType.Imp,
                },
                new
                {
                    Recv = RecvModelType.Selrozo,  Tool = ToolModelType.PgLorratoPlus,
                },
                new
                {
                    Recv = RecvModelType.Selrozo,  Tool = ToolModelType.PgLorrato,
                }
            };

            LogDebug($"*** GraphSource RecvModel={baseSeq.Max(x => x.RecvModel)} ToolModel={baseSeq.Max(x => x.ToolModel)}", nameof(RefreshOkLineGraph));
            // Chosen from the highest RecvModel and ToolModel values in the data; no match throws
            // EmptyDataException.
            var graphSource = plotDefines.FirstOrDefault(x => x.Recv ==baseSeq.Max(y => y.RecvModel).ToReceiverModelNames().GetModelType()
                && x.Tool == baseSeq.Max(y => y.ToolModel).ToToolModelNames().GetModelType());
            if (graphSource == null) throw new EmptyDataException(Resources.Properties.Resources.AnlzTimelineRefreshNotCovered);
            LogDebug($"*** GraphSource Recv={graphSource.Recv} Tool={graphSource.Tool}", nameof(RefreshOkLineGraph));

            cancellationSource.Token.ThrowIfCancellationRequested();
            // A single line of OK rates; no limit lines are drawn.
            graphSeq.Add(new LinePlotValues
            {
                Label = Resources.Properties.Resources.AnlzTimelineTabOkRatio,
                Color = System.Drawing.Color.Red,
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(AggregateOKLine(baseSeq, graphSpan.Format))
            });

            cancellationSource.Token.ThrowIfCancellationRequested();
            // The Y axis gets a fixed margin of 0.15 (15%) above the highest OK rate and 0.15
            // below the lowest.
            paramObj.UpperLimit = new Point { X = graphSeq.ElementAt(0).Values.Max(x => x.X), Y = graphSeq.ElementAt(0).Values.Max(x => x.Y) + 0.15 };
            paramObj.LowerLimit = new Point { X = graphSeq.ElementAt(0).Values.Min(x => x.X), Y = graphSeq.ElementAt(0).Values.Min(x => x.Y) - 0.15 };
            // Replaced only after the limits are set, so a failure above keeps the old line.
            paramObj.Lines.Clear();
            paramObj.Lines.AddRange(graphSeq);
        }

        /// <summary>
        /// [OK率折線グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestOkLineGraph(GraphParameter graphParameter)
        {
            // Replays the last OK-rate refresh with the stored arguments.
            if (latestDataParam == null) return;
            RefreshOkLineGraph(graphParameter, latestDataParam);
        }
        /// <summary>
        /// Computes one OK rate per calendar day, then averages those daily rates into the span's
        /// buckets; with the Year format two days in a month at 0.9 and 0.7 give 0.8, whatever
        /// their row counts.
        /// </summary>
        private IEnumerable<Point> AggregateOKLine(IEnumerable<T_TighteningHistory> baseSeq, string format)
        {
            // The daily rate is rows with OkNok 1 divided by rows whose OkNok is not 2: six ones,
            // one zero and one two give 6 of 7, about 0.857; each day is placed at its first row's
            // time before the second grouping.
            return baseSeq.Select(x => new
            {
                x.OkNok,
                x.DateTime,
                DateStr = x.DateTime.ToString("yyyy/MM/dd")
            }).
            GroupBy(x => x.DateStr)
            .Select(x => new
            {
                DateTime = x.First().DateTime,
                OkRate = (double)x.Count(y => y.OkNok == 1) / x.Count(y => y.OkNok != 2)
            }).
            GroupBy(x => x.DateTime.ToString(format))
            .Select(x => new Point { X = DateTime.ParseExact(x.Key, format, null).ToOADate(), Y = x.Average(y => y.OkRate) })
            .OrderBy(x => x.X);
        }
        #endregion

        #region[[バッチジョブ毎棒グラフ]を描画する処理
        /// <summary>
        /// [バッチジョブ毎棒グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitBatJobBarGraph(GraphParameter parameter)
        {
            // Bar chart for batch jobs with a Y tick of 1 and plain number labels, reset from data
            // on refresh.
            parameter.Initialize(GraphType.BarGraph);
            parameter.BarWidth = 0.3;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 1;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 1.2 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = val => string.Format("{0}", val);
            parameter.IsDateTimeFormatX = false;
        }

        /// <summary>
        /// [バッチジョブ毎棒グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,表示期間</param>
        private void RefreshBatJobBarGraph(GraphParameter paramObj, object[] param)
        {
            // Same argument rules as the other bar charts: a BarGraphRecv and a BarGraphSpan.
            if (!(param[0] is BarGraphRecv recvNo) || !(param[1] is BarGraphSpan span)) throw new ArgumentException();

            LogWarn($"[グラフ]描画 recvNo={recvNo} span={span}");

            latestDataParam = param;
            cancellationSource = new CancellationTokenSource();

            var recvs = new[]
            {
                new { Recv = BarGraphRecv.All, RecvNo = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 } },
                new { Recv = BarGraphRecv.Recv1, RecvNo = new[] { 1 } },
                new { Recv = BarGraphRecv.Recv2, RecvNo = new[] { 2 } },
                new { Recv = BarGraphRecv.Recv3, RecvNo = new[] { 3 } },
                new { Recv = BarGraphRecv.Recv4, RecvNo = new[] { 4 } },
                new { Recv = BarGraphRecv.Recv5, RecvNo = new[] { 5 } },
                new { Recv = BarGraphRecv.Recv6, RecvNo = new[] { 6 } },
                new { Recv = BarGraphRecv.Recv7, RecvNo = new[] { 7 } },
                new { Recv = BarGraphRecv.Recv8, RecvNo = new[] { 8 } },
                new { Recv = BarGraphRecv.Recv9, RecvNo = new[] { 9 } },
                new { Recv = BarGraphRecv.Recv10, RecvNo = new[] { 10 } },
            };
            var spans = new[]
            {
                new { SpanType = BarGraphSpan.Hour,  Span = DateTime.Now.AddHours(-1) },
                new { SpanType = BarGraphSpan.Day, Span = DateTime.Now.AddDays(-1) },
                new { SpanType = BarGraphSpan.Week, Span = DateTime.Now.AddDays(-7) },
                new { SpanType = BarGraphSpan.Month, Span = DateTime.Now.AddMonths(-1) },
            };

            // Receiver list and span start come from the two tables, as in the other bar charts.
            var recvNos = recvs.FirstOrDefault(x => x.Recv == recvNo).RecvNo;
            var graphSpan = spans.FirstOrDefault(x => x.SpanType == span).Span;
            // Receivers are queried one after another here, not in parallel, so no lock is needed.
            cancellationSource.Token.ThrowIfCancellationRequested();

            // One bar per batch job (receiver, tool and batch number) in the span, valued by the
            // mean work time of its tightenings.
            var aggrList = recvNos
                .SelectMany(recv => tighteningRepository.GetByQuery(x => x.RecvNo == recv && x.DateTime >= graphSpan && x.BatchNum != null))
                .GroupBy(x => (x.RecvNo, x.ToolNo, BatchNum: x.BatchNum.Value))
                .Select(x => (x.Key.RecvNo, x.Key.ToolNo, x.Key.BatchNum, Value: x.Average(y => y.WorkTime.GetValueOrDefault())))
                .ToArray();

            // No batch rows in the span throws before the chart is changed.
            if (!aggrList.Any()) throw new EmptyDataException(Resources.Properties.Resources.AnlzCmnRefreshNoData);
            cancellationSource.Token.ThrowIfCancellationRequested();

            // Top five by mean work time, ties broken by receiver, tool and then batch number so
            // each bar keeps a fixed place.
            var graphValues = aggrList.OrderByDescending(x => x.Value).ThenBy(x => x.RecvNo).ThenBy(x => x.ToolNo).ThenBy(x => x.BatchNum).Take(5)
                .Select((x, i) => new BarGraphValues
                {
                    Label = $"{Resources.Properties.Resources.AnlzCmpGraphRecv}{x.RecvNo} " + $"{Resources.Properties.Resources.AnlzCmpGraphTool}{x.ToolNo} " + $"{Resources.Properties.Resources.TighteningColBatchNum}{x.BatchNum}",
                    Position = i, Value = x.Value
                });

            // Adds one percent and rounds up, for example 40 becomes 40.4 and then 41.
            Func<int, int> ceiling = x => (int)Math.Ceiling(x * 1.01);

            cancellationSource.Token.ThrowIfCancellationRequested();

            // The Y top is the raised maximum floored at 10, so a top value of 41.3 gives 41 and a
            // top value of 3 gives 10.
            paramObj.UpperLimit = new Point { X = paramObj.UpperLimit.X, Y = ceiling((int)aggrList.Max(x => x.Value)) > 10 ? ceiling((int)aggrList.Max(x => x.Value)) : 10 };
            // A raised maximum of 41 gives a tick of 41 / 20 = 2 by integer division.
            paramObj.TickSpaceY = GetTickSpaceY(ceiling((int)aggrList.Max(x => x.Value)));
            paramObj.Graphs.Clear();
            paramObj.Graphs.AddRange(graphValues);
        }

        /// <summary>
        /// [バッチジョブ毎棒グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestBatJobBarGraph(GraphParameter graphParameter)
        {
            // Replays the last batch job refresh with the stored arguments.
            if (latestDataParam == null) return;
            RefreshBatJobBarGraph(graphParameter, latestDataParam);
        }
        #endregion

        #region [締結順序棒グラフ]を描画する処理
        /// <summary>
        /// [締結順序棒グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitGrpSeqBarGraph(GraphParameter parameter)
        {
        }

        /// <summary>
        /// [締結順序棒グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">選択されたRecv接続先No,Tool機種No,表示期間</param>
        private void RefreshGrpSeqBarGraph(GraphParameter paramObj, object[] param)
        {
        }

        /// <summary>
        /// [締結順序棒グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestGrpSeqBarGraph(GraphParameter graphParameter)
        {
            // Passes the stored arguments to RefreshGrpSeqBarGraph, which has no statements, so
            // the graph parameter keeps its state.
            if (latestDataParam == null) return;
            RefreshGrpSeqBarGraph(graphParameter, latestDataParam);
        }
        #endregion

        #region [波形データ折線グラフ]を描画する処理
        /// <summary>
        /// [波形データ折線グラフ]を初期化する処理
        /// </summary>
        /// <param name="parameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void InitWaveDataLineGraph(GraphParameter parameter)
        {
            // X here is time, angle or hit count rather than a date, so the date format is off.
            parameter.Initialize(GraphType.LineGraph);
            parameter.BarWidth = 0;
            parameter.TickSpaceX = 0;
            parameter.TickSpaceY = 0;
            parameter.LowerLimit = new Point { X = 0, Y = 0 };
            parameter.UpperLimit = new Point { X = 0, Y = 0 };
            parameter.LabelFormatterX = null;
            parameter.LabelFormatterY = null;
            parameter.IsDateTimeFormatX = false;
        }
        /// <summary>
        /// [波形データ折線グラフ]を描画する処理
        /// </summary>
        /// <param name="paramObj">[GraphParameter]クラスオブジェクトインスタンス</param>
        /// <param name="param">[波形情報リスト,XAxis種別,YAxis種別]</param>
        private void RefreshWaveDataLineGraph(GraphParameter paramObj, object[] param)
        {
            // The as-cast gives null for anything that is not a sequence of WaveDispInfo, which
            // the next check rejects.
            var waveDatas = param[0] as IEnumerable<WaveDispInfo>;
            // Also requires WaveDataXAxes at position 1 and WaveDataYAxes at position 2, else
            // ArgumentException.
            if (!(waveDatas is object) || !(param[1] is WaveDataXAxes xAxis) || !(param[2] is WaveDataYAxes yAxis)) throw new ArgumentException();

            // Count enumerates the wave data once for the log before it is enumerated again below.
            LogWarn($"[グラフ]描画 waveDatas.Count={waveDatas.Count()} xAxis={xAxis} yAxis={yAxis}");

            // This refresh does not create a cancellation source or check for cancellation, so
            // Cancel does not stop it.
            latestDataParam = param;
            var graphSeq = new List<LinePlotValues>();

            // Points whose Y is NaN or infinite are dropped; X values are kept as they are, and
            // the rest are sorted by X.
            var values = waveDatas.Select(x => new Point { X = GetPlotValueX(x, xAxis), Y = GetPlotValueY(x, yAxis) })
                .Where(x => !double.IsNaN(x.Y)).Where(x => !double.IsInfinity(x.Y)).OrderBy(x => x.X);
            // One black line without a label.
            graphSeq.Add(new LinePlotValues()
            {
                Values = new System.Collections.ObjectModel.ObservableCollection<Point>(values),
                Color = System.Drawing.Color.Black
            });

            // Both axes run from minus the largest value to twice it: a largest X of 3 and Y of 50
            // give X from -3 to 6 and Y from -50 to 100; if every point was dropped, Max throws
            // InvalidOperationException.
            paramObj.UpperLimit = new Point { X = graphSeq.ElementAt(0).Values.Max(x => x.X) * 2, Y = graphSeq.ElementAt(0).Values.Max(x => x.Y) * 2 };
            paramObj.LowerLimit = new Point { X = -graphSeq.ElementAt(0).Values.Max(x => x.X), Y = -graphSeq.ElementAt(0).Values.Max(x => x.Y) };
            paramObj.Lines.Clear();
            paramObj.Lines.AddRange(graphSeq);
        }
        /// <summary>
        /// [波形データ折線グラフ]の最新の表示データを表示する
        /// </summary>
        /// <param name="graphParameter">[GraphParameter]クラスオブジェクトインスタンス</param>
        private void RefreshLatestWaveDataLineGraph(GraphParameter graphParameter)
        {
            // Replays the last wave data refresh with the same point list and axis choices.
            if (latestDataParam == null) return;
            RefreshWaveDataLineGraph(graphParameter, latestDataParam);
        }

        /// <summary>
        /// For Angle the X value is the no-load angle plus the seated angle.
        /// </summary>
        private double GetPlotValueX(WaveDispInfo src, WaveDataXAxes xKind) => new[]
        {
            new { Kind = WaveDataXAxes.Time,        Value = src.TtngTime },
            new { Kind = WaveDataXAxes.Angle, Value = src.NoLoadAngle + src.SeatedAngle },
            new { Kind = WaveDataXAxes.HitCount,        Value = (double)src.ImpCount },
        }.First(x => x.Kind == xKind).Value;
        /// <summary>
        /// Builds all three candidate values for every point and returns the one matching the axis
        /// kind; an unlisted kind makes First throw InvalidOperationException.
        /// </summary>
        private double GetPlotValueY(WaveDispInfo src, WaveDataYAxes yKind) => new[]
        {
            new { Kind = WaveDataYAxes.Torque,       Value = src.ResultTrq },
            new { Kind = WaveDataYAxes.Angle, Value = src.NoLoadAngle + src.SeatedAngle },
            new { Kind = WaveDataYAxes.Round,             Value = src.Rpm },
        }.First(x => x.Kind == yKind).Value;

        /// <summary>
        /// Y軸の刻み
        /// </summary>
        private double GetTickSpaceY(int yLimit)
        {
            // Integer arithmetic throughout: up to 20 gives 1, up to 100 gives limit / 20 (61
            // gives 3), and above that the limit is rounded to the nearest hundred before dividing
            // by 20 (253 gives 300 / 20 = 15).
            return yLimit <= 20 ? 1 :
                   yLimit <= 100 ? yLimit / 20 : (yLimit + 50) / 100 * 100 / 20;
        }
        #endregion
        /// <summary>
        /// Meant to be called from another thread while a refresh runs; the refresh sees the
        /// request at its next token check and throws OperationCanceledException.
        /// </summary>
        public void Cancel()
        {
            // Before the first refresh there is no source, and the call does nothing.
            cancellationSource?.Cancel();
        }
    }
}
