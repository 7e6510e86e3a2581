/*
 * Declares FlashManager's protected state: an elapsed time counter, the flash colour, a Countdown
 * named Duration and a FadeOut technique.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace AlphaRoids.SubSystems.UI_Systems
{
    #region _ ( class FlashManager ) _
    // =============================================
    //              class FlashManager
    // =============================================
    partial class FlashManager
    {
        protected double Elapsed;
        protected Color FlashColor;
        protected QualityAssurance.Countdown Duration;
        protected FXTechniques.FadeOut FadeOut;
    }
    #endregion _ ( class FlashManager ) _
}
