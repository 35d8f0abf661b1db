using System;
using System.Collections.Generic;
using System.Globalization;

using PalQuantity = Telbezo.Palplus.Base.Units.Quantity;

namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// A collection of named parameter values; names are compared case-insensitively.
    /// </summary>
    public class ParameterCollection : IParameterCollection
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="ParameterCollection"/> class.
        /// </summary>
        public ParameterCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterCollection"/> class with the values
        /// and the sample location of another collection.
        /// </summary>
        /// <param name="other">The collection to copy.</param>
        public ParameterCollection(ParameterCollection other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            SetValues(other);
        }

        /// <summary>
        /// Gets or sets the sample location the parameters refer to.
        /// </summary>
        public ISamplePosition SampleLocation { get; set; }

        /// <summary>
        /// Creates a collection from values as the robot reports them; quantities are wrapped in
        /// <see cref="Entities.Quantity"/>.
        /// </summary>
        /// <param name="values">The values by name.</param>
        public static ParameterCollection FromPalPlusDictionaryValues(Dictionary<string, object> values)
        {
            var collection = new ParameterCollection();
            collection.SetPalPlusValues(values);
            return collection;
        }

        /// <summary>
        /// Sets a value, replacing the one stored under the name.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The value.</param>
        public void SetValue(string name, object value)
        {
            values[name] = value;
        }

        /// <summary>
        /// Gets a value converted to <typeparamref name="T"/>; default(T) when absent or null.
        /// A value of another type is converted with <see cref="Convert.ChangeType(object, Type, IFormatProvider)"/>.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="name">The parameter name.</param>
        public T GetValue<T>(string name)
        {
            object value;
            if (!TryGetValue(name, out value) || value == null)
            {
                return default(T);
            }

            if (value is T)
            {
                return (T)value;
            }

            var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a value as stored.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="value">The value, or null when absent.</param>
        /// <returns>true if the parameter exists.</returns>
        public bool TryGetValue(string name, out object value)
        {
            return values.TryGetValue(name, out value);
        }

        /// <summary>
        /// Tells whether the parameter exists.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        public bool HasParameter(string name)
        {
            return values.ContainsKey(name);
        }

        /// <summary>
        /// Removes all values and the sample location.
        /// </summary>
        public void Clear()
        {
            values.Clear();
            SampleLocation = null;
        }

        /// <summary>
        /// Adds or replaces the values of another collection; its sample location is taken when it has one.
        /// </summary>
        /// <param name="values">The values to set.</param>
        public void SetValues(ParameterCollection values)
        {
            foreach (var pair in values.values)
            {
                this.values[pair.Key] = pair.Value;
            }

            if (values.SampleLocation != null)
            {
                SampleLocation = values.SampleLocation;
            }
        }

        /// <summary>
        /// Gets the values as the robot takes them: <see cref="Entities.Quantity"/> as its quantity.
        /// </summary>
        internal Dictionary<string, object> ToPalPlusDictionaryValues()
        {
            var palPlusValues = new Dictionary<string, object>();
            foreach (var pair in values)
            {
                var quantity = pair.Value as Entities.Quantity;
                palPlusValues[pair.Key] = quantity != null ? quantity.QuantityObject : pair.Value;
            }
            return palPlusValues;
        }

        /// <summary>
        /// Adds or replaces values as the robot reports them; quantities are wrapped in
        /// <see cref="Entities.Quantity"/>.
        /// </summary>
        /// <param name="palPlusValues">The values by name; null adds nothing.</param>
        internal void SetPalPlusValues(IDictionary<string, object> palPlusValues)
        {
            if (palPlusValues == null)
            {
                return;
            }

            foreach (var pair in palPlusValues)
            {
                var quantity = pair.Value as PalQuantity;
                values[pair.Key] = quantity != null ? new Entities.Quantity(quantity) : pair.Value;
            }
        }
    }
}
