using UnityEngine;

namespace NordeRex
{
    public static class Geometry
    {
        /// <summary>
        /// Whether the segments _A1-_A2 and _B1-_B2 cross on the ground plane (x, z); _Intersection
        /// is the crossing point on the first segment, or Vector3.zero when they don't cross.
        /// </summary>
        public static bool AreLineSegmentsCrossing(Vector3 _A1, Vector3 _A2, Vector3 _B1, Vector3 _B2, out Vector3 _Intersection)
        {
            _Intersection = Vector3.zero;

            Vector2 l_A = _A2.ToVector2() - _A1.ToVector2();
            Vector2 l_B = _B2.ToVector2() - _B1.ToVector2();
            Vector2 l_Start = _B1.ToVector2() - _A1.ToVector2();

            float l_Cross = l_A.x * l_B.y - l_A.y * l_B.x;
            // Parallel segments never cross at a single point.
            if (Mathf.Abs(l_Cross) < 0.000001f) { return false; }

            float l_OnA = (l_Start.x * l_B.y - l_Start.y * l_B.x) / l_Cross;
            float l_OnB = (l_Start.x * l_A.y - l_Start.y * l_A.x) / l_Cross;
            if (l_OnA < 0f || l_OnA > 1f || l_OnB < 0f || l_OnB > 1f) { return false; }

            _Intersection = _A1 + (_A2 - _A1) * l_OnA;
            return true;
        }

        /// <summary>
        /// Where the ray from _LinePoint along _LineDirection meets the plane through _PlanePoint with
        /// normal _PlaneNormal; Vector3.zero and false when the ray is parallel to it or points away.
        /// </summary>
        public static bool LinePlaneIntersection(out Vector3 _Intersection, Vector3 _LinePoint, Vector3 _LineDirection, Vector3 _PlaneNormal, Vector3 _PlanePoint)
        {
            _Intersection = Vector3.zero;

            float l_Facing = Vector3.Dot(_LineDirection, _PlaneNormal);
            if (Mathf.Abs(l_Facing) < 0.000001f) { return false; }

            float l_Distance = Vector3.Dot(_PlanePoint - _LinePoint, _PlaneNormal) / l_Facing;
            if (l_Distance < 0f) { return false; }

            _Intersection = _LinePoint + _LineDirection * l_Distance;
            return true;
        }
    }
}
