using System.Collections.Generic;
using AlphaRoids;
using AlphaRoids.SubSystems;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests.Rules
{
    public class BulletRules
    {
        // A plain bullet moves Speed along its direction each update, lives as long as it stays
        // in Bounds (whatever the time) and goes back to the pool once it leaves them. A shot
        // with no direction is not fired.
        [Fact]
        public void Plain_bullet_lives_until_it_leaves_the_play_zone()
        {
            var log = new List<object>();
            Host.Run("", h =>
            {
                Bullets b = h.NewBullets();
                b.SpawnBullet(new Vector2(1, 0), new Vector2(1790, 500), 0, 25f, true, PlayerIndex.One);
                b.SpawnBullet(new Vector2(0, 1), new Vector2(500, 100), 0, 1f, true, PlayerIndex.One);
                b.SpawnBullet(Vector2.Zero, new Vector2(500, 100), 0, 1f, true, PlayerIndex.One);
                Bullet fast = b[0], slow = b[1];
                log.Add(b.Count);
                b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(fast.Position.X); log.Add(fast.Alive);
                b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(fast.Alive); log.Add(b.Count);
                for (int i = 0; i < 120; i++) b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(slow.Alive); log.Add(slow.Position.Y);
            });
            Assert.Equal(new object[] { 2, 1815f, true, false, 1, true, 222f }, log);
        }

        // Saucer shots (Wrap) come back in on the far side and die after 0.63 s.
        [Fact]
        public void Wrapping_bullet_wraps_to_the_far_side_and_expires_after_its_time()
        {
            var log = new List<object>();
            Host.Run("", h =>
            {
                Bullets b = h.NewBullets();
                b.SpawnBullet(new Vector2(1, 0), new Vector2(1810, 500), 0, 25f, true, PlayerIndex.One, true);
                Bullet shot = b[0];
                b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(shot.Position.X);
                for (int i = 1; i < 37; i++) b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(shot.Alive);                          // 37 frames: 0.617 s
                b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                log.Add(shot.Alive); log.Add(b.Count);        // 38 frames: 0.633 s
            });
            Assert.Equal(new object[] { 1835f - 1728f, true, false, 0 }, log);
        }

        // The pool holds 40 bullets: more shots are dropped; KillBullets only flags them and the
        // next Update hands them all back for reuse.
        [Fact]
        public void Pool_caps_at_forty_and_reuses_killed_bullets()
        {
            var counts = new List<int>();
            Host.Run("", h =>
            {
                Bullets b = h.NewBullets();
                for (int i = 0; i < 41; i++)
                    b.SpawnBullet(new Vector2(0, 1), new Vector2(500, 100), 0, 1f, true, PlayerIndex.One);
                counts.Add(b.Count);
                b.KillBullets();
                counts.Add(b.Count);
                b.Update(Time.Step(1 / 60.0), Vector2.Zero);
                counts.Add(b.Count);
                b.SpawnBullet(new Vector2(0, 1), new Vector2(500, 100), 0, 1f, true, PlayerIndex.One);
                counts.Add(b.Count);
                counts.Add(b[0].Alive ? 1 : 0);
            });
            Assert.Equal(new[] { 40, 40, 0, 1, 1 }, counts);
        }
    }

    public class CameraRules
    {
        // The game's camera: a 1280x720 view on the 1920x1080 world, edge strips of 0.4.
        private static SimpleCam NewCam()
        {
            var cam = new SimpleCam(1280, 720, 1920, 1080);
            cam.CreateFields(0.4);
            return cam;
        }

        // CenterOn puts the point mid-view but keeps the view inside the world: top-left from
        // (0,0) to (1920-1280, 1080-720).
        [Theory]
        [InlineData(100, 100, 0, 0)]
        [InlineData(1900, 1070, 640, 360)]
        [InlineData(960, 540, 320, 180)]
        public void Center_on_keeps_the_view_inside_the_world(float x, float y, float camX, float camY)
        {
            SimpleCam cam = NewCam();
            cam.CenterOn(new Vector2(x, y));
            Assert.Equal(new Vector2(camX, camY), cam.Position);
        }

        // A ship in the right strip pans the camera right, at most PanSpeed a frame, until the
        // view reaches the world's right edge; the view eases toward its target.
        [Fact]
        public void Panning_follows_the_ship_and_stops_at_the_world_edge()
        {
            SimpleCam cam = NewCam();
            float maxStep = 0;
            for (int i = 0; i < 400; i++)
            {
                Vector2 before = cam.Position;
                cam.PanCamera(new Rectangle((int)before.X + 1100, (int)before.Y + 340, 32, 32));
                cam.Update(Time.Step(1 / 60.0));
                Assert.Equal(before.Y, cam.Position.Y);
                maxStep = System.Math.Max(maxStep, System.Math.Abs(cam.Position.X - before.X));
            }
            Assert.InRange(maxStep, 5.9f, 6f);
            Assert.InRange(cam.Position.X, 639f, 641f);

            // Easing: a fifth of the way a frame, from 1 up to PanSpeed (6), landing on a target
            // less than 1 away.
            var steps = new List<float>();
            foreach (float move in new[] { 300f, 10f, 0.5f })
            {
                SimpleCam fresh = NewCam();
                fresh.MoveTarget(new Vector2(move, 0));
                fresh.Update(Time.Step(1 / 60.0));
                steps.Add(fresh.Position.X);
            }
            Assert.Equal(new[] { 6f, 2f, 0.5f }, steps);
        }

        // The right bumper (and again Pause) zooms out; a zoomed camera neither pans nor
        // eases; release restores the scale and the view saved by the first ZoomOut(true).
        // ZoomNormal(false) only restores the scale.
        [Fact]
        public void Zoom_out_saves_the_view_once_and_zoom_normal_restores_it()
        {
            SimpleCam cam = NewCam();
            cam.CenterOn(new Vector2(940, 540));
            cam.MoveTarget(new Vector2(300, 180));
            for (int i = 0; i < 2; i++)
            {
                cam.ZoomOut(true);
                cam.PanCamera(new Rectangle(1100, 340, 32, 32));
                cam.Update(Time.Step(1 / 60.0));
            }
            Assert.True(cam.Zoomed);
            Assert.Equal(0.667f, cam.CamScale);
            Assert.Equal(Vector2.Zero, cam.Position);

            cam.ZoomNormal(true);
            cam.Update(Time.Step(1 / 60.0));              // the target did not move either
            Assert.Equal(1f, cam.CamScale);
            Assert.Equal(new Vector2(300, 180), cam.Position);

            cam.ZoomOut(false);
            cam.ZoomNormal(false);
            Assert.False(cam.Zoomed);
            Assert.Equal(Vector2.Zero, cam.Position);
        }
    }
}
