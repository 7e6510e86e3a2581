/*
 * Names six baddy kinds numbered 1 to 6, leaving 0 without a member.
 */
namespace AlphaRoids.Baddies
{
    enum BaddyTypes
    {
        ChasCent = 1,
        Poundier = 2,
        DollarShip = 3,
        Pewro = 4,
        Peezor = 5,
        Penchant = 6
    }
}
