// Stand-in for the Unity engine's maths types: only the members that the game's scripts call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>
        /// Turns a towards b as directions from the origin while the length moves evenly between
        /// theirs; t is clamped to 0..1.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            float length = lengthA + (lengthB - lengthA) * t;
            if (lengthA == 0 || lengthB == 0)
                return a * (1 - t) + b * t;
            Vector3 dirA = a * (1 / lengthA), dirB = b * (1 / lengthB);
            double angle = Math.Acos(Math.Clamp(dirA.x * dirB.x + dirA.y * dirB.y + dirA.z * dirB.z, -1f, 1f));
            double sin = Math.Sin(angle);
            if (sin < 1e-6)
                return a * (1 - t) + b * t;
            Vector3 dir = dirA * (float)(Math.Sin((1 - t) * angle) / sin) + dirB * (float)(Math.Sin(t * angle) / sin);
            return dir * length;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// A default struct with no components, unlike Unity, whose identity is the rotation (0, 0,
        /// 0, 1).
        /// </summary>
        public static Quaternion identity = new Quaternion();
    }

    /// <summary>Nothing is rendered, so a matrix holds nothing.</summary>
    public struct Matrix4x4
    {
        /// <summary>
        /// Ignores every argument and returns an empty matrix, unlike Unity, which builds the
        /// translation, rotation and scale matrix; assigning it to GUI.matrix changes nothing here.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            return new Matrix4x4();
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return "(x:" + (x + 0f) + ", y:" + (y + 0f) + ", width:" + width + ", height:" + height + ")";
        }
    }

    public static class Mathf
    {
        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Random
    {
        static System.Random random_ = new System.Random();

        /// <summary>An int from min to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return random_.Next(min, max);
        }
    }
}
