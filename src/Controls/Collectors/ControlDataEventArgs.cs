using System;

namespace Telbezo.Palplus.Integration.Driver.Controls.Collectors
{
    /// <summary>
    /// An entry a <see cref="ControlDataCollector" /> collected.
    /// </summary>
    public class ControlDataEventArgs : EventArgs
    {
        internal ControlDataEventArgs(object key, object value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Gets what the value is about, e.g. "StatusMessageChanged" or a dictionary describing a
        /// module.
        /// </summary>
        public object Key { get; private set; }

        /// <summary>
        /// Gets the collected value.
        /// </summary>
        public object Value { get; private set; }
    }
}
