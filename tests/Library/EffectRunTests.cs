using System;
using System.Collections.Generic;
using System.Linq;
using ChainReactionSDK;
using ChainReactionSDK.Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests.Library
{
    public class EffectRunTests
    {
        // spawnEffect, Update and draw; the base emitter is pinned to the effect position and
        // emits there, this frame's camera position reaches every particle, the finished effect leaves.
        [Fact]
        public void SpawnedEffect_FollowsItsPosition_Draws_AndFinishes()
        {
            cParticleSystem system = null;
            cEffect fx = null;
            Vector2 emitterAt = Vector2.Zero, newestAt = Vector2.Zero;
            Vector2[] cams = null;

            string output = Lib.Run(60, game =>
            {
                // The emitter lives 100 ms, emitting a still 50 ms dot every frame.
                system = Lib.System(game, Lib.Blueprint(0, 100, "None", true, Lib.Emit(0, 16, 1)) + Lib.Blueprint(1, 50, "dot", false), true);
                fx = system.spawnEffect("Fx");
                return system;
            }, frame => new Vector2(frame, 7),
            frame => fx.BaseEmitterPosition = new Vector2(10 * frame, 20),
            frame =>
            {
                if (frame != 3) return;
                emitterAt = Lib.BaseEmitters(fx)[0].Pos;
                cParticle newest = Lib.Elements(fx).Last();
                newestAt = newest.Pos;
                cams = Lib.Elements(fx).Select(p => p.CamOffset).ToArray();
            });

            Assert.Equal(new Vector2(30, 20), emitterAt);
            Assert.Equal(new Vector2(30, 20), newestAt);
            Assert.Equal(4, cams.Length);
            Assert.All(cams, cam => Assert.Equal(new Vector2(3, 7), cam));
            Assert.Contains("frame 1: [dot 1]", output);
            Assert.Contains("frame 60: [] ", output);
            Assert.Equal(0, Lib.Running(system));
        }

        // Emit trigger: with 16 ms frames, timemin 100 and timemax 200 allow gaps of 7 to 13
        // frames (96 ms is still short of timemin, 208 ms is past timemax), spread in between.
        [Fact]
        public void EmitTrigger_FiresBetweenTimeMinAndTimeMax()
        {
            cParticleSystem system = Lib.System(new Game(), Lib.Blueprint(0, 0, "None", true, Lib.Emit(100, 200, 1)) + Lib.Blueprint(1, 0, "None", false));
            cEffect fx = system.spawnEffect("Fx");
            fx.DestroyWhenDone = false; // a trail, like the game's engine: never done
            List<int> gaps = new List<int>();
            int count = 1, last = 0;

            for (int frame = 1; frame <= 600; frame++)
            {
                system.Update(Lib.Step, Vector2.Zero);
                int now = Lib.Elements(fx).Count;
                Assert.InRange(now, count, count + 1);
                if (now > count)
                {
                    gaps.Add(frame - last);
                    last = frame;
                    count = now;
                }
            }

            Assert.InRange(600 - last, 0, 12); // it keeps firing to the end
            Assert.All(gaps, gap => Assert.InRange(gap, 7, 13));
            Assert.Contains(gaps, gap => gap < 13);

            // A frame of under 1 ms inside the window counts as 1 ms.
            cParticleSystem open = Lib.System(new Game(), Lib.Blueprint(0, 0, "None", true, Lib.Emit(0, 200, 1)) + Lib.Blueprint(1, 0, "None", false));
            open.spawnEffect("Fx");
            open.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(5000), TimeSpan.Zero, TimeSpan.FromTicks(5000)), Vector2.Zero);
        }

        // An emit arc with no velocity has no sideways direction: its arc and emit ranges spread
        // nothing, and the particle starts still at its parent.
        [Fact]
        public void EmitArc_WithoutVelocity_SpreadsNothing()
        {
            string still = "Position: [X:0,Y:0] Velocity: [X:0,Y:0] Emit Range: [X:5,Y:5] Arc Range: [X:40,Y:40]";
            cParticleSystem system = Lib.System(new Game(), Lib.Blueprint(0, 100, "None", true, Lib.Emit(0, 16, 1, still)) + Lib.Blueprint(1, 100, "None", false));
            cEffect fx = system.spawnEffect("Fx");
            fx.BaseEmitterPosition = new Vector2(50, 70);

            system.Update(Lib.Step, Vector2.Zero);
            cParticle emitted = Lib.Elements(fx).Last();
            Assert.Equal(new Vector2(50, 70), emitted.Pos);
            Assert.Equal(Vector2.Zero, emitted.Vel);
        }

        // Explode trigger: nothing while the parent lives; on its death, emitHowMany particles
        // start where the parent is, unless explodeOnDeath is off. The parent, emitted once,
        // rises 2 a frame (100 / 50, Y up).
        [Theory]
        [InlineData(true, 12)]
        [InlineData(false, 0)]
        public void ExplodeTrigger_BurstsEmitHowManyAtTheParentOnDeath(bool onDeath, int burstCount)
        {
            string rising = "Position: [X:0,Y:0] Velocity: [X:0,Y:100] Emit Range: [X:0,Y:0] Arc Range: [X:0,Y:0]";
            cParticleSystem system = Lib.System(new Game(), Lib.Blueprint(0, 10, "None", true, Lib.Emit(0, 16, 1, rising))
                + Lib.Blueprint(1, 40, "None", false, Lib.Explode(12, 1, 2, 2, onDeath)) + Lib.Blueprint(2, 0, "None", false));
            cEffect fx = system.spawnEffect("Fx");
            fx.BaseEmitterPosition = new Vector2(50, 70);
            fx.DestroyWhenDone = false; // else the dead emitter, still listed, ends the effect at once

            system.Update(Lib.Step, Vector2.Zero); // the emitter emits once and dies
            system.Update(Lib.Step, Vector2.Zero);
            Assert.Equal(new Vector2(50, 66), Lib.Elements(fx).Single().Pos);

            system.Update(Lib.Step, Vector2.Zero); // age 48 > 40, at (50, 64)
            List<cParticle> burst = Lib.Elements(fx);
            Assert.Equal(burstCount, burst.Count);
            Assert.All(burst, p =>
            {
                Assert.Equal(50f, p.Pos.X - p.Vel.X, 3);
                Assert.Equal(64f, p.Pos.Y - p.Vel.Y, 3);
            });
        }

        // Particles die once their age passes maxAge; an effect never holds more than its pool
        // of 150 (the burst gets 149: the dying emitter's particle is not back yet).
        [Fact]
        public void Particles_DieOfAge_AndAnEffectHoldsAtMost150()
        {
            cParticleSystem system = Lib.System(new Game(), Lib.Blueprint(0, 1, "None", true, Lib.Explode(200, 1, 2, 1)) + Lib.Blueprint(1, 50, "None", false));
            cEffect fx = system.spawnEffect("Fx");

            system.Update(Lib.Step, Vector2.Zero);
            Assert.Equal(149, Lib.Elements(fx).Count);

            system.Update(Lib.Step, Vector2.Zero);
            system.Update(Lib.Step, Vector2.Zero); // age 48, within 50
            Assert.Equal(149, Lib.Elements(fx).Count);

            system.Update(Lib.Step, Vector2.Zero); // age 64
            Assert.Empty(Lib.Elements(fx));
        }

        // 80 effects run at once: the 81st spawn gets null until a finished one is back.
        [Fact]
        public void EffectPool_NullWhenAll80Run_FreedByAFinishedEffect()
        {
            cParticleSystem system = Lib.System(new Game(), Lib.Blueprint(0, 1, "None", true, Lib.Explode(2, 1, 2, 1)) + Lib.Blueprint(1, 20, "None", false));
            for (int i = 0; i < 80; i++)
                Assert.NotNull(system.spawnEffect("Fx"));
            Assert.Null(system.spawnEffect("Fx"));

            system.Update(Lib.Step, Vector2.Zero); // emitters burst; their particles live on
            Assert.Null(system.spawnEffect("Fx"));

            system.Update(Lib.Step, Vector2.Zero); // the particles die
            Assert.NotNull(system.spawnEffect("Fx"));
        }
    }
}
