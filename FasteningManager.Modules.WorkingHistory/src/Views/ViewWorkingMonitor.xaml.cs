/*
 * Code-behind for a view that hosts a WebView2 control. The constructor starts CoreWebView2
 * initialization without waiting for it. Once the control is loaded, it subscribes to the
 * initialization-completed event, which then adds a request filter and attaches handlers for
 * navigation starting, navigation completed and response received. Each of those handlers returns
 * without doing anything.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewWorkingMonitor.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewWorkingMonitor : UserControl
    {
        public ViewWorkingMonitor()
        {
            InitializeComponent();

            // Fire-and-forget: the constructor continues while the WebView2 core is still being
            // created.
            InitializeAsync();

            this.Loaded += (s, e) =>
            {
                WebView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
            };

        }
        private async void InitializeAsync()
        {
            await WebView.EnsureCoreWebView2Async();
        }

        private void WebView_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            // The "*" pattern with the All context makes WebView2 raise WebResourceRequested for
            // every resource request of every kind.
            WebView.CoreWebView2.AddWebResourceRequestedFilter("*", Microsoft.Web.WebView2.Core.CoreWebView2WebResourceContext.All);
            WebView.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
            WebView.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            WebView.CoreWebView2.WebResourceResponseReceived += CoreWebView2_WebResourceResponseReceived;
        }

        private void CoreWebView2_WebResourceResponseReceived(object sender, Microsoft.Web.WebView2.Core.CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            return;
        }

        private void CoreWebView2_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            return;
        }

        private void CoreWebView2_NavigationStarting(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs e)
        {
            return;
        }
    }
}
