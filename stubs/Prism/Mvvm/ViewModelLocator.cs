// Stand-in for Prism's Prism.Mvvm.ViewModelLocator (Prism is not served here): the AutoWireViewModel attached property gives
// view X of namespace "...Views" the view model "...ViewModels.XViewModel" of the same assembly, resolved from the container.
using System;
using System.Windows;
using Prism.Ioc;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, OnAutoWireViewModelChanged));

        public static bool? GetAutoWireViewModel(DependencyObject obj) => (bool?)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool? value) => obj.SetValue(AutoWireViewModelProperty, value);

        /// <summary>Wires a view that has no DataContext and no AutoWireViewModel setting of its own.</summary>
        internal static void AutowireViewModel(object view)
        {
            if (view is FrameworkElement element && element.DataContext == null && GetAutoWireViewModel(element) == null)
            {
                SetAutoWireViewModel(element, true);
            }
        }

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool?)e.NewValue != true || d is not FrameworkElement view) return;

            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null || ContainerLocator.Container == null) return;

            view.DataContext = ContainerLocator.Container.Resolve(viewModelType);
        }

        private static Type GetViewModelType(Type viewType)
        {
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}
