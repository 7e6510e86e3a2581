/*
 * Draws outlined shapes for debugging. CreateSquare stores four corners per shape, ClearVectors
 * empties the list, and RenderSquarePrimitive draws every stored shape's sides as stretched
 * one-pixel sprites into a batch the caller has already begun. Thickness and Colour are read at
 * draw time, so changing either restyles every stored shape.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace AlphaRoids.Debugging
{
    #region _ ( class BasicPrimitives ) _
    // =============================================
    //              class BasicPrimitives
    // =============================================
    public class BasicPrimitives
    {
        #region _ ( Public Properties ) _
        /// <summary>
        /// Captured once at construction.
        /// </summary>
        public Viewport Screen { get; private set; }
        /// <summary>
        /// Width of the lines in pixels.
        /// </summary>
        public float Thickness { get; set; }
        public Color Colour { get; set; }
        #endregion _ ( Public Properties ) _
        #region _ ( Construction ) _
        public BasicPrimitives(GraphicsDevice graphicsDevice)
        {
            Screen = graphicsDevice.Viewport;
            lVec2 = new System.Collections.Generic.List<Vector2[]>();
            Thickness = 1f;
            Colour = Color.White;

            // A 1 by 1 white texture that every line stretches, so Colour can tint it to any
            // colour.
            BlankPixel = new Texture2D(graphicsDevice, 1, 1);
            BlankPixel.SetData(new[] { Color.White });
        }
        #endregion _ ( Construction ) _
        #region _ ( Public Methods ) _
        public void ClearVectors()
        {
            lVec2.Clear();
        }

        /// <summary>
        /// Adds a square from two opposite corners.
        /// </summary>
        public void CreateSquare(Vector2 TopLeft, Vector2 BottomRight)
        {
            // Corners go clockwise on screen from the top left, so consecutive entries, with the
            // last wrapping back to the first, form the four sides.
            lVec2.Add(new Vector2[] { TopLeft, new Vector2(BottomRight.X, TopLeft.Y), BottomRight, new Vector2(TopLeft.X, BottomRight.Y) });
        }

        /// <summary>
        /// Draws each side of every shape as a line of BlankPixel, stretched to the side's length
        /// and Thickness wide. The batch must already be begun.
        /// </summary>
        public void RenderSquarePrimitive(SpriteBatch batch)
        {
            foreach (Vector2[] shape in lVec2)
            {
                for (int i = 0; i < shape.Length; i++)
                {
                    Vector2 start = shape[i];
                    Vector2 side = shape[(i + 1) % shape.Length] - start;
                    float angle = (float)System.Math.Atan2(side.Y, side.X);

                    // An origin of (0, 0.5) centres the line's thickness on the path, and the X
                    // scale stretches the pixel to the side's length. For example, a side from
                    // (0,0) to (10,0) gives angle 0 and scale (10, Thickness).
                    batch.Draw(BlankPixel, start, null, Colour, angle, new Vector2(0f, 0.5f),
                               new Vector2(side.Length(), Thickness), SpriteEffects.None, 0f);
                }
            }
        }
        #endregion _ ( Public Methods ) _
        #region _ ( Protected Members ) _
        /// <summary>
        /// One array of corners per stored shape.
        /// </summary>
        protected System.Collections.Generic.List<Vector2[]> lVec2;
        protected Texture2D BlankPixel;
        #endregion _ ( Protected Members ) _
    }
    #endregion _ ( class BasicPrimitives ) _
}
