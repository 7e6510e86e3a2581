/*
 * Holds a string with a screen position and a colour that defaults to white; Str returns an empty
 * string instead of a null one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids.SubSystems.HighScores
{
    public class Text
    {
        public Vector2 Pos;
        public Color Color = Color.White;
        private string str;

        /// <summary>
        /// This overload keeps Color at its white default.
        /// </summary>
        public Text(Vector2 p, string s)
        {
            this.Pos = p;
            str = s;
        }
        public Text(Vector2 p, string s, Color c)
        {
            this.Pos = p;
            this.str = s;
            this.Color = c;
        }
        public string Str
        {
            get
            {
                if (!String.IsNullOrEmpty(str))
                {
                    return str;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                str = value;
            }
        }
    }
}
