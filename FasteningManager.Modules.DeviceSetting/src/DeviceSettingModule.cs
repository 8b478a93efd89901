/*
 * Registers the device-setting home view for region navigation when Prism loads this module. The
 * registry is stored on the base class first, and nothing runs after the container is built.
 */
using Prism.Ioc;
using Prism.Modularity;

using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.DeviceSetting.Views;
using FasteningManager.Modules.DeviceSetting.ViewModels;

namespace FasteningManager.Modules.DeviceSetting
{
    public class DeviceSettingModule : SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;
            RegisterForNavigation(typeof(ViewDeviceSettingHome));

        }
    }
}
