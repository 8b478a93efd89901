/*
 * Holds the torque unit in one shared instance and raises PropertyChanged on each change.
 * LoadTorqueUnit reads the unit from the TorqueUnit config key, and ChangeTorqueUnit sets it and
 * then writes it back to that key.
 */
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using Prism.Mvvm;
using System;

namespace FasteningManager.Core.Misc
{
    public class TorqueUnitService : BindableBase
    {
        private static readonly TorqueUnitService current = new TorqueUnitService();
        public static TorqueUnitService Current { get { return current; } }

        TorqueUnitType torqueUnit;
        public TorqueUnitType TorqueUnit { get { return torqueUnit; } }

        public void LoadTorqueUnit()
        {
            // A value that does not parse returns early and keeps the current unit; Enum.TryParse
            // also accepts numeric text.
            if (!Enum.TryParse<TorqueUnitType>(ConfigService.Current["TorqueUnit"], out TorqueUnitType tt)) return;
            torqueUnit = tt;
            RaisePropertyChanged(nameof(TorqueUnit));
        }

        public void ChangeTorqueUnit(TorqueUnitType unit)
        {
            torqueUnit = unit;
            RaisePropertyChanged(nameof(TorqueUnit));
            ConfigService.Current["TorqueUnit"] = unit.ToString();
        }
    }
}
