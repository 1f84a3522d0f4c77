/*
 * Tween curves that map elapsed time t over duration d to a value running from start b toward end
 * e, using c = e - b as the total change.
 */
using UnityEngine;

public class Easing
{
    // t: current time, b: beginning value, e: end value, d: duration

    public static float EaseInQuad(float t, float b, float e, float d = 1)
    {
        float c = e - b;
        return c * (t /= d) * t + b;
    }

    public static float EaseOutQuad(float t, float b, float e, float d = 1)
    {
        float c = e - b;
        return -c * (t /= d) * (t - 2) + b;
    }

    public static float EaseInOutQuad(float t, float b, float e, float d = 1)
    {
        float c = e - b;
        // The in-out forms measure t in half-durations: below 1, the first half eases in;
        // otherwise t is shifted so the second half mirrors the first. For example, t = 0.75 and d
        // = 1 give t = 1.5, which drops to 0.5 after the decrement and yields b plus 0.875 of c.
        if ((t /= d / 2) < 1)
            return c / 2 * t * t + b;
        return -c / 2 * ((--t) * (t - 2) - 1) + b;
    }

    public static float EaseInBack(float t, float b, float e, float d = 1, float s = 1.70158f)
    {
        float c = e - b;
        return c * (t /= d) * t * ((s + 1) * t - s) + b;
    }

    public static float EaseOutBack(float t, float b, float e, float d = 1, float s = 1.70158f)
    {
        float c = e - b;
        return c * ((t = t / d - 1) * t * ((s + 1) * t + s) + 1) + b;
    }

    public static float EaseInOutBack(float t, float b, float e, float d = 1, float s = 1.70158f)
    {
        float c = e - b;
        if ((t /= d / 2) < 1) return c / 2 * (t * t * (((s *= (1.525f)) + 1) * t - s)) + b;
        return c / 2 * ((t -= 2) * t * (((s *= (1.525f)) + 1) * t + s) + 2) + b;
    }
}
