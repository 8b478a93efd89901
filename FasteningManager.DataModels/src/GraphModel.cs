using System.Collections.ObjectModel;
using System.Windows;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// Graph描画情報
    /// </summary>
    public class GraphParameter : ReactiveModelBase
    {
        #region プロパティ

        /// <summary>
        /// グラフ種類
        /// </summary>
        public GraphType GraphType { get; set; }

        /// <summary>
        /// グラフコマンド
        /// </summary>
        public GraphCommand Command { get; set; }

        /// <summary>
        /// 棒グラフ情報
        /// </summary>
        public ObservableCollection<BarGraphValues> Graphs { get; set; }

        /// <summary>
        /// 折れ線グラフ情報
        /// </summary>
        public ObservableCollection<LinePlotValues> Lines { get; set; }

        /// <summary>
        /// 水平補助軸
        /// </summary>
        public ObservableCollection<HorizontalSubAxis> SubAxes { get; set; }

        /// <summary>
        /// 棒グラフバー横幅
        /// </summary>
        public double BarWidth { get; set; }

        /// <summary>
        /// 縦軸メモリ
        /// </summary>
        public double TickSpaceY { get; set; }

        /// <summary>
        /// 横軸メモリ
        /// </summary>
        public double TickSpaceX { get; set; }

        /// <summary>
        /// 軸下限値
        /// </summary>
        /// <remarks>
        /// XがX軸下限値、YがY軸下限値
        /// </remarks>
        public Point LowerLimit { get; set; }

        /// <summary>
        /// 軸上限値
        /// </summary>
        /// <remarks>
        /// XがX軸上限値、YがY軸上限値
        /// </remarks>
        public Point UpperLimit { get; set; }

        /// <summary>
        /// X軸プロパティフォーマッター
        /// </summary>
        /// <remarks>
        /// 軸上の表示文字列を動的に生成する際に使用される
        /// </remarks>
        public System.Func<double, string> LabelFormatterX { get; set; }

        /// <summary>
        /// Y軸プロパティフォーマッター
        /// </summary>
        /// <remarks>
        /// 軸上の表示文字列を動的に生成する際に使用される
        /// </remarks>
        public System.Func<double, string> LabelFormatterY { get; set; }

        /// <summary>
        /// X軸のDateTimeフォーマットが適用されているかどうか
        /// </summary>
        public bool IsDateTimeFormatX { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Collections are created here so Initialize and callers can clear or add without null
        /// checks; the properties stay settable, so a caller can still replace them with null.
        /// </summary>
        public GraphParameter()
        {
            // Bar values have no default bar width; BarWidth starts at 0 until a caller sets it.
            Graphs = new ObservableCollection<BarGraphValues>();
            Lines = new ObservableCollection<LinePlotValues>();
            SubAxes = new ObservableCollection<HorizontalSubAxis>();
        }
        #endregion

        #region メソッド

        /// <summary>
        /// すべて削除し初期状態に戻す
        /// </summary>
        /// <param name="type">グラフのタイプ</param>
        public void Initialize(GraphType type)
        {
            // Resets every property to its default so a reused instance carries no bars, lines,
            // limits or formatters from a previous chart of another type.
            GraphType = type;
            // Clear empties the existing collections rather than replacing them, so anything
            // already bound to these instances sees the removals through change notifications.
            Graphs.Clear();
            Lines.Clear();
            SubAxes.Clear();
            BarWidth = 0;
            TickSpaceY = 0;
            TickSpaceX = 0;
            // An empty Point is (0,0), so both axis limits collapse to the origin until the caller
            // sets new ones.
            LowerLimit = new Point();
            UpperLimit = new Point();
            // Null formatters mean no custom label text is produced for either axis.
            LabelFormatterY = null;
            LabelFormatterX = null;
            // Reset alongside LabelFormatterX because the two describe the same X axis labeling
            // and must not disagree after a reset.
            IsDateTimeFormatX = false;
        }
        #endregion
    }

    /// <summary>
    /// 棒グラフ情報
    /// </summary>
    public class BarGraphValues
    {
        /// <summary>
        /// 配置位置
        /// </summary>
        public double Position { get; set; }
        /// <summary>
        /// 表示文字列
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// バーの高さ
        /// </summary>
        public double Value { get; set; }
    }

    /// <summary>
    /// SampleRate defaults to 1 rather than 0; the Values collection is not created here, so it
    /// stays null until the caller assigns it.
    /// </summary>
    public class LinePlotValues : ReactiveModelBase
    {
        #region プロパティ

        /// <summary>
        /// 線の色
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// 表示文字列
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// 表示値一覧
        /// </summary>
        public ObservableCollection<Point> Values { get; set; }

        /// <summary>
        /// サンプリングレート
        /// </summary>
        public double SampleRate { get; set; } = 1d;
        #endregion
    }

    /// <summary>
    /// 水平補助軸情報
    /// </summary>
    public class HorizontalSubAxis
    {
        /// <summary>
        /// 初期表示Y座標
        /// </summary>
        public double InitialLevel { get; set; }

        /// <summary>
        /// ドラッグ可能か
        /// </summary>
        public bool IsDraggable { get; set; }

        /// <summary>
        /// ドラッグ最小値
        /// </summary>
        public double DragLimitMin { get; set; }

        /// <summary>
        /// ドラッグ最大値
        /// </summary>
        public double DragLimitMax { get; set; }

        /// <summary>
        /// 表示色
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// 横線の太さ
        /// </summary>
        public float Width { get; set; } = 1.0f;

        /// <summary>
        /// 表示文字列
        /// </summary>
        /// <remarks>Yの値を常に表示する場合に文字列を入力する</remarks>
        public string Label { get; set; }
    }
}
