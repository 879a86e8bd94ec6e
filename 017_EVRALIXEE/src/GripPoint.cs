namespace EVRALIX.EE
{
    /// <summary>
    /// Grip point of a cell (vertex)
    /// </summary>
    public class GripPoint
    {
        /// <summary>
        /// The index of the grip point
        /// </summary>
        public int ID;
        /// <summary>
        /// The UTM X coordinate of the grip
        /// </summary>
        public int X;
        /// <summary>
        /// The UTM Y coordinate of the grip
        /// </summary>
        public int Y;
        /// <summary>
        /// When dragged in X direction, move opposite X, when -1, negates X
        /// </summary>
        public int SignX;
        /// <summary>
        /// When dragged in Y direction, move opposite Y, when -1, negates Y
        /// </summary>
        public int SignY;
        /// <summary>
        /// Grip Point Constructor.  The grip points flag directions 
        /// are used when a dragging operation occurs
        /// e.g. when the rotation grip is dragged in -x direction, -x = y
        /// </summary>
        /// <param name="id">The unique identifier of the grip point</param>
        /// <param name="x">The UTM X coordinate</param>
        /// <param name="y">The UTM Y coordinate</param>
        /// <param name="flagX">Dragged X direction, flip direction</param>
        /// <param name="flagY">Dragged Y direction, flip direction</param>
        public GripPoint(int id, int x, int y, int flagX, int flagY)
        {
            // Initialize data
            ID = id;
            // Coordinates are whole numbers, so any fractional position must be rounded or
            // truncated before it is passed in.
            X = x;
            Y = y;
            // The flags are stored exactly as given, with no check, so a value other than 1 or -1
            // reaches the drag code unchanged.
            SignX = flagX;
            // All fields are public and writable, so any of these values can change after
            // construction.
            SignY = flagY;
        }
    }
}
