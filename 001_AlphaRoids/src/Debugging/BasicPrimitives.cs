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
        /// Viewport the primitives are drawn in. Only this class can set it.
        /// </summary>
        public Viewport Screen { get; private set; }
        #endregion _ ( Public Properties ) _
        #region _ ( Protected Members ) _
        /// <summary>
        /// Each entry holds the points of one shape, such as the play-area square built by
        /// CreateSquare.
        /// </summary>
        protected System.Collections.Generic.List<Vector2[]> lVec2;
        protected Texture2D BlankPixel;
        #endregion _ ( Protected Members ) _
    }
    #endregion _ ( class BasicPrimitives ) _
}
