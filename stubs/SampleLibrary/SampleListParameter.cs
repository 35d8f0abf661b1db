// Stand-in for the robot maker's platform: a parameter of a sample list.
namespace Telbezo.Palplus.SampleLibrary
{
    public class SampleListParameter
    {
        internal SampleListParameter(string name, object value, string unit)
        {
            Name = name;
            Value = value;
            Unit = unit;
        }

        public string Name { get; }

        public object Value { get; }

        public bool HasUnit => Unit != null;

        public string Unit { get; }
    }
}
