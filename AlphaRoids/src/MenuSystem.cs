/*
 * Keeps named menus and a title, and sends drawing, selection and value changes to whichever menu
 * CurrentMenu names, as long as that menu is Active. The system owns the selected row: Update
 * copies SelectedIndex into the current menu, lets Menu.Update wrap it, and copies the wrapped
 * result back, so input code can step SelectedIndex freely between frames. ChangeVal and
 * ActivateItem then act on the current menu's item at that index.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlphaRoids
{
    internal class MenuSystem : GameComponent
    {
        public Dictionary<string, Menu> Menus;
        private string TitleName;
        public bool ShowMenus = false;
        public bool ShowTitle = true;
        public string CurrentMenu;
        public Vector2 TitleLoc
        {
            get
            {
                var view = Game.GraphicsDevice.Viewport;
                // The title is centred horizontally and sits at the top edge of the title safe
                // area.
                return new Vector2((view.Width/2) - Font.MeasureString(TitleName).X/2f,Game.GraphicsDevice.Viewport.TitleSafeArea.Y);
            }
        }
        public SpriteFont Font;
        public int SelectedIndex;
        public float LastChange;
        private Menu Current;
        public MenuSystem(Game game, string Title)
            : base(game)
        {
            TitleName = Title;
            Menus = new Dictionary<string, Menu>();
        }

        public void AddMenu(Menu menu)
        {
            // Each added menu is centred horizontally a quarter of the way down plus 100 pixels;
            // on a 1280x720 viewport that is (640, 280).
            menu.Location = new Vector2(Game.GraphicsDevice.Viewport.Width / 2,
                                               (Game.GraphicsDevice.Viewport.Height / 4)  + 100);
            // Menu names are dictionary keys, so adding a second menu with the same Name throws.
            Menus.Add(menu.Name, menu);
        }

        public void Draw(SpriteBatch batch)
        {
            if (ShowTitle)
            {
                batch.DrawString(Font,TitleName,TitleLoc,Color.AliceBlue);
            }
            if (ShowMenus && Menus.TryGetValue(CurrentMenu, out Current))
            {
                if (Current.Active)
                {
                    Current.Draw(batch);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            if(ShowMenus && Menus.TryGetValue(CurrentMenu,out Current))
            {
                if (Current.Active)
                {
                    Current.SelectedIndex = SelectedIndex;
                    Current.Update(gameTime);
                    SelectedIndex = Current.SelectedIndex;
                }
            }
            base.Update(gameTime);
        }

        public void ChangeVal(int amount)
        {
            if (ShowMenus && Menus.TryGetValue(CurrentMenu,out Current))
            {
                if (Current.Active)
                {
                    // Values wrap between MinVal and MaxVal: with MinVal 0 and MaxVal 1, adding 1
                    // to 1 gives 2, which wraps to 0, and subtracting 1 from 0 gives -1, which
                    // wraps to 1.
                    Current.Items[SelectedIndex].Value += amount;
                    if (Current.Items[SelectedIndex].Value > Current.Items[SelectedIndex].MaxVal)
                    {
                        Current.Items[SelectedIndex].Value = Current.Items[SelectedIndex].MinVal;
                    }
                    if (Current.Items[SelectedIndex].Value < Current.Items[SelectedIndex].MinVal)
                    {
                        Current.Items[SelectedIndex].Value = Current.Items[SelectedIndex].MaxVal;
                    }
                }
            }
        }

        public string ActivateItem()
        {
            // Unlike Update and ChangeVal, this does not check ShowMenus, only that the current
            // menu exists and is Active.
            if (Menus.TryGetValue(CurrentMenu,out Current))
            {
                if (Current.Active)
                {
                    if (Current.Items[SelectedIndex].StringVal)
                    {

                        // Activating a string item steps its choice by one; no range check happens
                        // here.
                        Current.Items[SelectedIndex].SelectedIndex++;
                    }
                    // The caller branches on the returned item name; an empty string means no
                    // active menu was found.
                    return Current.Items[SelectedIndex].Name;
                }
            }
            return "";
        }
    }
}
