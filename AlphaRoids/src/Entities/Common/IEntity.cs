/*
 * Exposes an object's radius, origin, position, alive flag, shield time, point value, offset and
 * target; only IsAlive, ShieldTime and CurrentTarget can be set through it.
 */
using Microsoft.Xna.Framework;

namespace AlphaRoids.Entities.Common
{
    public interface IEntity
    {
        float Radius { get; }
        Vector2 Origin { get; }
        Vector2 Position { get;}
        bool IsAlive {get; set; }
        double ShieldTime { get; set; }
        void Kill();
        int PointVal {get;}
        Vector2 OffsetLoc { get; }
        Vector2 CurrentTarget { get; set; }
    }
};
