using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Modules.Graph.ViewModels;

namespace FasteningManager.Modules.Graph.Views
{
    /// <summary>
    /// GraphPlot.xaml の相互作用ロジック
    /// </summary>
    public partial class GraphPlot : UserControl
    {
        public GraphPlot()
        {
            // Loads the layout from GraphPlot.xaml; named elements exist only afterwards.
            InitializeComponent();

            // Draws the view model's GraphParameter each time SetRefresh turns true (it is set on a
            // worker thread) and again when the control is resized.
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is GraphPlotViewModel vm)
                    vm.SetRefresh.Subscribe(x => { if (x) Dispatcher.BeginInvoke(new Action(() => Draw(vm.GraphParameter.Value))); });
            };
            SizeChanged += (s, e) => Draw((DataContext as GraphPlotViewModel)?.GraphParameter.Value);
        }

        /// <summary>
        /// Draws the bars, lines and horizontal sub-axes of the parameter with its axis labels on
        /// PlotCanvas; a parameter whose command is not Rendar leaves the canvas empty.
        /// </summary>
        private void Draw(GraphParameter p)
        {
            PlotCanvas.Children.Clear();
            if (p == null || p.Command != GraphCommand.Rendar) return;
            const double left = 60, bottom = 40, top = 10, right = 10;
            double w = PlotCanvas.ActualWidth - left - right, h = PlotCanvas.ActualHeight - top - bottom;
            if (w <= 0 || h <= 0) return;

            var lines = p.Lines.Where(l => l.Values != null && l.Values.Any()).ToArray();
            var ys = p.Graphs.Select(g => g.Value).Concat(lines.SelectMany(l => l.Values).Select(v => v.Y)).Concat(p.SubAxes.Select(a => a.InitialLevel)).DefaultIfEmpty(0).ToArray();
            // Bars stand on 0 under the upper limit the service set; lines fit their data.
            double xMin, xMax, yMin, yMax;
            if (p.GraphType == GraphType.BarGraph)
            {
                xMin = -0.5; xMax = Math.Max(p.Graphs.Count, 1) - 0.5;
                yMin = Math.Min(0, p.LowerLimit.Y); yMax = Math.Max(ys.Max(), p.UpperLimit.Y);
            }
            else
            {
                var xs = lines.SelectMany(l => l.Values).Select(v => v.X).DefaultIfEmpty(0).ToArray();
                xMin = xs.Min(); xMax = xs.Max();
                yMin = ys.Min(); yMax = ys.Max();
            }
            if (xMax <= xMin) { xMin -= 1; xMax += 1; }
            if (yMax <= yMin) { yMin -= 1; yMax += 1; }
            Func<double, double> px = x => left + (x - xMin) / (xMax - xMin) * w;
            Func<double, double> py = y => top + (yMax - y) / (yMax - yMin) * h;

            // Axes, and Y labels every TickSpaceY (else five steps).
            Add(new Line { X1 = left, Y1 = top, X2 = left, Y2 = top + h, Stroke = Brushes.Gray });
            Add(new Line { X1 = left, Y1 = top + h, X2 = left + w, Y2 = top + h, Stroke = Brushes.Gray });
            var stepY = p.TickSpaceY > 0 && (yMax - yMin) / p.TickSpaceY <= 20 ? p.TickSpaceY : (yMax - yMin) / 5;
            for (var y = Math.Ceiling(yMin / stepY) * stepY; y <= yMax + stepY / 1000; y += stepY)
                Text(p.LabelFormatterY?.Invoke(y) ?? y.ToString("G4"), 0, py(y) - 8, left - 4, TextAlignment.Right);

            // Bars, each with its label under it.
            foreach (var g in p.Graphs)
            {
                var bw = Math.Max(p.BarWidth, 0.1) * w / (xMax - xMin);
                Add(new Rectangle { Width = bw, Height = Math.Abs(py(g.Value) - py(0)), Fill = Brushes.SteelBlue }, px(g.Position) - bw / 2, Math.Min(py(g.Value), py(0)));
                Text(g.Label, px(g.Position) - 60, top + h + 4, 120, TextAlignment.Center);
            }

            // Lines in their colour with their label as legend, and X labels at both ends.
            foreach (var (l, i) in lines.Select((l, i) => (l, i)))
            {
                var brush = new SolidColorBrush(Color.FromArgb(l.Color.A, l.Color.R, l.Color.G, l.Color.B));
                Add(new Polyline { Points = new PointCollection(l.Values.Select(v => new Point(px(v.X), py(v.Y)))), Stroke = brush });
                Text(l.Label, left + 8, top + i * 16, w, TextAlignment.Left).Foreground = brush;
            }
            if (lines.Any())
                foreach (var x in new[] { xMin, xMax })
                    Text(p.LabelFormatterX?.Invoke(x) ?? (p.IsDateTimeFormatX ? DateTime.FromOADate(x).ToString("g") : x.ToString("G4")), px(x) - 60, top + h + 4, 120, TextAlignment.Center);

            // Horizontal sub-axes at their level, dashed, with their label.
            foreach (var a in p.SubAxes)
            {
                var brush = new SolidColorBrush(Color.FromArgb(a.Color.A, a.Color.R, a.Color.G, a.Color.B));
                Add(new Line { X1 = left, X2 = left + w, Y1 = py(a.InitialLevel), Y2 = py(a.InitialLevel), Stroke = brush, StrokeThickness = a.Width, StrokeDashArray = new DoubleCollection { 4, 2 } });
                if (!string.IsNullOrEmpty(a.Label)) Text(a.Label, left + w - 120, py(a.InitialLevel) - 16, 120, TextAlignment.Right).Foreground = brush;
            }
        }

        private void Add(UIElement element, double x = 0, double y = 0)
        {
            Canvas.SetLeft(element, x);
            Canvas.SetTop(element, y);
            PlotCanvas.Children.Add(element);
        }

        private TextBlock Text(string text, double x, double y, double width, TextAlignment alignment)
        {
            var block = new TextBlock { Text = text, Width = width, TextAlignment = alignment, FontSize = 11 };
            Add(block, x, y);
            return block;
        }
    }
}
