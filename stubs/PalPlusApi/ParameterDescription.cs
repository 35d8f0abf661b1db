// Stand-in for the robot maker's platform: the description of an object parameter.
namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// The description of an object parameter.
    /// </summary>
    public class ParameterDescription
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal ParameterDescription(string name)
        {
            Name = name;
        }

        /// <summary>The parameter name.</summary>
        public string Name { get; }
    }
}
