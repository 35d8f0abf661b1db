using System;
using Telbezo.Palplus.Integration.Driver.Modules;


namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// Base for tool events; ObjectId and Tool are set only from inside this library.
    /// </summary>
    public abstract class ToolChangeEventArgs : EventArgs
    {
        public Guid ObjectId { get; internal set; }

        /// <summary>
        /// Gets the affected tool.
        /// </summary>
        public ITool Tool { get; internal set; }
    }

    public class HeadToolChangeEventArgs : ToolChangeEventArgs
    {
        /// <summary>
        /// The robot headt hat took the tool.
        /// </summary>
        public PalPlusResourceType Head { get; internal set; }

        /// <summary>
        /// A null Tool prints as "None".
        /// </summary>
        public override string ToString ()
        {
            var t = "None";
            if (this.Tool != null) {
                t = this.Tool.Name;
            }
            return string.Format ("HeadToolChangeEvent: Head={0} Tool={1}", this.Head, t);
        }
    }

    public class ParkStationToolChangeEventArgs : ToolChangeEventArgs
    {
        /// <summary>
        /// The tool park station.
        /// </summary>
        public string ParkStation { get; internal set; }

        /// <summary>
        /// The slot the tool has been placed or removed.
        /// </summary>
        public IParkSlot ParkSlot { get; internal set; }

        /// <summary>
        /// A null Tool prints as "None" and a null ParkSlot as an empty slot name; ParkStation is
        /// printed as it is.
        /// </summary>
        public override string ToString ()
        {
            var t = "None";
            if (this.Tool != null) {
                t = this.Tool.Name;
            }

            var slotName = "";
            if (this.ParkSlot != null) {
                slotName = this.ParkSlot.Name;
            }

            return string.Format ("ParkStationToolChange: Tool={0} Station={1} Slot={2}", t, this.ParkStation, slotName);
        }
    }
}
