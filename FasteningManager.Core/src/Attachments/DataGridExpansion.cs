/*
 * Extends WPF DataGrid column auto-generation through five attached boolean properties. When one
 * of them is set to true on a DataGrid, it hooks one handler to that grid's AutoGeneratingColumn
 * event. The handlers read attributes from each generated property's PropertyDescriptor to bind a
 * localized header, swap in a resource DataTemplate, apply a format, converter or editing control,
 * set read-only state, and bind visibility to a lookup on the enclosing UserControl's data
 * context. Handlers run in the order they were subscribed, which follows the order the properties
 * became true. Each handler sees the column left by the handlers before it.
 */
using FasteningManager.Core.Misc;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.Resources.Lang;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static FasteningManager.Core.CompornentHelpers.VisualTreeHelper;

namespace FasteningManager.Core.Attachments
{
    /// <summary>
    /// Holds no state of its own: every setting lives on the DataGrid as an attached value, and the
    /// handlers are static, so each handler delegate is shared by all grids that switch it on.
    /// </summary>
    public static class DataGridExpansion
    {
        /// <summary>
        /// ヘッダー文字列処理拡張プロパティ
        /// </summary>
        public static readonly DependencyProperty UseDisplayNameToHeaderProperty = DependencyProperty.RegisterAttached(
            "UseDisplayNameToHeader",
            typeof(bool),
            typeof(DataGridExpansion),
            new PropertyMetadata(false, UseDisplayNameToHeaderChanged));

        /// <summary>
        /// ヘッダー文字列処理拡張プロパティ取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetUseDisplayNameToHeader(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseDisplayNameToHeaderProperty);
        }

        /// <summary>
        /// ヘッダー文字列処理拡張プロパティ設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetUseDisplayNameToHeader(DependencyObject obj, bool value)
        {
            obj.SetValue(UseDisplayNameToHeaderProperty, value);
        }

        /// <summary>
        /// ヘッダー文字列処理拡張プロパティ変更イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UseDisplayNameToHeaderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // On anything other than a DataGrid the value is stored but has no effect.
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            // Removing first keeps at most one subscription per grid when the value is set to true
            // again, since removing a handler that was never added does nothing; setting false
            // leaves it removed. The other four properties follow the same pattern.
            dataGrid.AutoGeneratingColumn -= SetHeaderOnAutoGeneratingColumn;

            if (e.NewValue is bool isUse && isUse)
            {
                dataGrid.AutoGeneratingColumn += SetHeaderOnAutoGeneratingColumn;
            }
        }

        /// <summary>
        /// 自動生成列へのヘッダー設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SetHeaderOnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            // PropertyDescriptor is typed as object on the event args; when it is null the
            // attribute lookup yields null and the column is cancelled below.
            var displayNameToHeaderAttribute = ((System.ComponentModel.PropertyDescriptor)e.PropertyDescriptor)?.Attributes.OfType<DisplayNameToHeaderAttribute>().FirstOrDefault();
            if (displayNameToHeaderAttribute?.Description is null)
            {
                // Cancelling drops the column from the grid, so with this property on, only
                // properties carrying the attribute with a non-null Description get a column; the
                // other subscribed handlers are still invoked for the same event.
                e.Cancel = true;
                return;
            }

            IValueConverter? converter = null;
            if (!string.IsNullOrEmpty(displayNameToHeaderAttribute.Converter))
            {
                // The converter name is resolved to a type by GetConverterType and created through
                // its parameterless constructor, so each generated column gets its own converter
                // instance.
                converter = (IValueConverter)Activator.CreateInstance(displayNameToHeaderAttribute.Converter.GetConverterType())!;
            }

            // The attribute's Name is the resource key, e.g. Name "Length" gives the path
            // Resources.Length on LanguageService.Current; OneWay lets the header follow that
            // object when it raises change notifications instead of being fixed at generation
            // time.
            BindingOperations.SetBinding(
                e.Column,
                DataGridColumn.HeaderProperty,
                new Binding($"Resources.{displayNameToHeaderAttribute.Name}")
                {
                    Source = LanguageService.Current,
                    Mode = BindingMode.OneWay,
                    Converter = converter
                });
        }

        /// <summary>
        /// DataTemplateAutoGenerate拡張プロパティ
        /// </summary>
        public static readonly DependencyProperty UseDataTemplateAutoGenerateProperty = DependencyProperty.RegisterAttached(
            "UseDataTemplateAutoGenerate",
            typeof(bool),
            typeof(DataGridExpansion),
            new PropertyMetadata(false, UseDataTemplateAutoGenerateChanged));

        /// <summary>
        /// DataTemplateAutoGenerate拡張プロパティ取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetUseDataTemplateAutoGenerate(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseDataTemplateAutoGenerateProperty);
        }

        /// <summary>
        /// DataTemplateAutoGenerate拡張プロパティ設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetUseDataTemplateAutoGenerate(DependencyObject obj, bool value)
        {
            obj.SetValue(UseDataTemplateAutoGenerateProperty, value);
        }

        /// <summary>
        /// DataTemplateAutoGenerate拡張プロパティ変更イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UseDataTemplateAutoGenerateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            dataGrid.AutoGeneratingColumn -= AddUseDataTemplateOnAutoGenerateColumn;

            if (e.NewValue is bool isUse && isUse)
            {
                dataGrid.AutoGeneratingColumn += AddUseDataTemplateOnAutoGenerateColumn;
            }
        }

        /// <summary>
        /// 自動生成列へDataTemplateAttributeチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AddUseDataTemplateOnAutoGenerateColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid is null)
            {
                return;
            }

            // DataTemplateAttributeチェック
            var dataTempleteAttribute = ((System.ComponentModel.PropertyDescriptor)e.PropertyDescriptor)?.Attributes[typeof(DataTemplateAttribute)] as DataTemplateAttribute;
            // Without the attribute the generated column is left untouched.
            if (dataTempleteAttribute != null)
            {
                // TryFindResource searches from the grid up through its ancestors and the
                // application resources; a missing key leaves the generated column in place
                // instead of throwing.
                var template = dataGrid.TryFindResource(dataTempleteAttribute.Name) as DataTemplate;
                if (template is null)
                {
                    return;
                }
                // The same template serves display and editing. Only the header's current value is
                // copied, so a header binding set by another handler is not carried over, and
                // neither is the original column's binding.
                DataGridTemplateColumn column = new()
                {                   
                    CellTemplate = template,
                    CellEditingTemplate = template,
                    Header = e.Column.Header,
                };
                // Replacing e.Column makes the grid add this column, and handlers running
                // afterwards receive it instead of the generated one.
                e.Column = column;
            }
        }

        /// <summary>
        /// FormatAttributeAutoGenerate拡張プロパティ
        /// </summary>
        public static readonly DependencyProperty UseFormatAttributeAutoGenerateProperty = DependencyProperty.RegisterAttached(
            "UseFormatAttributeAutoGenerate",
            typeof(bool),
            typeof(DataGridExpansion),
            new PropertyMetadata(false, UseFormatAttributeAutoGenerateChanged));

        /// <summary>
        /// FormatAttributeAutoGenerate拡張プロパティ取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetUseFormatAttributeAutoGenerate(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseFormatAttributeAutoGenerateProperty);
        }

        /// <summary>
        /// FormatAttributeAutoGenerate拡張プロパティ設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetUseFormatAttributeAutoGenerate(DependencyObject obj, bool value)
        {
            obj.SetValue(UseFormatAttributeAutoGenerateProperty, value);
        }

        /// <summary>
        /// FormatAttributeAutoGenerate拡張プロパティ変更イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UseFormatAttributeAutoGenerateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            dataGrid.AutoGeneratingColumn -= AddFormatOnAutoGeneratingColumn;

            if (e.NewValue is bool isUse && isUse)
            {
                dataGrid.AutoGeneratingColumn += AddFormatOnAutoGeneratingColumn;
            }
        }

        /// <summary>
        /// 自動生成列へFormatString追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AddFormatOnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            var attribute = ((System.ComponentModel.PropertyDescriptor)e.PropertyDescriptor)?.Attributes[typeof(DisplayFormatAttribute)];
            if (attribute is DisplayFormatAttribute dispFormatter)
            {
                // InteractiveControlが存在した場合はコントロールをバインド
                if (dispFormatter.InteractiveControl != InteractiveCtrl.None)
                {
                    (InteractiveCtrl Key, Type Ctrl, DependencyProperty Content) pair = new (InteractiveCtrl Key, Type Ctrl, DependencyProperty Content)[]
                        {
                            new(InteractiveCtrl.TextBox, typeof(TextBox), TextBox.TextProperty),
                            new(InteractiveCtrl.DatePicker, typeof(DatePicker), DatePicker.SelectedDateProperty),
                        }
                        .Where((x) => x.Key == dispFormatter.InteractiveControl).First();

                    // The control type and the property its content binds to come from the table
                    // above; First throws InvalidOperationException for an InteractiveControl
                    // value the table does not list.
                    DataGridTemplateColumn column = new();
                    // The header binding is copied from the generated column when the header
                    // handler ran earlier and set one; otherwise the header value is copied.
                    var header = BindingOperations.GetBinding(e.Column, DataGridColumn.HeaderProperty);
                    if (header != null)
                    {
                        BindingOperations.SetBinding(column, DataGridColumn.HeaderProperty, header);
                    }
                    else
                    {
                        column.Header = e.Column.Header;
                    }

                    DataTemplate template = new DataTemplate();
                    // The template's root is a factory for the chosen control type, so every cell
                    // builds its own instance of that control.
                    template.VisualTree = new(pair.Ctrl);
                    Binding tempContentBind = new();
                    // Properties whose type name begins with ReactiveProperty are bound through
                    // Value, e.g. Length of type ReactiveProperty<double> (type name
                    // ReactiveProperty`1) gets the path Length.Value, while any other type binds
                    // Length directly; the path resolves against the row item, which is the cell's
                    // data context.
                    tempContentBind.Path = new(e.PropertyType.Name.StartsWith("ReactiveProperty") ? (e.PropertyName + ".Value") : e.PropertyName);
                    tempContentBind.Mode = BindingMode.TwoWay;
                    // TwoWay with LostFocus writes the edited value back to the row item when the
                    // control loses focus, not on every keystroke.
                    tempContentBind.UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;

                    if (!string.IsNullOrEmpty(dispFormatter.Format))
                    {
                        // DatePicker Format
                        if (pair.Key == InteractiveCtrl.DatePicker)
                        {
                            // For a DatePicker the Format text itself is not used: any non-empty
                            // Format switches to the short date format and takes the culture from
                            // the row item's DateLanguage.Value, so the row type must expose that
                            // member for the binding to resolve.
                            template.VisualTree.SetValue(DatePicker.SelectedDateFormatProperty, DatePickerFormat.Short);
                            Binding langBind = new()
                            {
                                Path = new("DateLanguage.Value"),
                                Mode = BindingMode.OneWay,
                                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                            };
                            template.VisualTree.SetBinding(FrameworkElement.LanguageProperty, langBind);
                        }
                        else
                        {
                            // For a TextBox the Format becomes the binding's StringFormat.
                            tempContentBind.StringFormat = dispFormatter.Format;
                        }
                    }

                    if (!string.IsNullOrEmpty(dispFormatter.Converter))
                    {
                        // The converter is created the same way as in the bound-column path below,
                        // but no ConverterParameter is set here.
                        var convertType = Misc.Utilities.GetConverterType(dispFormatter.Converter);
                        tempContentBind.Converter = (IValueConverter)Activator.CreateInstance(convertType);
                    }

                    template.VisualTree.SetBinding(pair.Content, tempContentBind);
                    // With no CellEditingTemplate, a template column uses this same template in
                    // edit mode, so the control is edited directly in the cell.
                    column.CellTemplate = template;
                    e.Column = column;
                    // Returning here skips the bound-column steps, so TargetNullValue is not
                    // applied to interactive columns.
                    return;
                }

                // FormatString指定が存在する場合はバインディング
                if (!string.IsNullOrEmpty(dispFormatter.Format))
                {
                    // This path requires e.Column to be a DataGridBoundColumn whose Binding is a
                    // Binding; a column already replaced by a template column, or a generated
                    // column of another kind, makes the cast throw.
                    var binding = (Binding)((DataGridBoundColumn)e.Column).Binding!;
                    binding.StringFormat = dispFormatter.Format;
                }

                if (!string.IsNullOrEmpty(dispFormatter.Converter))
                {
                    var convertType = dispFormatter.Converter.GetConverterType();
                    var binding = (Binding)((DataGridBoundColumn)e.Column).Binding!;
                    binding.Converter = (IValueConverter)Activator.CreateInstance(convertType)!;
                    // Format is also handed to the converter as its parameter, and when both are
                    // set the StringFormat assigned above stays on the same binding.
                    binding.ConverterParameter = string.IsNullOrEmpty(dispFormatter.Format) ? null : dispFormatter.Format;
                }

                if (dispFormatter.TargetNullValue is object value)
                {
                    var binding = (Binding)((DataGridBoundColumn)e.Column).Binding!;
                    // Shown in the cell in place of a null source value.
                    binding.TargetNullValue = value;
                }
            }
        }

        /// <summary>
        /// 列編集不可能拡張プロパティ
        /// </summary>
        public static readonly DependencyProperty UseReadOnlyColumnSettingProperty = DependencyProperty.RegisterAttached(
            "UseReadOnlyColumnSetting",
            typeof(bool),
            typeof(DataGridExpansion),
            new PropertyMetadata(false, UseReadOnlyColumnSettingAttributeChanged));

        /// <summary>
        /// 列編集不可能拡張プロパティ取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetUseReadOnlyColumnSetting(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseReadOnlyColumnSettingProperty);
        }

        /// <summary>
        /// 列編集不可能拡張プロパティ設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetUseReadOnlyColumnSetting(DependencyObject obj, bool value)
        {
            obj.SetValue(UseReadOnlyColumnSettingProperty, value);
        }

        /// <summary>
        /// 列編集不可能拡張プロパティ変更イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UseReadOnlyColumnSettingAttributeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            dataGrid.AutoGeneratingColumn -= AddUseReadOnlyColumnSettingOnAutoGeneratingColumn;

            if (e.NewValue is bool isUse && isUse)
            {
                dataGrid.AutoGeneratingColumn += AddUseReadOnlyColumnSettingOnAutoGeneratingColumn;
            }
        }

        /// <summary>
        /// 自動生成列へIsReadOnlyチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AddUseReadOnlyColumnSettingOnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            ReadOnlyColumnSettingAttribute? readOnlyColumnAttribute =
                (((System.ComponentModel.PropertyDescriptor)e.PropertyDescriptor)?.Attributes[typeof(ReadOnlyColumnSettingAttribute)]) as ReadOnlyColumnSettingAttribute;

            // With this property on, columns default to read-only: only a
            // ReadOnlyColumnSettingAttribute can make one editable, through its IsReadOnly value.
            if (readOnlyColumnAttribute is null)
            {
                e.Column.IsReadOnly = true;
                return;
            }
            e.Column.IsReadOnly = readOnlyColumnAttribute.IsReadOnly;
        }

        /// <summary>
        /// 表示列設定バインド 拡張プロパティ
        /// </summary>
        public static readonly DependencyProperty UseColumnVisiblityBindingProperty = DependencyProperty.RegisterAttached(
            "UseColumnVisiblityBinding",
            typeof(bool),
            typeof(DataGridExpansion),
            new PropertyMetadata(false, UseColumnVisiblityBindingPropertyChanged));

        /// <summary>
        /// 表示列設定バインド 拡張プロパティ取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetUseColumnVisiblityBinding(DependencyObject obj)
        {
            return (bool)obj.GetValue(UseColumnVisiblityBindingProperty);
        }

        /// <summary>
        /// 表示列設定バインド 拡張プロパティ設定
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetUseColumnVisiblityBinding(DependencyObject obj, bool value)
        {
            obj.SetValue(UseColumnVisiblityBindingProperty, value);
        }

        /// <summary>
        /// 表示列設定バインドに対する拡張プロパティ変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UseColumnVisiblityBindingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }

            dataGrid.AutoGeneratingColumn -= ColumnVisibilityBindingOnAutoGeneratingColumn;

            if (e.NewValue is bool isUse && isUse)
            {
                dataGrid.AutoGeneratingColumn += ColumnVisibilityBindingOnAutoGeneratingColumn;
            }
        }

        /// <summary>
        /// 自動生成列に対して表示カラムの設定オブジェクトをバインドする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ColumnVisibilityBindingOnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (!(sender is DataGrid dataGrid))
            {
                return;
            }
            // The source is the data context of the UserControl that FindAncestor returns at
            // generation time. If it returns null, reading DataContext throws, and a later change
            // of that data context is not followed because Source is fixed.
            dynamic dataContext = dataGrid.FindAncestor<UserControl>()!.DataContext!;
            // The property name is the indexer key, e.g. property Length binds Visibility to
            // ColumnVisibilities[Length].Value, so the lookup must provide an entry for each
            // generated property's name.
            Binding binding = new Binding("ColumnVisibilities[" + e.PropertyName + "].Value") { Source = dataContext };
            BindingOperations.SetBinding(e.Column, DataGridColumn.VisibilityProperty, binding);
        }
      
    }

}
