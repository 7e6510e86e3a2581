// Stand-in for the XNA Framework 3.1 (headless, see README): Vector2.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only part of XNA's Vector2 is here: UnitY, Lerp, static Normalize, float-first
    /// multiplication and component-wise multiply or divide are absent.
    /// </summary>
    public struct Vector2
    {
        public float X;
        public float Y;

        private static readonly Vector2 zero = new Vector2(0f, 0f);
        private static readonly Vector2 one = new Vector2(1f, 1f);
        private static readonly Vector2 unitX = new Vector2(1f, 0f);

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero { get { return zero; } }
        public static Vector2 One { get { return one; } }
        public static Vector2 UnitX { get { return unitX; } }

        public float Length()
        {
            return (float)Math.Sqrt(X * X + Y * Y);
        }

        // As in XNA, a zero vector becomes (NaN, NaN).
        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(X * X + Y * Y);
            X *= inv;
            Y *= inv;
        }

        public static float Distance(Vector2 value1, Vector2 value2)
        {
            float dx = value1.X - value2.X;
            float dy = value1.Y - value2.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static float Dot(Vector2 value1, Vector2 value2)
        {
            return value1.X * value2.X + value1.Y * value2.Y;
        }

        // Row vector times matrix: (x, y, 0, 1) * M.
        public static Vector2 Transform(Vector2 position, Matrix matrix)
        {
            return new Vector2(
                position.X * matrix.M11 + position.Y * matrix.M21 + matrix.M41,
                position.X * matrix.M12 + position.Y * matrix.M22 + matrix.M42);
        }

        public static Vector2 operator -(Vector2 value)
        {
            return new Vector2(-value.X, -value.Y);
        }

        public static Vector2 operator +(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X + value2.X, value1.Y + value2.Y);
        }

        public static Vector2 operator -(Vector2 value1, Vector2 value2)
        {
            return new Vector2(value1.X - value2.X, value1.Y - value2.Y);
        }

        public static Vector2 operator *(Vector2 value, float scaleFactor)
        {
            return new Vector2(value.X * scaleFactor, value.Y * scaleFactor);
        }

        public static Vector2 operator /(Vector2 value, float divider)
        {
            float inv = 1f / divider;
            return new Vector2(value.X * inv, value.Y * inv);
        }

        public static bool operator ==(Vector2 value1, Vector2 value2)
        {
            return value1.X == value2.X && value1.Y == value2.Y;
        }

        public static bool operator !=(Vector2 value1, Vector2 value2)
        {
            return value1.X != value2.X || value1.Y != value2.Y;
        }

        /// <summary>
        /// ToString is not overridden here, so it gives the type name rather than XNA's {X:… Y:…}
        /// text.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Vector2 && this == (Vector2)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() + Y.GetHashCode();
        }
    }
}
