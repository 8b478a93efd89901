using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using FasteningManager.DataModels.DTOs;

namespace FasteningManager.Modules.PagingDataGrid.Views
{
    /// <summary>
    /// Interaction logic for PagingDataGrid.xaml
    /// </summary>
    public partial class PagingDataGrid : UserControl
    {
        /// <summary>
        /// Late-bound view model; members on it are looked up at run time, so a missing TotalPage
        /// or SelectedRow fails only when that code runs.
        /// </summary>
        private dynamic VM { get; set; }
        /// <summary>
        /// Derived views can override these three to target another selection property or other
        /// resource keys; by default the cell template key equals the property name.
        /// </summary>
        protected virtual string selectedPropertyName => nameof(IPageGridInfo.IsSelected);
        protected virtual string cellTemplateKey => nameof(IPageGridInfo.IsSelected);
        protected virtual string headerTemplateKey => "SelectAll";
        public PagingDataGrid()
        {
            InitializeComponent();
            // Read once here; a DataContext assigned later is not seen through VM.
            VM = DataContext;

            ActualDataList.AutoGeneratingColumn += (s, e) =>
            {
                if (e.PropertyName == selectedPropertyName)
                {
                    // Only the selection property's column is replaced; its header text and format
                    // are kept, and SortMemberPath lets the template column still sort by that
                    // property.
                    e.Column = new DataGridTemplateColumn
                    {
                        CellTemplate = (DataTemplate)(ActualDataList.Resources[cellTemplateKey]),
                        Header = e.Column.Header,
                        HeaderTemplate = (DataTemplate)ActualDataList.Resources[headerTemplateKey],
                        HeaderStringFormat = e.Column.HeaderStringFormat,
                        SortMemberPath = e.PropertyName, // このカラムのソートに使用する列名をセット
                    };
                }
            };

            // Builds the text as it would read after the keystroke, inserting at the caret or
            // replacing the selection; e.g. "12" with "2" selected and "5" typed gives "15".
            CurrentPageTextBox.PreviewTextInput += (s, e) =>
            {
                // 数値以外が押された場合はイベントをキャンセル
                var proposedText = string.IsNullOrEmpty(CurrentPageTextBox.SelectedText) ?
                    CurrentPageTextBox.Text.Insert(CurrentPageTextBox.CaretIndex, e.Text) :
                    CurrentPageTextBox.Text.Remove(CurrentPageTextBox.SelectionStart, CurrentPageTextBox.SelectionLength).Insert(CurrentPageTextBox.SelectionStart, e.Text);

                // Any result that is not an integer, such as one containing a letter, is
                // cancelled.
                if (!int.TryParse(proposedText, out int viewPage))
                {
                    e.Handled = true;
                    return;
                }

                // Pages outside 1 to TotalPage are cancelled; with TotalPage 5, a result of "0" or
                // "6" is blocked.
                if (viewPage <= 0 || viewPage > this.VM.TotalPage.Value)
                {
                    e.Handled = true;
                    return;
                }
            };
        }

        /// <summary>
        /// Behavior部分で行っていた処理
        /// </summary>
        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // capture event on datagridrow only.
            var row = sender as DataGridRow;
            if (row == null)
            {
                return;
            }
            var rowItem = row.Item as IPageGridInfo;
            if (rowItem == null)
            {
                return;
            }
            // どこでもダブルクリックしていいのかを判断
            var isClickOnRow = row.InputHitTest(e.GetPosition(row)) != null;
            // A double-click whose position hits nothing inside the row is ignored.
            if (!isClickOnRow)
            {
                return;
            }
            // While a DatePicker in the row has its drop-down open, the double-click is taken as
            // date picking and does not select the row.
            foreach (var item in FasteningManager.Core.CompornentHelpers.VisualTreeHelper.FindDescendants<DatePicker>(row))
            {
                if (item != null)
                {
                    if (item.IsDropDownOpen)
                    {
                        return;
                    }
                }
            }

            // Clearing first makes the value change twice even when the same item is
            // double-clicked again.
            VM.SelectedRow.Value = null;
            VM.SelectedRow.Value = rowItem;
        }

        /// <summary>
        /// 引数チェックしない決め打ち
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void CombinedDialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventArgs)
        {
            var context = eventArgs.Session.Content as FrameworkElement;
            if (context == null)
            {
                return;
            }
            // Only the popup element named CombinedCalendarPopup is handled; other dialogs pass
            // through untouched.
            if (context.Name != "CombinedCalendarPopup")
            {
                return;
            }
            var (calendar, clock) = GetDateTimeElements(eventArgs.Session);
            // The calendar's Tag must hold a DateTime; its date goes to the calendar and its time
            // of day to the clock.
            calendar.SelectedDate = ((DateTime)calendar.Tag).Date;
            clock.Time = (DateTime)calendar.Tag;
        }

        /// <summary>
        /// 引数チェックしない決め打ち
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        public void CombinedDialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            var context = eventArgs.Session.Content as FrameworkElement;
            if (context == null)
            {
                return;
            }
            if (context.Name != "CombinedCalendarPopup")
            {
                return;
            }
            var (calendar, clock) = GetDateTimeElements(eventArgs.Session);
            // Parameter "1" marks confirmation; any other parameter closes without writing
            // anything back.
            if (Equals(eventArgs.Parameter, "1"))
            {
                if (calendar.SelectedDate.HasValue)
                {
                    var date = calendar.SelectedDate.GetValueOrDefault();
                    // Joins the chosen day with the clock's time; a clock at 14:30 adds 52200
                    // seconds, giving 14:30 on that day.
                    var dateTime = date.AddSeconds(clock.Time.TimeOfDay.TotalSeconds);
                    calendar.Tag = dateTime;
                    // Pushes the new Tag through its binding to the source.
                    calendar.GetBindingExpression(FrameworkElement.TagProperty).UpdateSource();
                }
            }
        }

        /// <summary>
        /// 引数チェックしない決め打ちでごめんなさい
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        private (Calendar, Clock) GetDateTimeElements(DialogSession session)
        {
            // Expects the popup content to be a panel whose first child is a panel holding the
            // calendar first and the clock second; any other layout throws on these casts.
            var grid = ((Panel)session.Content).Children.Cast<FrameworkElement>().ElementAt(0);
            var calendar = (Calendar)((Panel)grid).Children.Cast<FrameworkElement>().ElementAt(0);
            var clock = (Clock)((Panel)grid).Children.Cast<FrameworkElement>().ElementAt(1);
            return (calendar, clock);
        }
    }
}
