namespace AlphaRoids.Entities.Common
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    // This interface is extremely generic, can be applied to pretty much any
    // Singleton that processes some kind of array or list of something.
    public interface IManager
    {
        void ResetGame();
        void SpawnLevel();
        /// <summary>
        /// CamLoc is the camera position; Multi is true when more than one player is active.
        /// </summary>
        void Update(GameTime gt, Vector2 CamLoc, bool Multi);
        /// <summary>
        /// CamScale is the camera zoom applied when drawing.
        /// </summary>
        void Draw(SpriteBatch batch, Vector2 CamLoc, float CamScale);
        Rectangle Bounds { get; set; }
        bool Initialized { get; }
        /// <summary>
        /// Target and TargetTwo hold a position for each of up to two players.
        /// </summary>
        Vector2 Target { get; set; }
        Vector2 TargetTwo { get; set; }
        /// <summary>
        /// Read-only flag an implementation raises when its level is finished.
        /// </summary>
        bool LevelUp { get; }
        Bullets BulletManager { get; set; }
        /// <summary>
        /// Exposed as IEnumerable so callers can walk the entities, for collision tests, without
        /// changing the collection through this interface.
        /// </summary>
        IEnumerable<IEntity> Entities { get; }
        bool Fired { get; }
        bool EasyMode { get; set; }
        int CurrentLevel { get; }
    }
}
