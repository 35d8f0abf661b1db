// Stand-in for the robot maker's platform: a parameter of a model object.
namespace Telbezo.Palplus.PalPlusObjects
{
    /// <summary>
    /// A parameter of a model object.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    public class ModelParameter<T>
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        internal ModelParameter(T value)
        {
            Value = value;
        }

        /// <summary>The value.</summary>
        public T Value { get; }
    }
}
