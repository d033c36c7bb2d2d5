using System.Drawing;

namespace GridEyePeopleCount
{
    /// <summary>
    /// A counting line from start to end, in 1/256 pixel of the 15 x 15 interpolated grid.
    /// </summary>
    public class Line
    {
        public Point start;
        public Point end;
    }
}
