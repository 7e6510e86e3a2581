// Stand-in for the XNA Framework 3.1 (headless, see README): the game loop and its components.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One = 0, Two = 1, Three = 2, Four = 3 }

    public class GameTime
    {
        /// <summary>
        /// Only the elapsed game time is kept; the real-time and total-time arguments are dropped,
        /// unlike XNA's GameTime, which keeps all four.
        /// </summary>
        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public class GameComponent : IDisposable
    {
        public GameComponent(Game game)
        {
            Game = game;
            Enabled = true;
        }

        public Game Game { get; private set; }
        public bool Enabled { get; set; }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { Visible = true; }

        public bool Visible { get; set; }
        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent() { }
        public virtual void Draw(GameTime gameTime) { }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
        internal bool Initialized;

        protected override void InsertItem(int index, GameComponent item)
        {
            base.InsertItem(index, item);
            // Components added once the game has started are initialized at once.
            if (Initialized) item.Initialize();
        }
    }

    public class GraphicsDeviceManager
    {
        private readonly Game game;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
            game.graphicsManager = this;
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }

    /// <summary>
    /// Runs fixed steps of 1/60 s of game time, without sleeping, until Exit is called or the
    /// pad input on standard input ends.
    /// </summary>
    public class Game : IDisposable
    {
        /// <summary>
        /// The step is fixed here, while XNA lets a game change it through TargetElapsedTime.
        /// </summary>
        internal static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        internal GraphicsDeviceManager graphicsManager;
        private bool exitRequested;

        public Game()
        {
            Components = new GameComponentCollection();
            Content = new ContentManager(null);
            // IsActive stays true for the whole run here, while in XNA it turns false when the
            // game window loses focus.
            IsActive = true;
        }

        ~Game()
        {
            Dispose(false);
        }

        public GameComponentCollection Components { get; private set; }
        public ContentManager Content { get; set; }
        public bool IsActive { get; private set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsManager == null ? null : graphicsManager.GraphicsDevice; }
        }

        public void Run()
        {
            if (graphicsManager == null) new GraphicsDeviceManager(this);
            graphicsManager.CreateDevice();
            Screen.Reset();
            InputFeed.StartGame();
            GamerServices.Guide.Reset();
            exitRequested = false;

            Initialize();

            TimeSpan total = TimeSpan.Zero;
            for (int frame = 1; !exitRequested; frame++)
            {
                InputFeed.BeginFrame();
                total += Step;
                GameTime time = new GameTime(total, Step, total, Step);
                Update(time);
                Draw(time);
                Screen.EndFrame(frame);
                if (InputFeed.Ended) exitRequested = true;
            }
        }

        public void Exit()
        {
            exitRequested = true;
        }

        protected virtual void Initialize()
        {
            foreach (GameComponent component in new List<GameComponent>(Components))
                component.Initialize();
            Components.Initialized = true;
            LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in new List<GameComponent>(Components))
                if (component.Enabled) component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            foreach (GameComponent component in new List<GameComponent>(Components))
                if (component is DrawableGameComponent && ((DrawableGameComponent)component).Visible)
                    ((DrawableGameComponent)component).Draw(gameTime);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                foreach (GameComponent component in Components)
                    component.Dispose();
        }
    }
}
