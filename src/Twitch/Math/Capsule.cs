namespace Twitch.Math
{
    public class Capsule
    {
        public Vector3 Start;
        public Vector3 End;
        public float Radius;

        public Capsule(Vector3 start, Vector3 end, float radius)
        {
            Start = start;
            End = end;
            Radius = radius;
        }

        // Distance from the point to the capsule's surface (0 inside).
        public float DistanceTo(Vector3 point)
        {
            Vector3 segment = End - Start;
            float lengthSq = Vector3.Dot(segment, segment);
            // A zero-length segment (Start equals End) makes the capsule a sphere at Start.
            float t = lengthSq > 0f ? Vector3.Dot(point - Start, segment) / lengthSq : 0f;
            // Clamping keeps the closest point on the segment. For example, Start (0,0,0), End
            // (0,0,10), radius 1, point (3,0,5) gives t 0.5 and distance 2.
            t = t < 0f ? 0f : (t > 1f ? 1f : t);
            float distance = (point - (Start + segment * t)).Length - Radius;
            return distance > 0f ? distance : 0f;
        }
    }
}
