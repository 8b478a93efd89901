/*
 * Adds attached properties that let XAML refresh a ComboBox or switch its items source without
 * changing the control itself. Setting CultureForRefresh on a ComboBox re-applies its selection
 * and rebuilds its item view, so display text is produced again for a new culture.
 * DefaultItemsSource and FilteredItemsSource hold two candidate sources. Changing ApplyItemsFilter
 * copies one of them into ItemsSource, taking over its binding when the candidate is bound. Both
 * sources must be set before ApplyItemsFilter changes, because the handler does nothing while
 * either is null.
 */
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Lang;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FasteningManager.Core.Attachments
{
    /// <summary>
    /// Comboboxの機能拡張を定義する
    /// </summary>
    public class ComboBoxExpansion
    {
        /// <summary>
        /// LocalizeService変更時の柔軟なCultureの変更に対応させるため再表示する機能を追加する
        /// </summary>
        public static readonly DependencyProperty CultureForRefreshProperty = DependencyProperty.RegisterAttached(
            "CultureForRefresh",
            typeof(CultureInfo),
            typeof(ComboBoxExpansion),
            new PropertyMetadata(null, CultureForRefreshChanged));
        
        /// <summary>
        /// プロパティ取得処理
        /// </summary>
        public static CultureInfo GetCultureForRefresh(DependencyObject obj)
        {
            return (CultureInfo)obj.GetValue(CultureForRefreshProperty);
        }

        /// <summary>
        /// プロパティ更新処理
        /// </summary>
        public static void SetCultureForRefresh(DependencyObject obj, CultureInfo value)
        {
            obj.SetValue(CultureForRefreshProperty, value);
        }

        /// <summary>
        /// CutltureプロパティのChangedイベント
        /// </summary>
        private static void CultureForRefreshChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The property can be attached to any DependencyObject, but only a ComboBox is
            // refreshed; any other owner is ignored.
            if (!(sender is ComboBox cb)) return;

            // Clearing and then restoring the index changes the selection twice, so the selected
            // item's text is produced again; if nothing was selected (-1), the index simply stays
            // -1. Items.Refresh then rebuilds the item view so the drop-down entries are
            // regenerated too.
            var selected = cb.SelectedIndex;
            cb.SelectedIndex = -1;
            cb.SelectedIndex = selected;
            cb.Items.Refresh();
        }

        /// <summary>
        /// Comboboxに単一ソースが同じだが、内容を変更したデータソースを設定するためのプロパティ
        /// </summary>
        /// <remarks>
        /// コントロールの複雑化をしないように、フック的なプロパティにしたかったので、
        /// Comboboxの使用プロパティ以外を使う方向で進めている
        /// </remarks>
        public static readonly DependencyProperty ApplyItemsFilterProperty = DependencyProperty.RegisterAttached(
            "ApplyItemsFilter",
            typeof(string),
            typeof(ComboBoxExpansion),
            new PropertyMetadata(default(string), ApplyItemsFilterChanged));

        /// <summary>
        /// プロパティ取得処理
        /// </summary>
        public static string GetApplyItemsFilter(DependencyObject obj)
        {
            return (string)obj.GetValue(ApplyItemsFilterProperty);
        }

        /// <summary>
        /// プロパティ更新処理
        /// </summary>
        public static void SetApplyItemsFilter(DependencyObject obj, string value)
        {
            obj.SetValue(ApplyItemsFilterProperty, value);
        }

        /// <summary>
        /// ステップ表示用データソースを保持するプロパティ
        /// </summary>
        /// <remarks>
        /// コントロールの複雑化をしないように、フック的なプロパティにしたかったので、
        /// Comboboxの使用プロパティ以外を使う方向で進めている
        /// </remarks>
        public static readonly DependencyProperty FilteredItemsSourceProperty = DependencyProperty.RegisterAttached(
            "FilteredItemsSource",
            typeof(object),
            typeof(ComboBoxExpansion),
            new PropertyMetadata(default(string)));

        /// <summary>
        /// FilteredItemsSource用CLRアクセサ
        /// </summary>
        public static object GetFilteredItemsSource(DependencyObject obj)
        {
            return obj.GetValue(FilteredItemsSourceProperty);
        }

        /// <summary>
        /// FilteredItemsSource用CLRアクセサ
        /// </summary>
        public static void SetFilteredItemsSource(DependencyObject obj, object value)
        {
            obj.SetValue(FilteredItemsSourceProperty, value);
        }

        /// <summary>
        /// Holds the unfiltered source that ApplyItemsFilter uses for every non-empty filter value
        /// other than OkGraph. Like FilteredItemsSource, it is only read by that handler, so
        /// changing it alone does not update ItemsSource.
        /// </summary>
        public static readonly DependencyProperty DefaultItemsSourceProperty = DependencyProperty.RegisterAttached(
            "DefaultItemsSource",
            typeof(object),
            typeof(ComboBoxExpansion),
            new PropertyMetadata(default(string)));

        /// <summary>
        /// DefaultItemsSource用CLRアクセサ
        /// </summary>
        public static object GetDefaultItemsSource(DependencyObject obj)
        {
            return obj.GetValue(DefaultItemsSourceProperty);
        }

        /// <summary>
        /// DefaultItemsSource用CLRアクセサ
        /// </summary>
        public static void SetDefaultItemsSource(DependencyObject obj, object value)
        {
            obj.SetValue(DefaultItemsSourceProperty, value);
        }

        /// <summary>
        /// ApplyItemsFilterプロパティのChangedイベントハンドラー
        /// フィルター値に応じてデータソースのバインド先を切り替える
        /// </summary>
        private static void ApplyItemsFilterChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Only ComboBox owners are handled; on any other element the filter value is stored
            // but has no effect.
            if (!(sender is ComboBox cb)) return;

            var defaultSource = GetDefaultItemsSource(cb);
            var filteredSource = GetFilteredItemsSource(cb);
            var newFilter = (string)e.NewValue;
            // Nothing happens until both candidate sources exist and the new filter is non-empty,
            // so clearing the filter to null or empty leaves ItemsSource as it is.
            if (defaultSource == null || filteredSource == null || string.IsNullOrEmpty(newFilter)) return;

            // When the filter already had a value, the source is switched only when OkGraph is
            // entered or left. For example, "A" to "B" returns, while "A" to "OkGraph" or
            // "OkGraph" to "A" continues. The first non-empty value after an empty one always
            // continues, so the initial source is applied even for a non-OkGraph filter.
            var oldFilter = (string)e.OldValue;
            if (!string.IsNullOrEmpty(oldFilter))
            {
                if (oldFilter == newFilter) return;

                if (oldFilter != nameof(FragmentationStep.OkGraph) && newFilter != nameof(FragmentationStep.OkGraph)) return;
            }

            // The bindings are copied, not the values, so ItemsSource keeps tracking the bound
            // source afterwards. A source set without a binding is copied as a value.
            var defaultBind = BindingOperations.GetBinding(cb, DefaultItemsSourceProperty);
            var filteredBind = BindingOperations.GetBinding(cb, ComboBoxExpansion.FilteredItemsSourceProperty);

            // バインド先を切り替える
            var useFiltered = newFilter == nameof(FragmentationStep.OkGraph);
            // OkGraph selects FilteredItemsSource; any other non-empty filter reaching this point
            // selects DefaultItemsSource.
            var selectedBind = useFiltered ? (BindingBase)filteredBind : defaultBind;
            if (selectedBind != null)
                BindingOperations.SetBinding(cb, ItemsControl.ItemsSourceProperty, selectedBind);
            else
                cb.SetValue(ItemsControl.ItemsSourceProperty, useFiltered ? filteredSource : defaultSource);

            // Going through -1 before 0 raises a selection change even when index 0 was already
            // selected, so the first item of the new source becomes selected and listeners see the
            // switch.
            cb.SelectedIndex = -1;
            cb.SelectedIndex = 0;
        }
    }
}
