using System;
using System.Linq;
using ChainReactionSDK;
using ChainReactionSDK.Engine;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests.Library
{
    public class ParsingTests
    {
        // cEmitArc reads its four vectors by label, X then Y, numbers in invariant culture.
        [Fact]
        public void EmitArc_ReadsItsFourVectors()
        {
            Type arcType = typeof(cEffect).Assembly.GetType("ChainReactionSDK.Engine.cEmitArc");
            object arc = null;
            Lib.InCulture("de-DE", () => arc = Activator.CreateInstance(arcType,
                "Position: [X:1,Y:2] Velocity: [X:-3.5,Y:60] Emit Range: [X:5,Y:6] Arc Range: [X:40,Y:41]"));
            Func<string, Vector2> read = name => (Vector2)arcType.GetProperty(name).GetValue(arc, null);

            Assert.Equal(new Vector2(1, 2), read("Position"));
            Assert.Equal(new Vector2(-3.5f, 60), read("Velocity"));
            Assert.Equal(new Vector2(5, 6), read("EmitRange"));
            Assert.Equal(new Vector2(40, 41), read("ArcRange"));
        }

        // The events around a percent: the last at or below it and the first above it, whatever
        // the order they are listed in; below every inner event the first listed stays, and past
        // the last inner one the event at 100 follows.
        [Fact]
        public void SurroundingEvents_AreThePairAroundThePercent()
        {
            cVisualRepManager reps = new cVisualRepManager("");
            reps.parseDesigns("<designs><design label=\"None\" spriteURL=\"\" width=\"8\" height=\"8\"><event percent=\"0\"/>"
                + "<event percent=\"30\"/><event percent=\"60\"/><event percent=\"20\"/><event percent=\"70\"/><event percent=\"100\"/>"
                + "</design></designs>");
            cVisualRepresentation rep = reps.getRep("None");
            Func<int, int[]> around = percent => rep.getSurroundingEvents(percent).Select(e => e.Percent).ToArray();

            Assert.Equal(new[] { 30, 60 }, around(50));
            Assert.Equal(new[] { 30, 60 }, around(30));
            Assert.Equal(new[] { 0, 20 }, around(10));
            Assert.Equal(new[] { 70, 100 }, around(80));
        }

        // A blueprint reads every attribute (floats in invariant culture), finds its design by
        // label and keeps its triggers in file order.
        [Fact]
        public void Blueprint_ReadsItsAttributesAndTriggers()
        {
            cEffect fx = new cEffect(new cParticleSystem(new Game(), ""));
            fx.VisRepManager.parseDesigns(Lib.Designs(false));
            Lib.InCulture("de-DE", () => fx.BlueprintManager.parseBluePrints(fx, "<blueprints><blueprint id=\"7\" lifespanMin=\"300\" "
                + "lifespanMax=\"600\" visualRep=\"None\" baseEmitter=\"true\" gravityAffected=\"true\" gravityForce=\"0.05\" "
                + "orientToVelocity=\"true\" stretchToVelocity=\"true\" stretchToVelocityMultiplier=\"1.5\">"
                + Lib.Emit(0, 16, 7) + Lib.Explode(3, 1, 2, 7) + "</blueprint></blueprints>"));

            cParticleBlueprint bp = fx.BlueprintManager.getByID(7);
            Assert.Equal(new object[] { 300, 600, true, true, 0.05f, true, true, 1.5f },
                new object[] { bp.LifespanMin, bp.LifespanMax, bp.BaseEmitter, bp.GravityAffected, bp.GravityForce,
                    bp.OrientToVelocity, bp.StretchToVelocity, bp.StretchToVelocityMultiplier });
            Assert.Same(fx.VisRepManager.getRep("None"), bp.VisualRep);
            Assert.Equal(new[] { "cEmitTrigger", "cExplodeTrigger" }, bp.Triggers.Select(t => t.GetType().Name));
        }

        // A design reads its size and its events' percent, scale and colour; a colour channel
        // missing from an event stays 0.
        [Fact]
        public void Design_ReadsItsEvents_MissingColourChannelStaysZero()
        {
            cVisualRepManager reps = new cVisualRepManager("");
            Lib.InCulture("de-DE", () => reps.parseDesigns("<designs><design label=\"None\" spriteURL=\"\" width=\"12\" height=\"6\">"
                + "<event percent=\"0\" scaleW=\"150\" scaleH=\"80\" r=\"0.5\" g=\"0.25\" b=\"1\"/>"
                + "<event percent=\"100\" scaleW=\"50\" scaleH=\"40\" r=\"1\" g=\"1\" b=\"1\" a=\"0.75\"/></design></designs>"));
            cVisualRepresentation rep = reps.getRep("None");
            cEvent[] events = rep.getSurroundingEvents(0);

            Assert.Equal(new[] { 12, 6 }, new[] { rep.Width, rep.Height });
            Assert.Equal(new[] { 0, 150, 80 }, new[] { events[0].Percent, events[0].ScaleW, events[0].ScaleH });
            Assert.Equal(new Vector4(0.5f, 0.25f, 1, 0), events[0].Colour);
            Assert.Equal(new[] { 100, 50, 40 }, new[] { events[1].Percent, events[1].ScaleW, events[1].ScaleH });
            Assert.Equal(new Vector4(1, 1, 1, 0.75f), events[1].Colour);
        }
    }
}
