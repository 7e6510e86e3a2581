using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlphaRoids;
using AlphaRoids.Debugging;
using AlphaRoids.Entities;
using AlphaRoids.SubSystems;
using AlphaRoids.SubSystems.InputManager;
using Highscores2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests.Rules
{
    public class LocalScoreRules
    {
        private static string Line(List<Highscore> list)
        {
            return string.Join(",", list.Select(h => h.Gamertag + "=" + h.Score + "/" + h.Statistic));
        }

        // The local list keeps one entry a gamertag, replaced only by a higher score (with
        // its hit count), highest first; Currency Blaster scores (type 0) stay out of the Alpha
        // Roids list.
        [Fact]
        public void Local_list_keeps_each_gamertags_best_score_only()
        {
            using (var game = new Rig(null))
            {
                game.Call("AddLocalScore", "Player 1", 100, 5, 0);
                game.Call("AddLocalScore", "Player 2", 200, 1, 0);
                game.Call("AddLocalScore", "Player 1", 300, 7, 0);
                game.Call("AddLocalScore", "Player 1", 250, 9, 0);
                Assert.Equal("Player 1=300/7,Player 2=200/1", Line(game.Get<List<Highscore>>("CWLocalScores")));
                Assert.Empty(game.Get<List<Highscore>>("ARLocalScores"));
            }
        }

        // At most ten entries, the lowest dropped; an unknown game type adds nothing.
        [Fact]
        public void Local_list_keeps_the_ten_best_highest_first()
        {
            using (var game = new Rig(null))
            {
                foreach (int s in new[] { 30, 120, 10, 70, 20, 110, 40, 90, 60, 100, 50, 80 })
                    game.Call("AddLocalScore", "P" + s, s, 0, 1);
                game.Call("AddLocalScore", "Other", 999, 0, 2);
                List<Highscore> roids = game.Get<List<Highscore>>("ARLocalScores");
                Assert.Equal(new[] { 120, 110, 100, 90, 80, 70, 60, 50, 40, 30 }, roids.Select(h => h.Score));
                Assert.Empty(game.Get<List<Highscore>>("CWLocalScores"));
            }
        }
    }

    public class GameRules
    {
        // The play-area square is rebuilt (not added to) each time, from PlayZone's
        // corners moved by the camera and scaled by its zoom.
        [Fact]
        public void Play_area_square_follows_the_camera_and_is_rebuilt_each_time()
        {
            List<Vector2[]> shapes = null;
            Vector2 cam = new Vector2(100, 50);
            const float scale = 0.667f;
            Rig.Run(game =>
            {
                var c = game.Get<SimpleCam>("Cam");
                c.Position = cam;
                c.CamScale = scale;
                game.Call("BuildAreaBounds");
                game.Call("BuildAreaBounds");
                shapes = (List<Vector2[]>)typeof(BasicPrimitives).GetField("lVec2", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(game.Get<BasicPrimitives>("BP"));
            });
            Assert.Single(shapes);
            Assert.Equal(new[]
            {
                (new Vector2(96, 54) - cam) * scale, (new Vector2(1824, 54) - cam) * scale,
                (new Vector2(1824, 1026) - cam) * scale, (new Vector2(96, 1026) - cam) * scale,
            }, shapes[0]);
        }

        // RenderSquarePrimitive draws each side of each square as one line of the 1x1 blank
        // pixel; ClearVectors leaves nothing to draw.
        [Fact]
        public void Each_square_draws_four_lines()
        {
            BasicPrimitives bp = null;
            SpriteBatch batch = null;
            SpriteFont font = null;
            int frame = 0;
            string output = Host.Run("", h =>
            {
                bp = new BasicPrimitives(h.GraphicsDevice);
                batch = new SpriteBatch(h.GraphicsDevice);
                font = h.Content.Load<SpriteFont>("BaseFont");
            }, (h, t) =>
            {
                frame++;
                if (frame == 3) bp.ClearVectors();
                else bp.CreateSquare(new Vector2(10 * frame, 10), new Vector2(200, 100 * frame));
                bp.RenderSquarePrimitive(batch);
                batch.DrawString(font, "f" + frame, Vector2.Zero, Color.White);
                return frame < 3;
            });
            Assert.Contains("frame 1: [1x1 4] f1", output);
            Assert.Contains("frame 2: [1x1 8] f2", output);
            Assert.Contains("frame 3: [] f3", output);
        }

        // A pad's motors run through Update for the time asked (seconds, kept in milliseconds),
        // then stop; a new vibration replaces the one before it.
        [Fact]
        public void Vibrations_stop_after_their_time()
        {
            var running = new List<bool>();
            using (var game = new Game())
            {
                var inputs = new InputManager(game);
                inputs.Initialize();
                InputStates pad = inputs[PlayerIndex.Two];
                pad.FeedBack(1f, 0.5f, 0.3);
                pad.FeedBack(0.4f, 0.3f, 0.1);
                var motors = (ForceFeedbackManager)typeof(InputStates).GetField("Vibrations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pad);
                FieldInfo turning = typeof(ForceFeedbackManager).GetField("Running", BindingFlags.Instance | BindingFlags.NonPublic);
                running.Add((bool)turning.GetValue(motors));
                // The second vibration (0.1 s) replaces the first: it runs through 0.1 s, then stops.
                foreach (double s in new[] { 0.05, 0.049, 0.001, 0.05 })
                {
                    motors.Update(Time.Step(s));
                    running.Add((bool)turning.GetValue(motors));
                }
            }
            Assert.Equal(new[] { false, true, true, true, false }, running);
        }

        // A two-player Alpha Roids game starts both ships with the Controller Settings
        // (Roids Acceleration on the right trigger, Snap To Stick Direction on).
        [Fact]
        public void Two_player_game_gives_both_ships_the_controller_settings()
        {
            var got = new List<bool>();
            Rig.Run(game =>
            {
                Menu controls = game.Menus["CONTROLLER SETTINGS"];
                controls.Items.First(i => i.Name == "Roids Acceleration").SelectedIndex = 1;
                controls.Items.First(i => i.Name == "Snap To Stick Direction").Value = 1;
                game.Call("ApplyOptions");
                game.Set("CurrentState", GameState.AlphaRoids);
                game.Set("MultiPlay", true);
                game.Call("InitPlayer", true);
                foreach (string p in new[] { "cPlayerOne", "cPlayerTwo" })
                {
                    got.Add(game.Get<Player>(p).RightTriggerGo);
                    got.Add(game.Get<Player>(p).SnapDirection);
                }
            });
            Assert.Equal(new[] { true, true, true, true }, got);
        }
    }
}
