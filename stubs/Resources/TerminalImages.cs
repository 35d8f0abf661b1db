// Stand-in for the robot maker's platform: the icons of the robot terminal.
using System.Drawing;

namespace Telbezo.Palplus.Resources
{
    public static class TerminalImages
    {
        private static Icon robotInformationCenter;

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
