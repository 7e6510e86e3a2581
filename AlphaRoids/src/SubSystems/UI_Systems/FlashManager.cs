/*
 * Manages up to three ScreenFlash overlays through the shared pool, with all three created in
 * advance. NewFlash takes the first free flash, resets it, sets its colour and starts it; if all
 * three are in use, the request is ignored. Because Multi keeps its default of true from Pool,
 * every active flash advances each frame. Update returns a flash to the free list once it is no
 * longer Enabled.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace AlphaRoids.SubSystems.UI_Systems
{
    partial class FlashManager:Pool<ScreenFlash>
    {
        /// <summary>
        /// The capacity of 3 limits this to three flashes at the same time.
        /// </summary>
        public FlashManager(Game game) : base(game, 3) { }

        protected override void PreFillPool()
        {
            for (int i = 0; i < DeadList.Capacity; i++)
                DeadList.Add(new ScreenFlash(Game));
        }

        public void NewFlash(Color colour)
        {
            if (AlwaysOverride)
                ClearPool();

            if (DeadList.Count > 0)
            {
                // Reset runs before SetColor and FlashScreen so that a reused flash starts fresh.
                DeadList[0].Reset();
                DeadList[0].SetColor(colour);
                DeadList[0].FlashScreen();
                ActiveList.Add(DeadList[0]);
                DeadList.RemoveAt(0);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // The loop runs backwards because KillItem removes index i, which shifts the entries
            // after it.
            for (int i = ActiveList.Count - 1; i >= 0; i--)
            {
                if (Multi || i == 0)
                    ActiveList[i].Update(gameTime);
                if (!ActiveList[i].Enabled)
                {
                    ActiveList[i].Reset();
                    KillItem(i);
                }
            }
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch batch)
        {
            // With Multi off this loop breaks after its first pass, index 0, the flash that
            // Update advances; with Multi on every flash draws, the newest last.
            for (int i = 0; i < ActiveList.Count; i++)
            {
                if (Multi || i == 0)
                    ActiveList[i].Draw(batch);
                if (!Multi)
                    break;
            }
        }
    }
}
