/*
 * Holds one rectangle as four integers, X, Y, W and H, fixed in the constructor and read through
 * get-only properties, so an instance never changes after creation.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    internal class FaceData
    {
        private int x;
        private int y;
        private int w;
        private int h;

        internal int X
        {
            get
            {
                return x;
            }
        }
        internal int Y
        {
            get
            {
                return y;
            }
        }
        internal int W
        {
            get
            {
                return w;
            }
        }
        internal int H
        {
            get
            {
                return h;
            }
        }

        /// <summary>
        /// Values are stored as given, with no range check.
        /// </summary>
        internal FaceData(int x, int y, int w, int h)
        {
            this.x = x;
            this.y = y;
            this.w = w;
            this.h = h;
        }
    }
}
