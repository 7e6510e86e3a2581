namespace AlphaRoids.SubSystems.QualityAssurance
{
    /// <summary>
    /// Tracks the length of a screen flash (FlashManager.Duration).
    /// </summary>
    public class Countdown
    {
    }
}
