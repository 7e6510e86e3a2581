// Stand-in for the XNA Framework 3.1 (headless, see README): Vector3.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Much of XNA's Vector3 is absent here, including addition, subtraction, Length, Normalize,
    /// equality and a ToString override.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        private static readonly Vector3 zero = new Vector3(0f, 0f, 0f);
        private static readonly Vector3 up = new Vector3(0f, 1f, 0f);
        private static readonly Vector3 forward = new Vector3(0f, 0f, -1f);

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3(Vector2 value, float z)
        {
            X = value.X;
            Y = value.Y;
            Z = z;
        }

        public static Vector3 Zero { get { return zero; } }
        public static Vector3 Up { get { return up; } }
        // Right-handed: forward is -Z.
        public static Vector3 Forward { get { return forward; } }

        // Row vector times matrix: (x, y, z, 1) * M.
        public static Vector3 Transform(Vector3 position, Matrix matrix)
        {
            return new Vector3(
                position.X * matrix.M11 + position.Y * matrix.M21 + position.Z * matrix.M31 + matrix.M41,
                position.X * matrix.M12 + position.Y * matrix.M22 + position.Z * matrix.M32 + matrix.M42,
                position.X * matrix.M13 + position.Y * matrix.M23 + position.Z * matrix.M33 + matrix.M43);
        }

        public static Vector3 operator *(Vector3 value, float scaleFactor)
        {
            return new Vector3(value.X * scaleFactor, value.Y * scaleFactor, value.Z * scaleFactor);
        }
    }
}
