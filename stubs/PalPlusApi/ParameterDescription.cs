// Stand-in for the robot maker's platform: the description of an object parameter.
namespace Telbezo.Palplus.PalPlusApi
{
    public class ParameterDescription
    {
        internal ParameterDescription(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
