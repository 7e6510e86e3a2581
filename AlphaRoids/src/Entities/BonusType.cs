/*
 * Lists five bonus kinds numbered 0 to 4, so the default value is WBeam.
 */
namespace AlphaRoids.Entities
{
    public enum BonusType
    {
        WBeam = 0,
        Bomb = 1,
        Life = 2,
        Upgrade = 3,
        Hyper = 4
    }
}
