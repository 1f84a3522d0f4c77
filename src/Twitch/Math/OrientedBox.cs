namespace Twitch.Math
{
    // A box with its center, half extents along its own axes, and a 3x3 rotation (row, column)
    // whose columns are those axes in world space.
    public class OrientedBox
    {
        public Vector3 Center;
        public Vector3 Extents;
        public float[,] Rotation;

        public OrientedBox(Vector3 center, Vector3 extents, float[,] rotation)
        {
            Center = center;
            Extents = extents;
            Rotation = rotation;
        }
    }
}
