/*
 * Shows short-lived text pop-ups from a pool of five FadingText items that are created in advance.
 * Each ShowMessage overload fills in the default font, scales and time, then takes the first free
 * item, configures and starts it, and appends it to the active list; if no item is free, the
 * message is dropped. With Multi off, as set here, only the oldest active item is updated and
 * drawn, so messages play one at a time in the order they were added. Update returns an item to
 * the free list once it reports that it is no longer Started, and the Override variants clear the
 * pool first so that the new text shows at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using AlphaRoids;

namespace AlphaRoids.Entities.Common
{
    public class PopUpManager : Pool<FadingText>
    {
        /// <summary>
        /// Defaults used by the shorter overloads: text scales between 0.5 and 1 over 0.75 seconds,
        /// using this font.
        /// </summary>
        public SpriteFont BaseFont;
        public float BaseMaxScale = 1f;
        public float BaseMinScale = 0.5f;
        public float BaseTime = 0.75f;

        public PopUpManager(Game game, SpriteFont Font)
            : base(game, 5)
        {
            // Turns the pool into a queue: later items are neither updated nor drawn until they
            // reach index 0.
            Multi = false;
            BaseFont = Font;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            // The loop runs backwards because KillItem removes index i, which would shift entries
            // that have not been visited yet.
            for (int i = ActiveList.Count - 1; i >= 0; i--)
            {
                if (Multi || i == 0)
                    ActiveList[i].Update(gameTime);
                if (!ActiveList[i].Started)
                {
                    // Reset runs before the item goes back to the free list.
                    ActiveList[i].Reset();
                    KillItem(i);
                }
            }

            base.Update(gameTime);
        }

        public void Draw(SpriteBatch batch)
        {
            for (int i = 0; i < ActiveList.Count; i++)
            {
                if (Multi || i == 0)
                    ActiveList[i].Draw(batch);
                if (!Multi)
                    break;
            }
        }

        public void ShowMessage(string Text, Vector2 Location)
        {
            ShowMessage(Text, Location, Color.White, BaseFont, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessageOverride(string Text, Vector2 Location)
        {
            // Moves every active item back to the free list without calling Reset; the next
            // ShowMessage reconfigures the one it reuses.
            ClearPool();
            ShowMessage(Text, Location, Color.White, BaseFont, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessage(string Text, Vector2 Location, Color TextColor)
        {
            ShowMessage(Text, Location, TextColor, BaseFont, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessageOverride(string Text, Vector2 Location, Color TextColor)
        {
            ClearPool();
            ShowMessage(Text, Location, TextColor, BaseFont, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessage(string Text, Vector2 Location, Color TextColor, SpriteFont Font)
        {
            ShowMessage(Text, Location, TextColor, Font, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessageOverride(string Text, Vector2 Location, Color TextColor, SpriteFont Font)
        {
            ClearPool();
            ShowMessage(Text, Location, TextColor, Font, BaseMinScale, BaseMaxScale, BaseTime);
        }

        public void ShowMessage(string Text, Vector2 Location, Color TextColor, SpriteFont Font, float MinScale, float MaxScale, double MaxTime)
        {
            // When set, every call behaves like an Override variant.
            if (AlwaysOverride)
                ClearPool();

            // With all five items active, the message is ignored.
            if (DeadList.Count > 0)
            {
                DeadList[0].Position = Location;
                DeadList[0].SetValues(Font, MinScale, MaxScale, MaxTime);
                DeadList[0].Start(Text, Location, TextColor);
                // Appending puts the new text behind any message already showing, so it waits its
                // turn.
                ActiveList.Add(DeadList[0]);
                DeadList.RemoveAt(0);
            }
        }

        public void ShowMessageOverride(string Text, Vector2 Location, Color TextColor, SpriteFont Font, float MinScale, float MaxScale, double MaxTime)
        {
            ClearPool();
            ShowMessage(Text, Location, TextColor, Font, MinScale, MaxScale, MaxTime);
        }

        /// <summary>
        /// Called from the Pool constructor, which runs before this constructor assigns BaseFont,
        /// so the items are built while BaseFont is still unassigned. Each ShowMessage passes its
        /// font through SetValues. The capacity of 5 creates five items.
        /// </summary>
        protected override void PreFillPool()
        {
            for (int i = 0; i < DeadList.Capacity; i++)
                DeadList.Add(new FadingText(Game, BaseFont));
        }
    }
}
