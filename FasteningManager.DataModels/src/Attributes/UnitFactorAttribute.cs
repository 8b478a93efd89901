/*
 * Attribute holding a unit's factor against the N·m base for an enum field or property.
 */
using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    [AttributeUsage(
        AttributeTargets.Property | AttributeTargets.Field,
        Inherited = false,
        AllowMultiple = false
    )]
    public class UnitFactorAttribute : Attribute
    {
        /// <summary>
        /// TorqueUnitType sets Nm to 1 and InLbs to 0.113.
        /// </summary>
        public double NmBaseFactor { get; set; }

        /// <summary>
        /// Omitting the argument leaves the factor at 0.
        /// </summary>
        public UnitFactorAttribute(double factorByNmBase = 0)
        {
            NmBaseFactor = factorByNmBase;
        }
    }
}
