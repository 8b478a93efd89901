/*
 * Clicks RenderedButton through its automation peer, as a user click would, on the first layout
 * pass in which the control has a nonzero size.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;


namespace FasteningManager.Modules.Home.Views
{
    public partial class ViewHome : UserControl
    {

        public ViewHome()
        {
            InitializeComponent();
            LayoutUpdated += OnLayoutUpdated;
        }

        private void OnLayoutUpdated(object o, System.EventArgs e)
        {
            if (ActualHeight > 0 && ActualWidth > 0)
            {
                // Unsubscribed before invoking, so later layout passes, including any the click
                // causes, never click again.
                LayoutUpdated -= OnLayoutUpdated;
                var peer = new ButtonAutomationPeer(RenderedButton);
                var invoker = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
                invoker.Invoke();
            }
        }
    }
}
