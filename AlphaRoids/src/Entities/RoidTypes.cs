/*
 * Three sizes numbered 0 to 2, then UFO and UFOSmall at 10 and 11.
 */
namespace AlphaRoids.Entities
{
    public enum RoidTypes
    {
        Small = 0,
        Medium = 1,
        Large = 2,
        UFO = 10,
        UFOSmall = 11
    }
}
