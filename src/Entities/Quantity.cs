using PalQuantity = Telbezo.Palplus.Base.Units.Quantity;

namespace Telbezo.Palplus.Integration.Driver.Entities
{
    /// <summary>
    /// A value with a unit as the driver hands it out.
    /// </summary>
    public class Quantity
    {
        private readonly PalQuantity quantity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Quantity"/> class.
        /// </summary>
        /// <param name="quantity">The robot's quantity to wrap.</param>
        internal Quantity(PalQuantity quantity)
        {
            this.quantity = quantity;
        }

        /// <summary>
        /// Gets the wrapped quantity of the robot.
        /// </summary>
        public object QuantityObject
        {
            get { return quantity; }
        }

        /// <summary>
        /// Returns the text of the wrapped quantity.
        /// </summary>
        public override string ToString()
        {
            return quantity == null ? string.Empty : quantity.ToString();
        }
    }
}
