// Stand-in for the XNA Framework 3.1 (headless, see README): Color.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    // In XNA 3.1 Color lives in Microsoft.Xna.Framework.Graphics. Default value is transparent black.
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        /// <summary>
        /// Private in this stub, whereas XNA 3.1 makes its byte constructors public, so code here
        /// can only build a Color from a Vector4 or take a named color.
        /// </summary>
        private Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        // Components are clamped to 0..1 and scaled to 0..255 with rounding; NaN gives 0.
        public Color(Vector4 vector)
        {
            r = PackUNorm(vector.X);
            g = PackUNorm(vector.Y);
            b = PackUNorm(vector.Z);
            a = PackUNorm(vector.W);
        }

        public byte R { get { return r; } set { r = value; } }
        public byte G { get { return g; } set { g = value; } }
        public byte B { get { return b; } set { b = value; } }
        public byte A { get { return a; } set { a = value; } }

        /// <summary>
        /// Only a small subset of XNA's named colors is defined in this stub.
        /// </summary>
        public static Color AliceBlue { get { return new Color(240, 248, 255, 255); } }
        public static Color Aquamarine { get { return new Color(127, 255, 212, 255); } }
        public static Color Azure { get { return new Color(240, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color Coral { get { return new Color(255, 127, 80, 255); } }
        public static Color Cyan { get { return new Color(0, 255, 255, 255); } }
        public static Color DarkRed { get { return new Color(139, 0, 0, 255); } }
        public static Color ForestGreen { get { return new Color(34, 139, 34, 255); } }
        public static Color Fuchsia { get { return new Color(255, 0, 255, 255); } }
        public static Color Goldenrod { get { return new Color(218, 165, 32, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color GreenYellow { get { return new Color(173, 255, 47, 255); } }
        public static Color Honeydew { get { return new Color(240, 255, 240, 255); } }
        public static Color HotPink { get { return new Color(255, 105, 180, 255); } }
        public static Color LightGoldenrodYellow { get { return new Color(250, 250, 210, 255); } }
        public static Color LightSkyBlue { get { return new Color(135, 206, 250, 255); } }
        public static Color LightSteelBlue { get { return new Color(176, 196, 222, 255); } }
        public static Color Magenta { get { return new Color(255, 0, 255, 255); } }
        public static Color MediumSeaGreen { get { return new Color(60, 179, 113, 255); } }
        public static Color Orange { get { return new Color(255, 165, 0, 255); } }
        public static Color Orchid { get { return new Color(218, 112, 214, 255); } }
        public static Color PapayaWhip { get { return new Color(255, 239, 213, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color SkyBlue { get { return new Color(135, 206, 235, 255); } }
        public static Color Tomato { get { return new Color(255, 99, 71, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0, 255); } }

        private static byte PackUNorm(float value)
        {
            value *= 255f;
            if (float.IsNaN(value))
                return 0;
            if (value < 0f)
                return 0;
            if (value > 255f)
                return 255;
            return (byte)Math.Round((double)value);
        }
    }
}
