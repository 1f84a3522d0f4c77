namespace Twitch.Math
{
    /// <summary>
    /// Plain center and radius, read by Ray.Raycast.
    /// </summary>
    public class Sphere
    {
        public Vector3 Center;
        public float Radius;
    }
}
