using System.Drawing;
using System.Windows.Forms;

namespace App
{
    internal static class CoordinateHelper
    {
        /// <summary>
        /// Maps a point from one control's client coordinates to another's.
        /// </summary>
        public static Point ConvertPointForParent(Point point, Control from, Control to)
        {
            if (from == null || from == to)
            {
                return point;
            }
            return to.PointToClient(from.PointToScreen(point));
        }
    }
}
