/*
 * Holds one menu entry: display name, help text, numeric setting fields and a list of string
 * choices whose selection index wraps around at both ends. SetItems has to run before
 * SelectedIndex is set or SelectedItem is read, because both go through the Items list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids
{
    #region Menu Items
    public class MenuItem
    {
        public string Name, HelpText;
        public int ItemNumber, Value, MinVal, MaxVal;
        public bool StringVal;

        private int selectedIndex;
        private List<string> Items;

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Out-of-range values wrap: with three items, setting -1 gives 2 and setting 3
                // gives 0.
                if (value < 0)
                    selectedIndex = Items.Count - 1;
                else if (value >= Items.Count)
                    selectedIndex = 0;
                else
                    selectedIndex = value;
            }
        }

        public string SelectedItem
        {
            get
            {
                if (SelectedIndex == -1)
                    return "None Selected";
                else
                    return Items[SelectedIndex];
            }
        }

        public void SetItems(IEnumerable<string> ItemList)
        {
            Items = new List<string>(ItemList);
        }
       
    }
    #endregion
}
