/*
 * Writes an effect to disk as an XML-serialized cEffectContent and loads it back through
 * cParticleSystem.addEffect, so the tests go through the library's own content path. Each system
 * gets its own folder below one temp root, and that root is deleted when the process exits.
 * Elements, BaseEmitters and Running use reflection to read private fields the tests assert on.
 * Run hosts a small Game subclass: LoadContent calls the caller's load to create the particle
 * system, each Update drives it with a camera position, and Draw draws it. Console output is
 * captured around the whole run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using ChainReactionSDK;
using ChainReactionSDK.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Tests.Library
{
    /// <summary>
    /// Builds effects in the library's XML format, reads cEffect's private lists and runs a
    /// particle system inside Game.Run to read the frame lines the stand-in prints.
    /// </summary>
    internal static class Lib
    {
        /// <summary>An 8x8 RGBA PNG.</summary>
        public static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAYAAADED76LAAAAD0lEQVR4nGP4TwAwjAwFAIS1/wF0QtmAAAAAAElFTkSuQmCC");

        /// <summary>
        /// Both the elapsed times are 16 ms and the totals are zero. The tests count ages in these
        /// steps; for example, three Updates make an age of 48 ms.
        /// </summary>
        public static readonly GameTime Step = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16), TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        /// <summary>
        /// Zero position, velocity and ranges, so emitted particles start where their parent is and
        /// do not move.
        /// </summary>
        public const string StillArc = "Position: [X:0,Y:0] Velocity: [X:0,Y:0] Emit Range: [X:0,Y:0] Arc Range: [X:0,Y:0]";

        // cTextureManager cuts image paths at their first dot: no dot anywhere in these folders.
        private static readonly string root = Path.Combine(Path.GetTempPath(), "CrTests" + Guid.NewGuid().ToString("N"));

        static Lib()
        {
            // Only IOException is ignored here, so a folder still in use does not fail the process
            // exit.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
        }

        public static string NewFolder()
        {
            // Format "N" gives 32 hex digits with no hyphens or dots, which keeps the no-dot rule
            // for these paths.
            string folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The invisible "None" design, and "dot" (dot.png, 8x8) when asked.</summary>
        public static string Designs(bool dot)
        {
            // Both designs have events at 0 and 100 percent. "None" has alpha 0 at both ends, and
            // "dot" shrinks to half scale and fades to red with alpha 0.
            return "<designs><design label=\"None\" spriteURL=\"\" width=\"0\" height=\"0\">"
                + "<event percent=\"0\" scaleW=\"100\" scaleH=\"100\" r=\"1\" g=\"1\" b=\"1\" a=\"0\"/>"
                + "<event percent=\"100\" scaleW=\"100\" scaleH=\"100\" r=\"1\" g=\"1\" b=\"1\" a=\"0\"/></design>"
                + (dot ? "<design label=\"dot\" spriteURL=\"dot.png\" width=\"8\" height=\"8\">"
                    + "<event percent=\"0\" scaleW=\"100\" scaleH=\"100\" r=\"1\" g=\"1\" b=\"1\" a=\"1\"/>"
                    + "<event percent=\"100\" scaleW=\"50\" scaleH=\"50\" r=\"1\" g=\"0\" b=\"0\" a=\"0\"/></design>" : "")
                + "</designs>";
        }

        public static string Blueprint(int id, int life, string rep, bool baseEmitter, string triggers = "")
        {
            // lifespanMin and lifespanMax both take {1}, so every particle of the blueprint lives
            // exactly life ms. Gravity, orientation and stretch are all off.
            return string.Format("<blueprint id=\"{0}\" lifespanMin=\"{1}\" lifespanMax=\"{1}\" visualRep=\"{2}\" baseEmitter=\"{3}\" "
                + "gravityAffected=\"false\" gravityForce=\"0\" orientToVelocity=\"false\" stretchToVelocity=\"false\" "
                + "stretchToVelocityMultiplier=\"0\">{4}</blueprint>", id, life, rep, baseEmitter ? "true" : "false", triggers);
        }

        private static string Property(string name, object value)
        {
            // Invariant culture keeps a float such as 1.5 written as "1.5" even when a test runs
            // under de-DE.
            return string.Format(CultureInfo.InvariantCulture, "<triggerProperty name=\"{0}\" value=\"{1}\"/>", name, value);
        }

        public static string Emit(int timeMin, int timeMax, int emitId, string arc = StillArc)
        {
            return "<trigger type=\"cEmitTrigger\">" + Property("timemin", timeMin) + Property("timemax", timeMax)
                + Property("emitID", emitId) + Property("elementType", 0) + Property("arc", arc) + "</trigger>";
        }

        public static string Explode(int howMany, float min, float max, int emitId, bool onDeath = true)
        {
            // explodeOnDeath is written as lowercase "true" or "false" instead of bool's "True" or
            // "False".
            return "<trigger type=\"cExplodeTrigger\">" + Property("min", min) + Property("max", max) + Property("emitID", emitId)
                + Property("elementType", 0) + Property("emitHowMany", howMany) + Property("explodeOnDeath", onDeath ? "true" : "false") + "</trigger>";
        }

        /// <summary>
        /// A particle system whose effect "Fx" is loaded from content (fx.xml, a cEffectContent)
        /// in a new folder, with Images/dot.png beside it.
        /// </summary>
        public static cParticleSystem System(Game game, string blueprints, bool dot = false)
        {
            string folder = NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Images"));
            // dot.png is written even when no design uses it.
            File.WriteAllBytes(Path.Combine(Path.Combine(folder, "Images"), "dot.png"), Png);
            cEffectContent content = new cEffectContent { DesignsXML = Designs(dot), BlueprintsXML = "<blueprints>" + blueprints + "</blueprints>" };
            using (Stream stream = File.Create(Path.Combine(folder, "fx.xml")))
                new XmlSerializer(typeof(cEffectContent)).Serialize(stream, content);
            // The system is given the folder as its content root, and "fx" names fx.xml in it.
            cParticleSystem system = new cParticleSystem(game, folder);
            system.addEffect("Fx", "fx");
            return system;
        }

        private static object Field(object owner, string name)
        {
            // Only non-public instance fields are searched; a wrong name makes GetField return
            // null, so GetValue then throws NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static List<cParticle> Elements(cEffect effect) { return (List<cParticle>)Field(effect, "_elements"); }

        public static List<cParticle> BaseEmitters(cEffect effect) { return (List<cParticle>)Field(effect, "_baseEmitters"); }

        /// <summary>
        /// The field is read as a non-generic IList, so its element type does not have to be named
        /// here.
        /// </summary>
        public static int Running(cParticleSystem system) { return ((IList)Field(system, "_effectInstances")).Count; }

        public static void InCulture(string name, Action action)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            // The old culture comes back even when the action throws.
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        /// <summary>
        /// Runs a Game for the given frames: LoadContent makes the particle system, each Update
        /// calls before(frame), the system's Update with camPos(frame), then after(frame); Draw draws it
        /// at scale 1. Returns what the run printed.
        /// </summary>
        public static string Run(int frames, Func<Game, cParticleSystem> load, Func<int, Vector2> camPos, Action<int> before = null, Action<int> after = null)
        {
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            // Everything printed during the run, frame lines included, goes into output until the
            // finally block restores the old writer.
            Console.SetOut(output);
            try
            {
                // Disposing the host after Run ends releases the game.
                using (Host host = new Host { Frames = frames, Load = load, CamPos = camPos, Before = before, After = after })
                    host.Run();
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        private class Host : Game
        {
            public int Frames;
            public Func<Game, cParticleSystem> Load;
            public Func<int, Vector2> CamPos;
            public Action<int> Before, After;
            private cParticleSystem system;
            private SpriteBatch batch;
            private int frame;

            /// <summary>
            /// The manager is created in the constructor, so GraphicsDevice exists by the time
            /// LoadContent runs.
            /// </summary>
            public Host() { new GraphicsDeviceManager(this); }

            protected override void LoadContent()
            {
                batch = new SpriteBatch(GraphicsDevice);
                // The system can only be made here, because loading its content needs the game's
                // graphics device.
                system = Load(this);
            }

            protected override void Update(GameTime gameTime)
            {
                // Frame numbers start at 1, matching the numbers the callbacks and the tests use.
                frame++;
                if (Before != null) Before(frame);
                system.Update(gameTime, CamPos(frame));
                if (After != null) After(frame);
                // Exit is requested after the last frame's callbacks have run, so after(Frames)
                // still sees that frame.
                if (frame >= Frames) Exit();
                base.Update(gameTime);
            }

            protected override void Draw(GameTime gameTime)
            {
                // The particles are drawn with additive blending at scale 1.
                batch.Begin(SpriteBlendMode.Additive);
                system.draw(batch, 1f);
                batch.End();
                base.Draw(gameTime);
            }
        }
    }
}
