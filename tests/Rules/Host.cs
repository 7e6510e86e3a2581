/*
 * Test hosts that run real XNA games briefly and return what they printed. Host is a bare game:
 * its load callback runs in LoadContent, and its frame callback runs on each Update until it
 * returns false. Rig subclasses the real game instead: it runs the game's own LoadContent, hands
 * itself to the body, then exits, and it reaches private fields and methods through reflection.
 * MenuSys does the same for the menu system object. Time.Step builds the GameTime values that
 * tests pass to Update calls. Both Run methods wrap the whole game run in GameRun.Capture,
 * together with the input text.
 */
using System;
using System.IO;
using System.Reflection;
using AlphaRoids;
using AlphaRoids.Entities.Common;
using ChainReactionSDK;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Tests.Rules
{
    /// <summary>
    /// A bare 1280x720 Game on the game's Content. Load runs in LoadContent, Frame (if any) each
    /// Update until it returns false; pads read the input text; Run returns what was printed.
    /// </summary>
    internal sealed class Host : Game
    {
        private readonly Action<Host> load;
        private readonly Func<Host, GameTime, bool> frame;

        /// <summary>The game's play area (AlphaBlasters.PlayZone).</summary>
        public static readonly Rectangle PlayZone = new Rectangle(96, 54, 1728, 972);

        public cParticleSystem Particles;
        public PopUpManager PopUps;
        public SoundBank Sounds;

        private Host(Action<Host> load, Func<Host, GameTime, bool> frame)
        {
            // The device manager registers itself with the game when it is constructed, so no
            // field is needed; the preferred back buffer gives the 1280x720 view.
            new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
            Content.RootDirectory = "Content";
            this.load = load;
            this.frame = frame;
        }

        protected override void LoadContent()
        {
            load(this);
            if (frame == null) Exit();
        }

        protected override void Update(GameTime gameTime)
        {
            // When frame returns false, the run ends after this frame's Update; tests use the
            // frame's own count or log to decide when to stop.
            if (!frame(this, gameTime)) Exit();
        }

        /// <summary>Particles, pop-ups and sounds made as AlphaBlasters.LoadContent makes them.</summary>
        public Host BuildWorld()
        {
            // The wave bank is kept in no field; it only has to be created on the audio engine,
            // before the sound bank, so that the cues can play.
            var audio = new AudioEngine("Content\\SFX\\AlphaRoids.xgs");
            new WaveBank(audio, "Content\\SFX\\Wave Bank.xwb");
            Sounds = new SoundBank(audio, "Content\\SFX\\Sound Bank.xsb");
            Particles = new cParticleSystem(this, "Particle Effects\\Images");
            Particles.EffectsPath = "Particle Effects";
            Particles.addEffect("Engine", "DotParticle");
            Particles.addEffect("Splosion", "DotSplosion");
            Particles.addEffect("BadSplosion1", "BadSplosion1");
            Particles.addEffect("BadSplosion2", "BadSplosion2");
            Particles.addEffect("SmallBadSplosion", "SmallBadSplosion");
            PopUps = new PopUpManager(this, Content.Load<SpriteFont>("TitleFont"));
            return this;
        }

        /// <summary>A bullet pool with its textures, bounded by the play area.</summary>
        public Bullets NewBullets()
        {
            var b = new Bullets(this);
            b.LoadContent(Content);
            // With PlayZone as Bounds, non-wrapping bullets are returned to the pool once they
            // leave the play area, as BulletRules checks.
            b.Bounds = PlayZone;
            return b;
        }

        public static string Run(string input, Action<Host> load, Func<Host, GameTime, bool> frame = null)
        {
            return GameRun.Capture(input, () => { using (var h = new Host(load, frame)) h.Run(); });
        }
    }

    /// <summary>
    /// The real game, stopped right after its LoadContent: Body sees its managers, players and
    /// menus as the game built them (private members through reflection).
    /// </summary>
    internal sealed class Rig : AlphaBlasters
    {
        /// <summary>
        /// Covers public and non-public instance members, so Get, Set and Call reach AlphaBlasters
        /// members whatever their access. Lookups go through typeof(AlphaBlasters), so members
        /// declared only on Rig are not found.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Action<Rig> body;

        public Rig(Action<Rig> body) { this.body = body; }

        protected override void LoadContent()
        {
            // The body runs after the game has built its managers, players and menus, so it sees
            // them as loaded; Exit ends the run once the body returns.
            base.LoadContent();
            if (body != null) body(this);
            Exit();
        }

        public T Get<T>(string field) { return (T)typeof(AlphaBlasters).GetField(field, Any).GetValue(this); }
        public void Set(string field, object value) { typeof(AlphaBlasters).GetField(field, Any).SetValue(this, value); }

        public object Call(string method, params object[] args)
        {
            // Unwrapping the invocation exception means a failing game method surfaces with its
            // own exception type in the test.
            try { return typeof(AlphaBlasters).GetMethod(method, Any).Invoke(this, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// A new wrapper is made on each access around whatever object the game's Menus field holds
        /// at that moment.
        /// </summary>
        public MenuSys Menus { get { return new MenuSys(Get<object>("Menus")); } }

        public static void Run(Action<Rig> body)
        {
            // Set before the Rig is constructed, so the variable is in place for the whole run.
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", GameRun.NewStorage());
            GameRun.Capture("", () => { using (var r = new Rig(body)) r.Run(); });
        }
    }

    /// <summary>The game's internal MenuSystem, reached through reflection.</summary>
    internal sealed class MenuSys
    {
        /// <summary>
        /// Resolved once by name from the game's assembly. F and M call GetField and GetMethod with
        /// no binding flags, so only public members are found.
        /// </summary>
        private static readonly Type T = typeof(AlphaBlasters).Assembly.GetType("AlphaRoids.MenuSystem");
        private readonly object o;

        public MenuSys(object menuSystem) { o = menuSystem; }

        private object F(string name) { return T.GetField(name).GetValue(o); }
        private void F(string name, object v) { T.GetField(name).SetValue(o, v); }
        private object M(string name, params object[] args)
        {
            try { return T.GetMethod(name).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public string Current { get { return (string)F("CurrentMenu"); } set { F("CurrentMenu", value); } }
        public bool Show { set { F("ShowMenus", value); } }
        public int Selected { get { return (int)F("SelectedIndex"); } set { F("SelectedIndex", value); } }
        public Menu this[string name] { get { return ((System.Collections.Generic.Dictionary<string, Menu>)F("Menus"))[name]; } }

        public void Update() { M("Update", Time.Step(1 / 60.0)); }
        public void ChangeVal(int amount) { M("ChangeVal", amount); }
        public string Activate() { return (string)M("ActivateItem"); }

        /// <summary>Shows menu Name with the item called Item selected.</summary>
        public void Select(string menu, string item)
        {
            Show = true;
            Current = menu;
            // FindIndex gives -1 when no item has that name, and Selected then holds -1.
            Selected = this[menu].Items.FindIndex(i => i.Name == item);
        }
    }

    internal static class Time
    {
        public static GameTime Step(double seconds)
        {
            // For example, Step(1/60.0) rounds 166666.67 to 166667 ticks. All four spans are
            // equal, so total and elapsed game and real time each equal the step.
            TimeSpan s = TimeSpan.FromTicks((long)Math.Round(seconds * TimeSpan.TicksPerSecond));
            return new GameTime(s, s, s, s);
        }
    }
}
