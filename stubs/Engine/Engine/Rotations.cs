// The engine stand-in's rotation arithmetic for Transform (Unity's Z, then X, then Y Euler order).
using System;
using UnityEngine;

namespace Engine
{
    internal static class Rotations
    {
        private const double Rad = Math.PI / 180.0;

        private static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion Axis(Vector3 axis, double degrees)
        {
            double len = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double s = len == 0 ? 0 : Math.Sin(degrees * Rad / 2) / len;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(degrees * Rad / 2));
        }

        internal static Quaternion FromEuler(Vector3 e)
        {
            Quaternion y = Axis(new Vector3(0, 1, 0), e.y), x = Axis(new Vector3(1, 0, 0), e.x), z = Axis(new Vector3(0, 0, 1), e.z);
            return Mul(Mul(y, x), z);
        }

        internal static Vector3 ToEuler(Quaternion q)
        {
            double sx = Math.Max(-1, Math.Min(1, 2 * (q.w * q.x - q.y * q.z)));
            double x = Math.Asin(sx);
            double y = Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y));
            double z = Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z));
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        private static float Degrees(double radians)
        {
            double d = radians / Rad % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        internal static Vector3 Rotate(Vector3 v, Vector3 axis, float degrees)
        {
            Quaternion q = Axis(axis, degrees);
            Quaternion r = Mul(Mul(q, new Quaternion(v.x, v.y, v.z, 0)), new Quaternion(-q.x, -q.y, -q.z, q.w));
            return new Vector3(r.x, r.y, r.z);
        }
    }
}
