/*
 * Code-behind for the home view that, after each FunctionTab selection change, queues a focus move
 * to TabContent on the dispatcher so it runs after the change is handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewWorkingHistoryHome.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewWorkingHistoryHome : UserControl
    {
        public ViewWorkingHistoryHome()
        {
            InitializeComponent();

            // データグリッド上を歯車アイコンが移動するようにフォーカスを移動
            FunctionTab.SelectionChanged += (s, e) => { Application.Current.Dispatcher.BeginInvoke(new Action(() => TabContent.Focus())); };
        }
    }
}
