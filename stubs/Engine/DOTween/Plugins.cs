// Stand-in for DOTween's value plugins and their option structs: how each kind of value is
// added, subtracted and interpolated.
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Empty here; DOTween's FloatOptions holds a snapping flag.
    /// </summary>
    public struct FloatOptions
    {
    }

    /// <summary>
    /// Empty here; DOTween's ColorOptions holds an alpha-only flag.
    /// </summary>
    public struct ColorOptions
    {
    }

    /// <summary>
    /// Empty here; DOTween's VectorOptions holds an axis constraint and a snapping flag.
    /// </summary>
    public struct VectorOptions
    {
    }
}

namespace DG.Tweening.Plugins
{
    internal abstract class ValuePlugin<T1, T2>
    {
        public abstract T2 ToValue(T1 value);
        public abstract T2 Add(T2 a, T2 b);
        public abstract T2 Subtract(T2 a, T2 b);

        // start + change * (t + loop): loop counts the finished loops of an incremental tween.
        public abstract T1 Evaluate(T2 start, T2 change, float t, int loop);
    }

    internal sealed class FloatPlugin : ValuePlugin<float, float>
    {
        public static readonly FloatPlugin Instance = new FloatPlugin();

        public override float ToValue(float value) { return value; }
        public override float Add(float a, float b) { return a + b; }
        public override float Subtract(float a, float b) { return a - b; }

        public override float Evaluate(float start, float change, float t, int loop)
        {
            return start + change * (t + loop);
        }
    }

    internal sealed class ColorPlugin : ValuePlugin<Color, Color>
    {
        public static readonly ColorPlugin Instance = new ColorPlugin();

        public override Color ToValue(Color value) { return value; }
        public override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
        public override Color Subtract(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }

        public override Color Evaluate(Color start, Color change, float t, int loop)
        {
            float k = t + loop;
            return new Color(start.r + change.r * k, start.g + change.g * k, start.b + change.b * k, start.a + change.a * k);
        }
    }

    internal sealed class Vector3Plugin : ValuePlugin<Vector3, Vector3>
    {
        public static readonly Vector3Plugin Instance = new Vector3Plugin();

        public override Vector3 ToValue(Vector3 value) { return value; }
        public override Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override Vector3 Subtract(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override Vector3 Evaluate(Vector3 start, Vector3 change, float t, int loop)
        {
            float k = t + loop;
            return new Vector3(start.x + change.x * k, start.y + change.y * k, start.z + change.z * k);
        }
    }
}
