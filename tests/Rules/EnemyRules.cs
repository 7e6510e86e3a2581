using System.Collections.Generic;
using System.Linq;
using AlphaRoids;
using AlphaRoids.Baddies;
using AlphaRoids.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests.Rules
{
    public class RoidRules
    {
        private static RoidManager NewRoids(Host h)
        {
            return new RoidManager(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone) { SFX = h.Sounds, PopUps = h.PopUps };
        }

        private static List<AlphaRoid> Live(RoidManager roids)
        {
            return Enumerable.Range(0, roids.Count).Select(i => roids[i]).ToList();
        }

        // A shot rock breaks into 2 to 4 of the next size down, where it died; the smallest
        // breaks into nothing. (Twelve rocks at once, as the count is random.)
        [Theory]
        [InlineData(RoidTypes.Large, RoidTypes.Medium, 2)]
        [InlineData(RoidTypes.Medium, RoidTypes.Small, 2)]
        [InlineData(RoidTypes.Small, RoidTypes.Small, 0)]
        public void Rock_splits_into_two_to_four_smaller_rocks(RoidTypes type, RoidTypes into, int least)
        {
            List<AlphaRoid> pieces = null;
            List<Vector2> deaths = null;
            Host.Run("", h =>
            {
                RoidManager roids = NewRoids(h);
                for (int i = 0; i < 12; i++) roids.SpawnRoid(type, new Vector2(200 + 100 * i, 400));
                List<AlphaRoid> rocks = Live(roids);
                rocks.ForEach(r => r.Kill());
                roids.Update(Time.Step(1 / 60.0), Vector2.Zero, false);
                deaths = rocks.Select(r => r.Location).ToList();
                pieces = Live(roids);
                Assert.Empty(rocks.Intersect(pieces));
            });
            Assert.All(pieces, r => Assert.Equal(into, r.Type));
            Assert.All(pieces, r => Assert.Contains(r.Location, deaths));
            Assert.All(deaths, d => Assert.InRange(pieces.Count(r => r.Location == d), least, least == 0 ? 0 : 4));
        }

        // An empty field starts the next wave ("Level N!", LevelUp for that frame only): one
        // group a level, each three Mediums, eight Smalls or one Large.
        [Fact]
        public void Cleared_field_starts_the_next_wave_with_a_level_popup()
        {
            var log = new List<object>();
            RoidManager roids = null;
            SpriteBatch batch = null;
            string output = Host.Run("\n\n", h =>
            {
                roids = NewRoids(h);
                batch = new SpriteBatch(h.GraphicsDevice);
            }, (h, t) =>
            {
                roids.Update(t, Vector2.Zero, false);
                log.Add(roids.LevelUp);
                h.PopUps.Draw(batch);
                return log.Count < 2;
            });
            Assert.Equal(new object[] { true, false }, log);
            Assert.Equal(1, roids.CurrentLevel);
            Assert.Contains("] Level 1!", output);
            string wave = string.Join(",", Live(roids).GroupBy(r => r.Type).Select(g => g.Count() + " " + g.Key));
            Assert.Contains(wave, new[] { "3 Medium", "8 Small", "1 Large" });
        }

        // Easy mode: every group is one Large rock; the number of groups is level + 1, at most 15.
        [Theory]
        [InlineData(4, 5)]
        [InlineData(20, 15)]
        public void Easy_waves_are_one_large_rock_a_level_up_to_fifteen(int level, int rocks)
        {
            List<AlphaRoid> wave = null;
            int next = -1;
            Host.Run("", h =>
            {
                RoidManager roids = NewRoids(h);
                roids.EasyMode = true;
                roids.Level = level;
                roids.SpawnLevel();
                wave = Live(roids);
                next = roids.Level;
            });
            Assert.Equal(rocks, wave.Count);
            Assert.All(wave, r => Assert.Equal(RoidTypes.Large, r.Type));
            Assert.Equal(level + 1, next);
        }

        // With all 60 rocks of the pool on the field, a new wave's rocks are dropped.
        [Fact]
        public void A_wave_on_a_full_pool_is_dropped()
        {
            int count = 0;
            Host.Run("", h =>
            {
                RoidManager roids = NewRoids(h);
                for (int i = 0; i < 60; i++) roids.SpawnRoid(RoidTypes.Small, new Vector2(200, 400));
                roids.SpawnLevel();
                count = roids.Count;
            });
            Assert.Equal(60, count);
        }
    }

    public class SpawnerRules
    {
        private static readonly Vector2 Away = new Vector2(-1921, -1081);

        private static T Wire<T>(Host h, T manager) where T : BaddyManager
        {
            manager.SFX = h.Sounds;
            manager.Target = Away;
            return manager;
        }

        // Level 1 lasts 30 s, level 2 45 s (15 * (level + 1)); each rise shows "Level N!".
        // The first enemies come one second after the start; ResetGame (game over) empties the
        // field, goes back to level 1 and waits 1.5 s before the next ones.
        [Fact]
        public void Levels_rise_on_time_and_reset_returns_to_level_one()
        {
            var log = new List<int>();
            Spawner spawn = null;
            SpriteBatch batch = null;
            double[] steps = { 0.5, 0.5, 28.5, 0.5, 44.5, 0.5 };
            string output = Host.Run("", h =>
            {
                spawn = Wire(h, new Spawner(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone) { PopUps = h.PopUps });
                batch = new SpriteBatch(h.GraphicsDevice);
            }, (h, t) =>
            {
                int i = log.Count / 2;
                if (i < steps.Length)
                {
                    spawn.Update(Time.Step(steps[i]), Vector2.Zero, false);
                    log.Add(spawn.CurrentLevel);
                    log.Add(spawn.Count > 0 ? 1 : 0);
                    h.PopUps.Draw(batch);
                    h.PopUps.Update(Time.Step(1));
                    return true;
                }
                spawn.ResetGame();
                log.Add(spawn.CurrentLevel);
                log.Add(spawn.Count);
                spawn.Update(Time.Step(1.0), Vector2.Zero, false);
                log.Add(spawn.Count);
                spawn.Update(Time.Step(0.5), Vector2.Zero, false);
                log.Add(spawn.Count > 0 ? 1 : 0);
                return false;
            });
            Assert.Equal(new[] { 1, 0, 1, 1, 1, 1, 2, 1, 2, 1, 3, 1, /* reset */ 1, 0, 0, 1 }, log);
            Assert.Contains("] Level 2!", output);
            Assert.Contains("] Level 3!", output);
        }

        // Types 4 and 5 are capped at 12 alive each; the 13th comes as type 3. A death frees room.
        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        public void Shooters_are_capped_at_twelve_each(int type)
        {
            var log = new List<string>();
            Host.Run("", h =>
            {
                BaddyManager bad = Wire(h, new BaddyManager(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone));
                for (int i = 0; i < 13; i++) bad.SpawnBaddy(type, new Vector2(1000, 500));
                log.Add(string.Join(",", Enumerable.Range(0, bad.Count).GroupBy(i => bad[i].Type).Select(g => g.Count() + "x" + g.Key)));
                bad[0].Kill();
                bad.Update(Time.Step(1 / 60.0), Vector2.Zero, false);
                bad.SpawnBaddy(type, new Vector2(1000, 500));
                log.Add(bad[bad.Count - 1].Type.ToString());
            });
            Assert.Equal(new[] { "12x" + type + ",1x3", type.ToString() }, log);
        }

        // A chaser with both players in reach goes for the nearer one.
        [Fact]
        public void Chaser_goes_for_the_nearer_of_two_players()
        {
            Vector2 chased = Vector2.Zero;
            Host.Run("", h =>
            {
                BaddyManager bad = Wire(h, new BaddyManager(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone));
                bad.SpawnBaddy(1, new Vector2(1000, 500));
                bad[0].ShieldTime = 0;
                bad.Target = new Vector2(1300, 500);
                bad.TargetTwo = new Vector2(800, 500);
                bad.Update(Time.Step(1 / 60.0), Vector2.Zero, true);
                chased = bad[0].CurrentTarget;
            });
            Assert.Equal(new Vector2(800, 500), chased);
        }

        // A dead enemy explodes from the middle of its ship, scaled (type 3: 0.9).
        [Fact]
        public void Explosion_starts_at_the_middle_of_the_scaled_ship()
        {
            Vector2 middle = Vector2.Zero, at = Vector2.One;
            Host.Run("", h =>
            {
                BaddyManager bad = Wire(h, new BaddyManager(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone));
                bad.SpawnBaddy(3, new Vector2(1000, 500));
                Baddy dead = bad[0];
                dead.Kill();
                bad.Update(Time.Step(1 / 60.0), Vector2.Zero, false);
                middle = dead.Location + new Vector2(dead.Width, dead.Height) / 2;
                at = dead.Explode.BaseEmitterPosition;
            });
            Assert.Equal(middle, at);
        }

        // An enemy spawned within 13 radii of the player waits unseen; it comes in once the
        // player is 8 radii away (radius 16 for a 32 px ship).
        [Fact]
        public void Enemy_spawned_near_the_player_waits_until_the_player_moves_off()
        {
            var counts = new List<int>();
            Host.Run("", h =>
            {
                BaddyManager bad = Wire(h, new BaddyManager(h, h.BuildWorld().NewBullets(), h.Particles, Host.PlayZone));
                bad.Target = new Vector2(500, 500);
                bad.SpawnBaddy(1, new Vector2(700, 500));      // 200 < 13 * 16
                counts.Add(bad.Count);
                bad.Target = new Vector2(580, 500);            // 120 < 8 * 16
                bad.Update(Time.Step(1 / 60.0), Vector2.Zero, false);
                counts.Add(bad.Count);
                bad.Target = new Vector2(570, 500);            // 130
                bad.Update(Time.Step(1 / 60.0), Vector2.Zero, false);
                counts.Add(bad.Count);
                bad.SpawnBaddy(1, new Vector2(1000, 500));     // 430 away: at once
                counts.Add(bad.Count);
            });
            Assert.Equal(new[] { 0, 0, 1, 2 }, counts);
        }
    }
}
