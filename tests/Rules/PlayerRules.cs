using System.Collections.Generic;
using System.Linq;
using AlphaRoids;
using AlphaRoids.Entities;
using AlphaRoids.SubSystems.InputManager;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests.Rules
{
    public class PlayerRules
    {
        /// <summary>A player made, wired and started as AlphaBlasters does it.</summary>
        private static Player NewPlayer(Host h, ControlType type, out Bullets bullets, out InputStates pad)
        {
            bullets = h.BuildWorld().NewBullets();
            var p = new Player(h, h.Particles, bullets) { Bounds = Host.PlayZone, SFX = h.Sounds, PopUps = h.PopUps };
            p.Init(type, PlayerIndex.One);
            var inputs = new InputManager(h);
            inputs.Initialize();
            pad = inputs[PlayerIndex.One];
            return p;
        }

        // Extra lives at 10000, 50000, 150000, then every 100000 from 250000; extra bombs at
        // 30000, 80000, 180000, then every 40000 from 230000 (Currency Blaster only). Each award
        // comes once, however many frames the score stays there.
        [Theory]
        [InlineData(ControlType.DualStick, 9999, 0, 0)]
        [InlineData(ControlType.DualStick, 10000, 1, 0)]
        [InlineData(ControlType.DualStick, 30000, 1, 1)]
        [InlineData(ControlType.DualStick, 180000, 3, 3)]
        [InlineData(ControlType.DualStick, 310000, 4, 6)]
        [InlineData(ControlType.SingleShot, 180000, 3, 0)]
        public void Score_steps_award_lives_and_bombs_once(ControlType type, int score, int lives, int bombs)
        {
            int gotLives = -1, gotBombs = -1;
            Host.Run("", h =>
            {
                Player p = NewPlayer(h, type, out _, out _);
                var pad = new InputStates(h);
                short l0 = p.Lives, b0 = p.BombCount;
                p.Score = score;
                for (int i = 0; i < 6; i++) p.Update(Time.Step(0.1), pad, Vector2.Zero);
                gotLives = p.Lives - l0;
                gotBombs = p.BombCount - b0;
            });
            Assert.Equal(lives, gotLives);
            Assert.Equal(bombs, gotBombs);
        }

        // The multiplier goes up when the kills since the last raise pass Multiplier * 10, in
        // Currency Blaster (dual stick) only.
        [Theory]
        [InlineData(ControlType.DualStick, 10, 1, 10)]
        [InlineData(ControlType.DualStick, 11, 2, 0)]
        [InlineData(ControlType.SingleShot, 11, 1, 11)]
        public void Multiplier_rises_after_more_than_ten_times_its_kills(ControlType type, int kills, int multiplier, int killsLeft)
        {
            int m = -1, k = -1;
            Host.Run("", h =>
            {
                Player p = NewPlayer(h, type, out _, out _);
                p.KillCount = kills;
                p.Update(Time.Step(0.1), new InputStates(h), Vector2.Zero);
                m = p.Multiplier;
                k = p.KillCount;
            });
            Assert.Equal(multiplier, m);
            Assert.Equal(killsLeft, k);
        }

        // A hit while shielded is ignored; a death costs a life, halves the multiplier and
        // respawns the ship one second later with 1.5 s of shield (2 s in easy mode).
        [Theory]
        [InlineData(false, 1.5)]
        [InlineData(true, 2.0)]
        public void Death_halves_multiplier_and_respawns_after_a_second_with_a_shield(bool easy, double shield)
        {
            var log = new List<object>();
            Host.Run("", h =>
            {
                Player p = NewPlayer(h, ControlType.DualStick, out _, out _);
                var pad = new InputStates(h);
                p.EasyMode = easy;
                p.Multiplier = 5;
                p.Kill();                                   // Init's 2 s shield is still up
                log.Add(p.IsAlive); log.Add(p.Lives);
                p.ShieldTime = 0;
                p.Kill();
                log.Add(p.IsAlive); log.Add(p.Lives); log.Add(p.Multiplier);
                p.Update(Time.Step(0.5), pad, Vector2.Zero);
                log.Add(p.IsAlive);
                p.Update(Time.Step(0.5), pad, Vector2.Zero);
                log.Add(p.IsAlive); log.Add(p.ShieldTime);
                p.Kill();                                   // the respawn shield holds
                log.Add(p.IsAlive); log.Add(p.Lives);
            });
            Assert.Equal(new object[] { true, (short)3, false, (short)2, (short)2, false, true, shield, true, (short)2 }, log);
        }

        // The last death ends the game: no respawn, the ship is parked off the field, and
        // the score gets 5000 per starting life under 3 plus 2000 per starting bomb under 3
        // (dual stick) or per warp under 3 (single shot).
        [Theory]
        [InlineData(ControlType.DualStick, 1000 + 10000 + 2000)]
        [InlineData(ControlType.SingleShot, 1000 + 10000 + 4000)]
        public void Last_death_is_game_over_with_the_handicap_bonus(ControlType type, int score)
        {
            var log = new List<object>();
            Host.Run("", h =>
            {
                Player p = NewPlayer(h, type, out _, out _);
                p.StartingLives = 1;
                p.StartingBombs = 2;
                p.HyperMax = 1;
                p.Init(type, PlayerIndex.One);
                p.ShieldTime = 0;
                p.Score = 1000;
                p.Kill();
                log.Add(p.Location);
                p.Update(Time.Step(2), new InputStates(h), Vector2.Zero);
                log.Add(p.GameOver);
                log.Add(p.IsAlive);
                log.Add(p.Score);
            });
            Assert.Equal(new object[] { new Vector2(-100, -100), true, false, score }, log);
        }

        // B, or a right trigger pulled past half way, drops a bomb while any are left; a held
        // trigger drops only one.
        [Fact]
        public void Bomb_on_B_or_a_fresh_trigger_pull_while_bombs_last()
        {
            var fired = new List<bool>();
            short left = -1;
            Player p = null;
            InputStates pad = null;
            Host.Run("B\n\nRT=1\nRT=1\n\nB\n\nB\n", h =>
            {
                p = NewPlayer(h, ControlType.DualStick, out _, out pad);
            }, (h, t) =>
            {
                pad.Update(t);
                p.Update(t, pad, Vector2.Zero);
                fired.Add(p.FireBomb);
                left = p.BombCount;
                return fired.Count < 8;
            });
            Assert.Equal(new[] { true, false, true, false, false, true, false, false }, fired);
            Assert.Equal(0, left);
        }

        // The right stick shoots one bullet; from multiplier 3 a wide beam adds two side
        // bullets; from 6 the bullets go through what they hit (PopOnContact off).
        [Theory]
        [InlineData(1, 1, true)]
        [InlineData(3, 3, true)]
        [InlineData(6, 3, false)]
        public void Shots_widen_at_multiplier_3_and_harden_at_6(short multiplier, int count, bool pop)
        {
            var shots = new List<Bullet>();
            Host.Run("RS=1,0\n", h =>
            {
                Player p = NewPlayer(h, ControlType.DualStick, out Bullets bullets, out InputStates pad);
                p.Multiplier = multiplier;
                pad.Update(Time.Step(1 / 60.0));
                p.Update(Time.Step(0.5), pad, Vector2.Zero);
                for (int i = 0; i < bullets.Count; i++) shots.Add(bullets[i]);
            });
            Assert.Equal(count, shots.Count);
            Assert.All(shots, s => Assert.Equal(pop, s.PopOnContact));
            Assert.All(shots, s => Assert.True(s.Direction.X > 0.95f));
        }

        // A player bullet on an enemy kills it and scores its points times the multiplier;
        // an enemy still shielded from its spawn cannot be hit.
        [Fact]
        public void Bullet_hit_scores_points_times_multiplier_but_not_through_a_shield()
        {
            var log = new List<object>();
            Rig.Run(game =>
            {
                var spawn = game.Get<Spawner>("Spawn");
                var shots = game.Get<Bullets>("PlayerBullets");
                var one = game.Get<Player>("cPlayerOne");
                one.Init(ControlType.DualStick, PlayerIndex.One);
                one.Multiplier = 3;
                spawn.Target = new Vector2(-1921, -1081);
                spawn.SpawnBaddy(1, new Vector2(1500, 300));
                spawn.SpawnBaddy(1, new Vector2(300, 900));
                AlphaRoids.Baddies.Baddy open = spawn[0], shielded = spawn[1];
                open.ShieldTime = 0;
                shots.SpawnBullet(new Vector2(0, 1), shielded.Location, 1, 25f, true, PlayerIndex.One);
                shots.SpawnBullet(new Vector2(0, 1), open.Location, 1, 25f, true, PlayerIndex.One);
                int points = open.PointVal;
                game.TestCollisions(spawn.Entities.ToList(), game.Get<Bullets>("BaddyBullets"), shots, Time.Step(1 / 60.0));
                log.Add(one.Score == points * 3);
                log.Add(one.KillCount + " " + one.TotalKills);
                log.Add(open.IsAlive + " " + shielded.IsAlive);
                log.Add(shots[0].Alive + " " + shots[1].Alive);
            });
            Assert.Equal(new object[] { true, "1 1", "False True", "True False" }, log);
        }

        // In a one-player game, an enemy that runs into the shielded ship dies and scores.
        [Fact]
        public void Enemy_ramming_the_shielded_ship_dies_and_scores()
        {
            var log = new List<object>();
            Rig.Run(game =>
            {
                var spawn = game.Get<Spawner>("Spawn");
                var one = game.Get<Player>("cPlayerOne");
                one.Init(ControlType.DualStick, PlayerIndex.One);
                spawn.Target = new Vector2(-1921, -1081);
                spawn.SpawnBaddy(1, one.Location);
                AlphaRoids.Baddies.Baddy rammer = spawn[0];
                rammer.ShieldTime = 0;
                game.TestCollisions(spawn.Entities.ToList(), game.Get<Bullets>("BaddyBullets"), game.Get<Bullets>("PlayerBullets"), Time.Step(1 / 60.0));
                log.Add(rammer.IsAlive);
                log.Add(one.Score == rammer.PointVal);
                log.Add(one.IsAlive);
            });
            Assert.Equal(new object[] { false, true, true }, log);
        }
    }
}
