namespace Telbezo.Palplus.Integration.Driver.Modules
{
    /// <summary>
    /// A resource of the robot that comes in a left and a right variant, e.g. a head.
    /// </summary>
    public enum PalPlusResourceType
    {
        /// <summary>
        /// The side is not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// The left resource.
        /// </summary>
        Left,
        /// <summary>
        /// The right resource.
        /// </summary>
        Right,
    }
}
