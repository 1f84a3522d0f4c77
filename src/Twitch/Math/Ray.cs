namespace Twitch.Math
{
    public class Ray
    {
        public Vector3 Origin;
        public Vector3 Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            Origin = origin;
            float length = direction.Length;
            // Direction is normalised so Raycast distances are in world units; a zero vector is
            // kept as given.
            Direction = length > 0f ? direction * (1f / length) : direction;
        }

        // Distance along the ray to the first point on the sphere; false when the ray misses it or points away.
        public bool Raycast(Sphere sphere, ref float distance)
        {
            Vector3 toCenter = sphere.Center - Origin;
            float along = Vector3.Dot(toCenter, Direction);
            float closestSq = Vector3.Dot(toCenter, toCenter) - along * along;
            float radiusSq = sphere.Radius * sphere.Radius;
            if (closestSq > radiusSq)
            {
                return false;
            }
            float half = (float)System.Math.Sqrt(radiusSq - closestSq);
            // near and far are the entry and exit distances. With the origin inside the sphere,
            // near is negative and far is returned. Example: origin (0,0,0), direction (0,0,1),
            // sphere at (0,0,5) radius 1 gives 4.
            float near = along - half;
            float far = along + half;
            // distance is left unchanged whenever false is returned.
            if (far < 0f)
            {
                return false;
            }
            distance = near >= 0f ? near : far;
            return true;
        }
    }
}
