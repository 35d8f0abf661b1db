namespace Telbezo.Palplus.Integration.Driver
{
    /// <summary>
    /// The status of a two-position switch valve as the robot reports it.
    /// </summary>
    public enum PalPlusValveDriveStatusType
    {
        /// <summary>
        /// The position is not known.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// The valve is in position A.
        /// </summary>
        PositionA = 0,
        /// <summary>
        /// The valve is in position B.
        /// </summary>
        PositionB = 1,
    }
}
