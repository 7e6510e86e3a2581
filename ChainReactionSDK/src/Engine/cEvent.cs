/*
 * One keyframe of a visual design, read from the attributes of an event element. It holds the
 * percent of life it applies at, width and height scale percents, and an RGBA colour. cParticle
 * interpolates size and colour linearly between two neighbouring keyframes.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using System.Xml;

namespace ChainReactionSDK.Engine
{
    public class cEvent
    {
        int _percent;
        int _scaleW;
        int _scaleH;
        Vector4 _colour;

        public int Percent { get { return _percent; } set { _percent = value; } }
        public int ScaleW { get { return _scaleW; } set { _scaleW = value; } }
        public int ScaleH { get { return _scaleH; } set { _scaleH = value; } }
        public Vector4 Colour { get { return _colour; } set { _colour = value; } }

        /// <summary>
        /// Attributes may come in any order, and any that are missing stay 0. With no attributes at
        /// all the colour stays the default zero vector. Malformed numbers throw from Parse, and
        /// the reader is left on an attribute, not on the element.
        /// </summary>
        public cEvent(XmlTextReader reader)
        {
            if (reader.HasAttributes)
            {
                // The chained assignment sets all four colour components to 0.
                float r, g, b, a = r = g = b = 0.0f;
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    if (reader.Name == "percent") { _percent = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "scaleW") { _scaleW = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "scaleH") { _scaleH = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "r") { r = float.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "g") { g = float.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "b") { b = float.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "a") { a = float.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                }
                // Nothing clamps the components. cParticle passes this colour to the Vector4 Color
                // constructor, which takes each component on a 0 to 1 scale.
                _colour = new Vector4(r, g, b, a);
            }
        }
    }
}
