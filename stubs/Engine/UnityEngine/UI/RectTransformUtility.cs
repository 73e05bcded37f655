// Stand-in for Unity's RectTransformUtility.
using System;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Screen space is taken as world space looking along +z (an overlay canvas; the camera is not
        // used): the screen point's ray is met with the rectangle's plane. False when the ray runs
        // along the plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(0f, 0f, 0f);
            Vector3 normal = Rotate(rect.rotation, new Vector3(0f, 0f, -1f));
            Vector3 point = rect.position;
            if (Math.Abs(normal.z) < 1e-6f)
            {
                return false;
            }
            // Plane: normal . (p - point) = 0, with p = (screenPoint.x, screenPoint.y, z).
            float z = point.z - (normal.x * (screenPoint.x - point.x) + normal.y * (screenPoint.y - point.y)) / normal.z;
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, z);
            return true;
        }

        private static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            // v + 2w (q x v) + 2 q x (q x v)
            float cx = q.y * v.z - q.z * v.y;
            float cy = q.z * v.x - q.x * v.z;
            float cz = q.x * v.y - q.y * v.x;
            float ccx = q.y * cz - q.z * cy;
            float ccy = q.z * cx - q.x * cz;
            float ccz = q.x * cy - q.y * cx;
            return new Vector3(v.x + 2f * (q.w * cx + ccx), v.y + 2f * (q.w * cy + ccy), v.z + 2f * (q.w * cz + ccz));
        }
    }
}
