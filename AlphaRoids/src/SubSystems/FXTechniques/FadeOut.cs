namespace AlphaRoids.SubSystems.FXTechniques
{
    /// <summary>
    /// Fades a screen flash's alpha (FlashManager.FadeOut).
    /// </summary>
    public class FadeOut
    {
    }
}
