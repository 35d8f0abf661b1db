using System;

namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    /// <summary>
    /// Collects data of a driver for a display. While active, every collected entry is raised
    /// through <see cref="DataCollected" />.
    /// </summary>
    public abstract class ControlDataCollector
    {
        private bool isActive;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDataCollector" /> class.
        /// </summary>
        /// <param name="driver">The driver to collect from.</param>
        protected ControlDataCollector(IPalPlusDriver driver)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            Driver = driver;
        }

        /// <summary>
        /// Raised for each entry collected while active.
        /// </summary>
        public event EventHandler<ControlDataEventArgs> DataCollected;

        /// <summary>
        /// Gets the driver collected from.
        /// </summary>
        protected IPalPlusDriver Driver { get; private set; }

        /// <summary>
        /// Starts collecting.
        /// </summary>
        public virtual void Activate()
        {
            isActive = true;
        }

        /// <summary>
        /// Stops collecting.
        /// </summary>
        public virtual void Deactivate()
        {
            isActive = false;
        }

        /// <summary>
        /// Raises <see cref="DataCollected" /> with the entry; does nothing while inactive.
        /// </summary>
        /// <param name="key">What the value is about.</param>
        /// <param name="value">The value.</param>
        protected void Add(object key, object value)
        {
            if (!isActive)
            {
                return;
            }

            var handler = DataCollected;
            if (handler != null)
            {
                handler(this, new ControlDataEventArgs(key, value));
            }
        }
    }
}
