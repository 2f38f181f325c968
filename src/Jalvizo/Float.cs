/*
 * Tolerance checks: two floats match when their difference is under margin, two vectors when their
 * distance is.
 */
using UnityEngine;

namespace Jalvizo
{
    public static class Float
    {
        public static bool Equals(float a, float b, float margin = 0.0000001f)
        {
            return Mathf.Abs(a - b) < margin;
        }
        
        public static bool VectorEquals(Vector3 a, Vector3 b, float margin = 0.0001f)
        {
            return Vector3.Distance(a, b) < margin;
        }
    }
}
