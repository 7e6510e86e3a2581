// Stand-in for the XNA Framework 3.1 (headless, see README): Matrix.
using System;

namespace Microsoft.Xna.Framework
{
    // XNA convention: row vectors (v * M), translation in M41..M43, right-handed.
    public struct Matrix
    {
        /// <summary>
        /// This stub has no matrix operators, Multiply, Invert or CreateScale, unlike XNA, so
        /// matrices can only come from the shown factories and be read field by field.
        /// </summary>
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        private static readonly Matrix identity = new Matrix(
            1f, 0f, 0f, 0f,
            0f, 1f, 0f, 0f,
            0f, 0f, 1f, 0f,
            0f, 0f, 0f, 1f);

        /// <summary>
        /// Private here, while XNA's sixteen-value constructor is public.
        /// </summary>
        private Matrix(
            float m11, float m12, float m13, float m14,
            float m21, float m22, float m23, float m24,
            float m31, float m32, float m33, float m34,
            float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity { get { return identity; } }

        public static Matrix CreateTranslation(Vector3 position)
        {
            Matrix result = identity;
            result.M41 = position.X;
            result.M42 = position.Y;
            result.M43 = position.Z;
            return result;
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians);
            float s = (float)Math.Sin(radians);
            Matrix result = identity;
            result.M11 = c;
            result.M13 = -s;
            result.M31 = s;
            result.M33 = c;
            return result;
        }

        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians);
            float s = (float)Math.Sin(radians);
            Matrix result = identity;
            result.M11 = c;
            result.M12 = s;
            result.M21 = -s;
            result.M22 = c;
            return result;
        }

        // Right-handed view matrix: the camera looks down its local -Z axis.
        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            Vector3 zAxis = Normalize(new Vector3(
                cameraPosition.X - cameraTarget.X,
                cameraPosition.Y - cameraTarget.Y,
                cameraPosition.Z - cameraTarget.Z));
            Vector3 xAxis = Normalize(Cross(cameraUpVector, zAxis));
            Vector3 yAxis = Cross(zAxis, xAxis);

            Matrix result;
            result.M11 = xAxis.X; result.M12 = yAxis.X; result.M13 = zAxis.X; result.M14 = 0f;
            result.M21 = xAxis.Y; result.M22 = yAxis.Y; result.M23 = zAxis.Y; result.M24 = 0f;
            result.M31 = xAxis.Z; result.M32 = yAxis.Z; result.M33 = zAxis.Z; result.M34 = 0f;
            result.M41 = -Dot(xAxis, cameraPosition);
            result.M42 = -Dot(yAxis, cameraPosition);
            result.M43 = -Dot(zAxis, cameraPosition);
            result.M44 = 1f;
            return result;
        }

        // Right-handed projection: depth maps to 0..1, w = -z.
        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            if (fieldOfView <= 0f || fieldOfView >= MathHelper.Pi)
                throw new ArgumentOutOfRangeException("fieldOfView");
            if (nearPlaneDistance <= 0f)
                throw new ArgumentOutOfRangeException("nearPlaneDistance");
            if (farPlaneDistance <= 0f)
                throw new ArgumentOutOfRangeException("farPlaneDistance");
            if (nearPlaneDistance >= farPlaneDistance)
                throw new ArgumentOutOfRangeException("nearPlaneDistance");

            float yScale = 1f / (float)Math.Tan(fieldOfView * 0.5f);
            float xScale = yScale / aspectRatio;

            Matrix result = new Matrix();
            result.M11 = xScale;
            result.M22 = yScale;
            result.M33 = farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            result.M34 = -1f;
            result.M43 = nearPlaneDistance * farPlaneDistance / (nearPlaneDistance - farPlaneDistance);
            return result;
        }

        private static Vector3 Normalize(Vector3 v)
        {
            float inv = 1f / (float)Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z);
            return new Vector3(v.X * inv, v.Y * inv, v.Z * inv);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(
                a.Y * b.Z - a.Z * b.Y,
                a.Z * b.X - a.X * b.Z,
                a.X * b.Y - a.Y * b.X);
        }

        private static float Dot(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
    }
}
