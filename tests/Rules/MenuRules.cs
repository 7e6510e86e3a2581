using System.Collections.Generic;
using System.Linq;
using AlphaRoids;
using Xunit;

namespace Tests.Rules
{
    public class MenuRules
    {
        // Up/down only step MenuSystem.SelectedIndex; the menu wraps it past either end and
        // the index read back is the one activated.
        [Theory]
        [InlineData(-1, "Quit")]                 // up from the first item
        [InlineData(8, "Currency Blaster")]      // down from the last item (8 items in the trial)
        [InlineData(3, "High Scores")]           // inside the list: no wrap
        public void Main_menu_selection_wraps_past_either_end(int stepped, string activated)
        {
            string got = null;
            int index = -2;
            Rig.Run(game =>
            {
                MenuSys menus = game.Menus;
                menus.Select("MAIN MENU", "Currency Blaster");
                menus.Selected = stepped;
                menus.Update();
                index = menus.Selected;
                got = menus.Activate();
            });
            Assert.Equal(activated, got);
            Assert.InRange(index, 0, 7);
        }

        // Values step by one and wrap between MinVal and MaxVal.
        [Theory]
        [InlineData("Starting Lives", 5, 1, 1)]   // above MaxVal goes to MinVal
        [InlineData("Starting Bombs", 0, -1, 3)]  // below MinVal goes to MaxVal
        [InlineData("Maximum Warps", 2, 1, 3)]    // inside the range: plain step
        public void Option_values_wrap_between_min_and_max(string item, int from, int step, int expected)
        {
            int value = -99;
            Rig.Run(game =>
            {
                MenuSys menus = game.Menus;
                menus.Select("OPTIONS", item);
                MenuItem it = menus["OPTIONS"].Items.First(i => i.Name == item);
                it.Value = from;
                menus.ChangeVal(step);
                value = it.Value;
            });
            Assert.Equal(expected, value);
        }

        // A on a value item steps it (HandleMenuInput's default case), Go Back applies the
        // options: the next game starts with those lives and bombs.
        [Fact]
        public void Go_back_applies_starting_lives_bombs_and_warps_to_the_next_game()
        {
            var p = new List<short>();
            Rig.Run(game =>
            {
                MenuSys menus = game.Menus;
                Menu options = menus["OPTIONS"];
                options.Items.First(i => i.Name == "Starting Lives").Value = 5;
                options.Items.First(i => i.Name == "Starting Bombs").Value = 1;
                options.Items.First(i => i.Name == "Maximum Warps").Value = 0;
                game.Call("ApplyOptions");
                var one = game.Get<AlphaRoids.Entities.Player>("cPlayerOne");
                one.Init(AlphaRoids.Entities.ControlType.DualStick, Microsoft.Xna.Framework.PlayerIndex.One);
                p.AddRange(new[] { one.Lives, one.BombCount, one.HyperCount });
            });
            Assert.Equal(new short[] { 5, 1, 0 }, p);
        }

        // A string-valued item cycles its choices on each activation (wrapping to the first)
        // and ApplyOptions reads the chosen label.
        [Fact]
        public void Roids_acceleration_cycles_left_right_left_and_is_applied()
        {
            var seen = new List<string>();
            var rightTrigger = new List<bool>();
            Rig.Run(game =>
            {
                MenuSys menus = game.Menus;
                menus.Select("CONTROLLER SETTINGS", "Roids Acceleration");
                MenuItem item = menus["CONTROLLER SETTINGS"].Items[menus.Selected];
                seen.Add(item.SelectedItem);
                for (int i = 0; i < 2; i++)
                {
                    Assert.Equal("Roids Acceleration", menus.Activate());
                    seen.Add(item.SelectedItem);
                    game.Call("ApplyOptions");
                    rightTrigger.Add(game.Get<bool>("RightTriggerGo"));
                }
                item.SelectedIndex = -1;                 // back from the first wraps to the last
                seen.Add(item.SelectedItem);
            });
            Assert.Equal(new[] { "Left Trigger", "Right Trigger", "Left Trigger", "Right Trigger" }, seen);
            Assert.Equal(new[] { true, false }, rightTrigger);
        }

        // Menu.Update sorts by ItemNumber whenever the item count changes: Quit (8) ends the list
        // whatever order the items were added in, and an item added later (Purchase Game, 6)
        // takes its place before it.
        [Fact]
        public void Items_are_ordered_by_item_number_when_the_count_changes()
        {
            var menu = new Menu(null);
            menu.Items.Add(new MenuItem { Name = "Quit", ItemNumber = 8 });
            menu.Items.Add(new MenuItem { Name = "Options", ItemNumber = 2 });
            menu.Items.Add(new MenuItem { Name = "Currency Blaster", ItemNumber = 0 });
            menu.Update(Time.Step(1 / 60.0));
            Assert.Equal(new[] { "Currency Blaster", "Options", "Quit" }, menu.Items.Select(i => i.Name));

            var buy = new MenuItem { Name = "Purchase Game", ItemNumber = 6 };
            menu.Items.Add(buy);
            menu.Update(Time.Step(1 / 60.0));
            Assert.Equal(new[] { "Currency Blaster", "Options", "Purchase Game", "Quit" }, menu.Items.Select(i => i.Name));
        }
    }
}
