/*
 * Control modes with fixed numeric values; no member has the value 2.
 */
namespace AlphaRoids.Entities
{
    public enum ControlType
    {
        DualStick = 0,
        SingleShot = 1,

        ShootUp = 3,
        ShootRight = 4,
        BossMode = 5,
    }
}
