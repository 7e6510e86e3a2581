/*
 * Holds one titled list of items and draws it centred on Location, highlighting the selected row
 * and showing each item's number, ON/OFF toggle or string choice after its name. Update keeps
 * SelectedIndex in range by wrapping it, and re-sorts the items by ItemNumber whenever their count
 * has changed since the last Update, so items can be added in any order. Draw expects
 * SelectedIndex to be a valid index, which Update gives it for a non-empty list, so Update should
 * run before Draw.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlphaRoids
{
    public class Menu
    {
        public List<MenuItem> Items;
        public string Name;
        public int SelectedIndex;
        public SpriteFont Font;
        public Color MainColor;
        public Color SelectedColor;
        public bool Active;
        public Vector2 Location;
        public delegate int Del(MenuItem x, MenuItem y);
        /// <summary>
        /// Item count at the last sort; it starts at 0 from the empty list, so the first Update
        /// after items are added sorts them.
        /// </summary>
        private int LastCount;
        private readonly Game GameInstance;
        public Menu(Game game)
        {
            GameInstance = game;
            Items = new List<MenuItem>();
            LastCount = Items.Count;
        }

        public void Draw(SpriteBatch batch)
        {
            var loc = Location;
            // The title sits two lines above Location, centred by using half its measured size as
            // the origin, and is drawn at 1.5 scale.
            loc.Y -= Font.LineSpacing*2;
            batch.DrawString(Font,Name,loc,MainColor,0f,Font.MeasureString(Name)/2f,1.5f,SpriteEffects.None,0);
            // Now Put The Items To Draw
            for (var i = 0; i < Items.Count; i++)
            {
                loc = Location;
                // Rows step down one line each, starting 6 pixels below Location; with LineSpacing
                // 20 the third row (i = 2) lands at Location.Y + 46.
                loc.Y += (Font.LineSpacing*i) + 6;
                // Shifting left by half the measured width centres each name on Location.X.
                loc.X -= Font.MeasureString(Items[i].Name).X/2;
                if (i == SelectedIndex)
                {
                    batch.DrawString(Font,Items[i].Name,loc,SelectedColor);
                }
                else
                {
                    batch.DrawString(Font, Items[i].Name, loc, MainColor);
                }
            	
                // A MaxVal above 0 marks a numeric item: a MaxVal of exactly 1 shows as OFF for 0
                // and ON for anything else, and a larger MaxVal shows the number itself.
                if (Items[i].MaxVal > 0)
                {
                    var MainVal = Items[i].Value;
                    var MaxVal = Items[i].MaxVal;
                    // The value text starts right after the name's measured width.
                    loc.X += Font.MeasureString(Items[i].Name).X;

                    if (MaxVal > 1)
                    {
                        batch.DrawString(Font, ": " + MainVal, loc, ( i == SelectedIndex) ? SelectedColor : MainColor);
                    }
                    else
                    {
                        if (MainVal == 0)
                        {
                            batch.DrawString(Font, ": OFF", loc, (i == SelectedIndex) ? SelectedColor : MainColor);
                        }
                        else
                        {
                            batch.DrawString(Font, ": ON", loc, (i == SelectedIndex) ? SelectedColor : MainColor);
                        }
                    }
                }
                // String items show their current SelectedItem after the name in the same colour
                // as the row.
                if (Items[i].StringVal)
                {
                    loc.X += Font.MeasureString(Items[i].Name).X;
                    var val = Items[i].SelectedItem;
                    batch.DrawString(Font,": " + val,loc,(i == SelectedIndex) ? SelectedColor : MainColor);
                    
                }
           } 
            if (Items[SelectedIndex] != null)
            {
                if (!string.IsNullOrEmpty(Items[SelectedIndex].HelpText))
                {
                    var view = GameInstance.GraphicsDevice.Viewport;
                    // Help text for the selected item is centred horizontally, one line up from
                    // the bottom of the title safe area.
                    loc.Y = view.TitleSafeArea.Bottom - Font.LineSpacing;
                    loc.X = GameInstance.GraphicsDevice.Viewport.Width/2;
                    batch.DrawString(Font,Items[SelectedIndex].HelpText,loc,SelectedColor,0f,Font.MeasureString(Items[SelectedIndex].HelpText)/2f,1f,SpriteEffects.None,0);
                }
            }
        }

        public void Update(GameTime gt)
        {
            // Wrapping lets callers just add or subtract one: with 4 items, an index of 4 becomes
            // 0 and -1 becomes 3.
            if (SelectedIndex >= Items.Count)
            {
                SelectedIndex = 0;
            }
            if (SelectedIndex < 0)
            {
                SelectedIndex = Items.Count-1;
            }

            // Sorting only on a count change avoids re-sorting every frame; reordering without
            // adding or removing items is not picked up.
            if (LastCount != Items.Count)
            {
                LastCount = Items.Count;
                Items.Sort(CompareItem);
            }
        }

        /// <summary>
        /// Orders items by ItemNumber ascending, with null entries placed before any item.
        /// </summary>
        private int CompareItem(MenuItem x, MenuItem y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    // Both x and y are null, so they are the same so return zero
                    return 0;
                }
                // x does not equal y, so return -1 (x is less than y)
                return -1;
            }
            if (y == null)
                return 1;

            if (x.ItemNumber == y.ItemNumber)
            {
                return 0;
            }
            if (x.ItemNumber > y.ItemNumber)
            {
                return 1;
            }
            return -1;
        }

    }
}
