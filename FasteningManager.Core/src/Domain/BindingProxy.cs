using System.Windows;

namespace FasteningManager.Core.Domain
{
    /// <summary>
    /// A Freezable can inherit a DataContext where plain elements cannot, so resources can reach
    /// view model data through Data.
    /// </summary>
    public class BindingProxy : Freezable
    {
        /// <summary>
        /// Freezable requires this override to create clones.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        /// <summary>
        /// Bind to this from a resource, then reference it as Source from elements outside the
        /// visual tree.
        /// </summary>
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
