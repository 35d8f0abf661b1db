// Stand-in for the robot maker's platform: a parameter of a sample list.
namespace Telbezo.Palplus.SampleLibrary
{
    /// <summary>
    /// A parameter of a sample list; with a unit its value is a double.
    /// </summary>
    public class SampleListParameter
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal SampleListParameter(string name, object value, string unit)
        {
            Name = name;
            Value = value;
            Unit = unit;
        }

        /// <summary>The parameter name.</summary>
        public string Name { get; }

        /// <summary>The value.</summary>
        public object Value { get; }

        /// <summary>Whether the value has a unit.</summary>
        public bool HasUnit => Unit != null;

        /// <summary>The unit, or null.</summary>
        public string Unit { get; }
    }
}
