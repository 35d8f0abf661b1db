// Stand-in for the robot maker's platform: a value with a unit.
using System.Globalization;

namespace Telbezo.Palplus.Base.Units
{
    /// <summary>
    /// A number with a unit, e.g. 5.5 mL.
    /// </summary>
    public class Quantity
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public Quantity(double value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// The number.
        /// </summary>
        public double Value { get; }

        /// <summary>
        /// The unit, e.g. "mL".
        /// </summary>
        public string Unit { get; }

        /// <summary>
        /// Returns "value unit", e.g. "5.5 mL".
        /// </summary>
        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture) + " " + Unit;
        }
    }
}
