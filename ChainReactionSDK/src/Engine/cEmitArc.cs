/*
 * Builds an emit arc from one text line that holds four labelled, bracketed two-number vectors:
 * position, velocity, emit range and arc range. Emit triggers read the arc to aim new particles
 * and to spread their speed and position.
 */
using System.Globalization;
using Microsoft.Xna.Framework;

namespace ChainReactionSDK.Engine
{
    internal class cEmitArc
    {
        Vector2 _position;
        Vector2 _velocity;
        Vector2 _emitRange;
        Vector2 _arcRange;

        public Vector2 Position { get { return _position; } set { _position = value; } }
        public Vector2 Velocity { get { return _velocity; } set { _velocity = value; } }
        public Vector2 EmitRange { get { return _emitRange; } set { _emitRange = value; } }
        public Vector2 ArcRange { get { return _arcRange; } set { _arcRange = value; } }

        public cEmitArc(string s)
        {
            _position = parseVector2(getEnclosedBracketsAfter("Position: ", s));
            _velocity = parseVector2(getEnclosedBracketsAfter("Velocity: ", s));
            _emitRange = parseVector2(getEnclosedBracketsAfter("Emit Range: ", s));
            _arcRange = parseVector2(getEnclosedBracketsAfter("Arc Range: ", s));
        }

        /// <summary>
        /// Splits on commas and drops the first two characters of the first two parts. For example,
        /// "X:1.5,Y:-2" gives 1.5 and -2. Any parts after the second are ignored, and fewer than
        /// two parts throw.
        /// </summary>
        private Vector2 parseVector2(string s)
        {
            string[] split = s.Split(",".ToCharArray());
            split[0] = split[0].Substring(2);
            split[1] = split[1].Substring(2);
            // Invariant culture makes "." the decimal point whatever the machine's locale is.
            return new Vector2(float.Parse(split[0], CultureInfo.InvariantCulture.NumberFormat), float.Parse(split[1], CultureInfo.InvariantCulture.NumberFormat));
        }

        /// <summary>
        /// s is the label and value is the full text. Reading starts one character past the label,
        /// skipping the opening bracket, and stops at the first "]" or at the end. If the label is
        /// missing, IndexOf gives -1, so reading starts at index s.Length.
        /// </summary>
        private string getEnclosedBracketsAfter(string s, string value)
        {
            int point = value.IndexOf(s) + s.Length + 1;
            string returnString = "";

            for (int i = point; i < value.Length; i++)
            {
                string character = "" + value[i];
                if (character == "]")
                    return returnString;
                returnString += character;
            }

            return returnString;
        }
    }
}
