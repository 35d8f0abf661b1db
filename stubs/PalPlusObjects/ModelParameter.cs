// Stand-in for the robot maker's platform: a parameter of a model object.
namespace Telbezo.Palplus.PalPlusObjects
{
    public class ModelParameter<T>
    {
        internal ModelParameter(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
