public static class TwitchVectorExtensions
{
    /// <summary>
    /// Copies x, y and z into a new vector, so later changes to v are not reflected in the result.
    /// </summary>
    public static Twitch.Math.Vector3 ToTwitchVector(this UnityEngine.Vector3 v)
    {
        return new Twitch.Math.Vector3(v.x, v.y, v.z);
    }
}
