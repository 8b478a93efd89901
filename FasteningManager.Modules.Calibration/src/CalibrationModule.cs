/*
 * Registers the calibration screens with Prism. The calibration history view is registered for
 * region navigation and the torque check history view as a dialog. RegisterTypes stores the
 * registry on the instance before both registrations, and OnInitialized does nothing.
 */
using Prism.Ioc;
using Prism.Modularity;

using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Modules.Calibration.Views;
using FasteningManager.Modules.Calibration.ViewModels;

namespace FasteningManager.Modules.Calibration
{
    public class CalibrationModule : SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;

            RegisterForNavigation(typeof(ViewCalibrationHistory));
            // トルクチェック画面
            RegisterDialog<ViewTorqueCheckHistory>();
        }
    }
}
