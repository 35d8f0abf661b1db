// Stand-in for the robot maker's platform: the icons of the robot terminal.
using System.Drawing;

namespace Telbezo.Palplus.Resources
{
    /// <summary>
    /// Icons of the robot terminal (blank placeholders).
    /// </summary>
    public static class TerminalImages
    {
        private static Icon robotInformationCenter;

        /// <summary>
        /// The icon of the robot information center (a blank 16x16 icon).
        /// </summary>
        public static Icon RobotInformationCenter
        {
            get
            {
                if (robotInformationCenter == null)
                {
                    using (var bitmap = new Bitmap(16, 16))
                    {
                        robotInformationCenter = Icon.FromHandle(bitmap.GetHicon());
                    }
                }
                return robotInformationCenter;
            }
        }
    }
}
