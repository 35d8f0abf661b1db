// Stand-in for the robot maker's platform: a value with a unit.
using System.Globalization;

namespace Telbezo.Palplus.Base.Units
{
    public class Quantity
    {
        public Quantity(double value, string unit)
        {
            Value = value;
            Unit = unit;
        }

        public double Value { get; }

        public string Unit { get; }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture) + " " + Unit;
        }
    }
}
