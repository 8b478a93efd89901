/*
 * Code-behind for the device-setting home view that starts the WebView2 core of its WebView once
 * the control has loaded.
 */
using Prism.Ioc;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.DeviceSetting.Views
{
    /// <summary>
    /// ViewDeviceSettingHome.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewDeviceSettingHome : UserControl
    {
        public ViewDeviceSettingHome()
        {
            InitializeComponent();
            Loaded += async (s, e) =>
            {
                 // Passing null makes WebView2 use its default environment.
                 await WebView.EnsureCoreWebView2Async(null);
            };
        }
    }
}
