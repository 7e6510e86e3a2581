#region _ ( using Declarations ) _
// =============================================
//                  USINGS
// =============================================

using System;
using Microsoft.Xna.Framework;

#endregion _ ( using Declarations ) _








namespace AlphaRoids
{
    #region _ ( class AlphaBlaster ) _
    // =============================================
    //              class AlphaBlasters
    // =============================================
    /// <summary>
    /// Primary Game Object
    /// </summary>
    public class AlphaBlasters : Microsoft.Xna.Framework.Game
    {


        // =============================================
        //                 PRIVATE MEMBERS
        // =============================================
        // XNA Graphics
        private Microsoft.Xna.Framework.GraphicsDeviceManager     graphics;       // Gfx Device Man
        private Microsoft.Xna.Framework.Graphics.SpriteBatch      spriteBatch;    // Batching Device
        /// <summary>
        /// Opened from device on demand in LoadLocalScores and SaveLocalScores, and disposed again
        /// in each one's finally block, so it is only open during those calls.
        /// </summary>
        private Microsoft.Xna.Framework.Storage.StorageContainer  StoreSpace;     // For local save data
        private Microsoft.Xna.Framework.Storage.StorageDevice     device;         // Storage Device
        /// <summary>
        /// Holds the pending storage selector request. SetupStorage only begins a new request while
        /// this is null, and StorageCallBack clears it once the selection has finished.
        /// </summary>
        private System.IAsyncResult                               result;         // What Storage callback returns
        /// <summary>
        /// Chosen by SetPresence from CurrentState; any state that method does not list keeps the
        /// value from the previous frame.
        /// </summary>
        private Microsoft.Xna.Framework.GamerServices.GamerPresenceMode gpm;      // Current presence mode

        // Game

        private SubSystems.InputManager.InputManager        Inputs;             // Brings the Signed in Gamers And Controllers Together
        /// <summary>
        /// Drives both the Update and the Draw dispatch. GamePlayUpdate and GamePlayDraw treat
        /// values that are positive multiples of ten as play states. Pausing adds one and unpausing
        /// subtracts one, so each paused state sits directly above its play state.
        /// </summary>
        private GameState                                   CurrentState;       // What the Game is doing right now

        /// <summary>
        /// Set from the controller reported by Inputs.GetFirstSelected on the splash or join
        /// screen, or from MenuController when a game starts. It indexes both Inputs and
        /// SignedInGamers.
        /// </summary>
        private Microsoft.Xna.Framework.PlayerIndex         PlayerOne;          // The First Player To Join the Game
        /// <summary>
        /// Starts as PlayerIndex.Two. Single player paths such as ApplyOptions and SetPresence
        /// still index with it.
        /// </summary>
        private Microsoft.Xna.Framework.PlayerIndex         PlayerTwo = Microsoft.Xna.Framework.PlayerIndex.Two; // The Second Player To Join
        /// <summary>
        /// A cast of -1 marks that no controller owns the menus yet. BuildHighscoreTexts returns
        /// early while it holds this value, and UpdateSplash replaces it with the first controller
        /// that selects.
        /// </summary>
        private Microsoft.Xna.Framework.PlayerIndex         MenuController = (Microsoft.Xna.Framework.PlayerIndex)(-1); // The One Who Controlls the Menuing System

        /// <summary>
        /// Both players are built once in Initialize and reused across games; Init, Reset and
        /// ApplyOptions prepare them for each new round.
        /// </summary>
        private Entities.Player                             cPlayerOne;         // Player One Steward
        private Entities.Player                             cPlayerTwo;         // Player Two Steward

        /// <summary>
        /// Seconds accumulated in UpdateGO. Input is ignored until it reaches one second, and it is
        /// zeroed when a game ends and when the game over screen is left.
        /// </summary>
        private double                                      GameOverTime        = 0d;                       // Time since the game was over

        /// <summary>
        /// Keyed by the int value of the play GameState a manager runs in, so GamePlayUpdate and
        /// GamePlayDraw find the active manager with one lookup on CurrentState.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, Entities.Common.IManager> Managers;             // A Dictionary of Entity Managers
        /// <summary>
        /// Rewritten by the TryGetValue lookups in GamePlayUpdate and GamePlayDraw each frame.
        /// UpdatePaused and SetPresence use whatever value those lookups last left here.
        /// </summary>
        private Entities.Common.IManager                    CurrentManager;     // The Current Entity Manager

        /// <summary>
        /// One container shared by both players. Each bullet's Owner tells TestCollisions which
        /// player to credit for a kill.
        /// </summary>
        private Bullets                                     PlayerBullets;      // Container for the Player's Bullets
        private Bullets                                     BaddyBullets;       // Container for the "bad" bullets - Provided to Spawn and Roid Managers

        private Entities.Common.PopUpManager                PopUps;             // Scoring Notification Popup system
        private SubSystems.UI_Systems.FlashManager          Flashes;            // Screen Flashing Manager/Generator
        private MenuSystem                                  Menus;              // Menu System
        private Entities.RoidManager                        Roids;              // Roid and Ion Manager 
        private Entities.AlphaVaders.VaderManager           Vaders;             // AlphaVaders System
        
        /// <summary>
        /// One particle system shared by both players and all managers, always drawn in an additive
        /// batch.
        /// </summary>
        private ChainReactionSDK.cParticleSystem            psys;               // Particle System

        private Spawner                                     Spawn;              // Spawn Manager

        private StarField                                   Stars;              // Star Field Background System

        private Microsoft.Xna.Framework.Audio.AudioEngine   Audio;              // Audio Engine
        private Microsoft.Xna.Framework.Audio.WaveBank      Waves;              // Sounds Loaded into Memory
        private Microsoft.Xna.Framework.Audio.SoundBank     Sounds;             // Playable Sounds
        private Microsoft.Xna.Framework.Audio.AudioCategory DefaultCat;         // Default audio category

        /// <summary>
        /// Spans 96..1824 by 54..1026, a margin of 96 and 54 inside the 1920 by 1080 field the
        /// camera is created with. It is handed to the managers, the players and the bullet
        /// containers as their bounds.
        /// </summary>
        private Microsoft.Xna.Framework.Rectangle           PlayZone;           // The Boundaries around the play Area

        private Debugging.BasicPrimitives                   BP;                 // Basic Primitive Shape Rendering Control

        /// <summary>
        /// Given to the managers as a target in place of a player who is not alive, in
        /// GamePlayUpdate.
        /// </summary>
        private Microsoft.Xna.Framework.Vector2                       badTarget = new Microsoft.Xna.Framework.Vector2(-1921f, -1081f); // Where the "bad" entities will go for a target if there is no player
        /// <summary>
        /// Decreased by 0.08 degrees on each UpdateAWars call, and used there as the Y rotation for
        /// CamPos.
        /// </summary>
        private float                                       Radians;            // Rotational Location of camera when rotating

        private SubSystems.SimpleCam                        Cam;                // The Camera Control System
        private Microsoft.Xna.Framework.Vector3               CamPos = Microsoft.Xna.Framework.Vector3.Forward; // Position of the camera

        /// <summary>
        /// Set by the Purchase Game item, and by TryBuyGame when a purchase cannot start yet. While
        /// it is set, UpdateTrials retries TryBuyGame whenever no purchase is processing and the
        /// Guide is hidden.
        /// </summary>
        private bool                                        PurchaseEntered;    // Has the user pushed the Purchase button on the Marketplace screen
        /// <summary>
        /// Set by PrivCallBack when the user chooses Sign In. UpdateTrials opens the sign in pane
        /// once the Guide is hidden, then clears it.
        /// </summary>
        private bool                                        ShowSignin;         // Sign In Required
        /// <summary>
        /// Blocks the automatic purchase retry in UpdateTrials. A sign in or sign out event, the Ok
        /// choice, or a successful Marketplace call clears it.
        /// </summary>
        private bool                                        PurchaseProcessing; // Purchase is in Progress
        /// <summary>
        /// Chosen by StartCW and StartAR. It gates the second player's updates, draws, collisions
        /// and most of their input checks.
        /// </summary>
        private bool                                        MultiPlay;          // It Takes Two to Tango
        /// <summary>
        /// Set when gameplay pauses, and cleared on resume or quit. While set, Draw adds the paused
        /// text after base.Draw.
        /// </summary>
        private bool                                        bDrawPaused;        // We've paused the game
        /// <summary>
        /// True for the rest of the frame in which play starts or resumes, and reset at the end of
        /// every Update. This stops the same Start press that resumed play from pausing it again in
        /// GamePlayUpdate. Starting true covers the first frame.
        /// </summary>
        private bool                                        wasPaused           = true; // We were paused on the last loop pass
        /// <summary>
        /// Set once InitHSNetwork attaches the network. Together with nw, it stops Update from
        /// retrying the attach.
        /// </summary>
        private bool                                        HSNetworkLoading;   // Is Network Loading In Progress

        /// <summary>
        /// Marks that the trial screen was reached from Quit, so B there calls Exit.
        /// </summary>
        private bool                                        TrialQuit;          // We're Quitting For Real
        /// <summary>
        /// Makes BuildHighscoreTexts read the self-kept lists instead of the storage query. Toggled
        /// with the shoulder buttons on the high score screen.
        /// </summary>
        private bool                                        LocalScores;        // Show local scores

        /// <summary>
        /// Backing fields for the properties below. Set them through the properties so the Saving
        /// Scores item stays in step.
        /// </summary>
        private bool                                        storageRefused;     // We don't want to save anything
        private bool                                        P1Joined;           // Player One has joined
        private bool                                        P2Joined;           // Player Two has joined
        private bool                                        deviceFailed;       // Storage is broke
        private bool                                        deviceReady;        // Storage is ready
        /// <summary>
        /// Starts true while the Easy Mode item starts at 0. ApplyOptions in LoadContent, or
        /// UpdateSplash, brings the two into line.
        /// </summary>
        private bool                                        easy                = true; // Easy mode
        /// <summary>
        /// Selects the wider high score table layout in BuildHighscoreTexts.
        /// </summary>
        private bool                                        FullHD;             // Are we in HD?
        /// <summary>
        /// MessageRequired asks Update to show the storage warning box. MessageShowed stops the box
        /// being opened again each frame until a new failure clears it.
        /// </summary>
        private bool                                        MessageRequired;    // Something bad has happened and we need to tell the player
        private bool                                        MessageShowed;      // The message has already been shown
        /// <summary>
        /// Copied from the controller settings menu by ApplyOptions, and passed to each player by
        /// InitPlayer.
        /// </summary>
        private bool                                        RightTriggerGo      = false; // Does the player controll in AlphaRoids with the right trigger or not?
        private bool                                        SnapDirection       = false; // Does pushing the control stick guide the ship or not?
        /// <summary>
        /// 0 selects Currency Blaster scores and 1 selects Alpha Roids, matching GetGameType. It
        /// starts at -1, and BuildHighscoreTexts clamps it into 0..1. StartCW, StartAR and
        /// InitPlayer set it so AddHighscore files the finished game under the right type.
        /// </summary>
        private int                                         HSTypeFilter = -1;  // Index of which game type highscores are being displayed
        /// <summary>
        /// Kept so the properties and UpdateMenus can change these items without searching the
        /// menus. BuyGame is only set in trial mode and is nulled once it has been removed.
        /// </summary>
        private MenuItem                                    EasyModeItem;       // ie The Option
        private MenuItem                                    Savingscores;       // The Saving Scores Option
        private MenuItem                                    BuyGame;           // The Purchase Game Option

        private System.Collections.Generic.List<Highscores2.Highscore>  HighScores; // All the Highscores This Device can hold

        private Microsoft.Xna.Framework.Graphics.Color                   p1Color;            // Player one color
        private Microsoft.Xna.Framework.Graphics.Color                   p2Color;            // Player two color

        /// <summary>
        /// Attached in InitHSEngine; its events drive the storage callbacks further down.
        /// </summary>
        private Highscores2.Storage                         st;                 // Saves and Loads Highscores
        private Highscores2.Network                         nw;                 // Finds Betters Online
        /// <summary>
        /// Each list holds one entry per gamertag and is sorted high to low, then cut to ten
        /// entries, by PruneLocalScores. SaveLocalScores writes them as XML.
        /// </summary>
        private System.Collections.Generic.List<Highscores2.Highscore>  ARLocalScores;     // Self-kept score list for Alpha Roids
        private System.Collections.Generic.List<Highscores2.Highscore>  CWLocalScores;     // Self-kept score list for CWars

        /// <summary>
        /// Rebuilt from scratch by BuildHighscoreTexts and drawn as is by DrawHSTexts. UpdateSplash
        /// builds it only while it is empty.
        /// </summary>
        private System.Collections.Generic.List<SubSystems.HighScores.Text>             HStexts = new System.Collections.Generic.List<SubSystems.HighScores.Text>(); // Texts for the High Score Screen
        private System.Collections.Generic.List<SubSystems.HighScores.Text>             HelpTexts = new System.Collections.Generic.List<SubSystems.HighScores.Text>(); // Texts for the Help Screen

        /// <summary>
        /// DrawUI clears these by setting Length to 0 and refills them each call, so drawing the
        /// score, level and lives reuses the builders instead of making new strings every frame.
        /// </summary>
        private System.Text.StringBuilder                   PlayerScore;        // Used when drawing the UI
        private System.Text.StringBuilder                   LevelStat;          // "" ""
        private System.Text.StringBuilder                   LivesCounter;       // "" ""
        private System.Text.StringBuilder                   MiscStrings;        // From preventing Malloc-happiness

        /// <summary>
        /// Replaced with a new list by each BuildTrialTexts call.
        /// </summary>
        private System.Collections.Generic.List<SubSystems.HighScores.Text>             TrialTexts;         // Texts for the Trial Player
        /// <summary>
        /// Points at whichever list the last Draw*Texts call drew.
        /// </summary>
        private System.Collections.Generic.List<SubSystems.HighScores.Text>             displayText;        // The currently displayed texts

        private Microsoft.Xna.Framework.Media.Song                     MenuSong;           // The menu theme song

        private Microsoft.Xna.Framework.Media.Song                     Song2;              // The Currency Wars song
        private Microsoft.Xna.Framework.Media.Song                     Song1;              // The Alpha Roids song

        private Microsoft.Xna.Framework.Graphics.SpriteFont            Font;               // General Font

        private Microsoft.Xna.Framework.Graphics.Texture2D             BombTex;            // Bomb Marker For Lives Counter
        private Microsoft.Xna.Framework.Graphics.Texture2D             StarTex;            // For Enemy Spawn Generator/Wormhole
        private Microsoft.Xna.Framework.Graphics.Texture2D             WBeamTex;           // For Wide Beam Powerup
        private Microsoft.Xna.Framework.Graphics.Texture2D             UpgradeTex;         // For Upgrays

        /// <summary>
        /// Preset 3 is used during play and preset 4 while paused; the pause code switches between
        /// them.
        /// </summary>
        private BloomPostprocess.BloomComponent bloom; // Bloom Post Process Component

        // =============================================
        //              PUBLIC PROPERTIES
        // =============================================
        #region _ ( Public Properties ) _

        private Microsoft.Xna.Framework.Vector2 ScreenCenter { get { return new Microsoft.Xna.Framework.Vector2 (GraphicsDevice.Viewport.Width / 2, 
                                                                                                    GraphicsDevice.Viewport.Height / 2); } }

        /// <summary>
        /// Setting it mirrors the value into the Easy Mode item (1 for true), skipping the item
        /// while it has not been built yet.
        /// </summary>
        private bool EasyMode
        {
            get { return easy; }
            set { if (EasyModeItem != null) EasyModeItem.Value = value ? 1 : 0; easy = value; }
        }

        /// <summary>
        /// These three setters keep one rule: Saving Scores shows 1 only while storage is not
        /// refused, has not failed and the device is ready; otherwise it shows 0. Each setter
        /// writes Savingscores without a null check, so they rely on InitializeMenus having run.
        /// </summary>
        private bool StorageRefused
        {
            get { return storageRefused; }
            set { storageRefused = value; if (value || DeviceFailed || !DeviceReady) Savingscores.Value = 0; else Savingscores.Value = 1; }
        }

        private bool DeviceReady
        {
            get { return deviceReady; }
            set { deviceReady = value; if (!value || StorageRefused || DeviceFailed) Savingscores.Value = 0; else Savingscores.Value = 1; }
        }

        private bool DeviceFailed
        {
            get { return deviceFailed; }
            set { deviceFailed = value; if (value || StorageRefused || !DeviceReady) Savingscores.Value = 0; else Savingscores.Value = 1; }
        }

        #endregion _ ( Public Properties ) _

        // =============================================
        //              CONSTRUCTION / XNA SETUP
        // =============================================
        #region _ ( Construction ) _

        public AlphaBlasters()
        {
            graphics = new Microsoft.Xna.Framework.GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Initialize passes these sizes to the camera together with a 1920 by 1080 field.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // The capacities are starting sizes only; a StringBuilder grows if a value needs more
            // room.
            PlayerScore     = new System.Text.StringBuilder(10);
            LevelStat       = new System.Text.StringBuilder(10);
            LivesCounter    = new System.Text.StringBuilder(7);
            MiscStrings     = new System.Text.StringBuilder(15);

            // Room for eleven: AddLocalScore can append an eleventh entry before PruneLocalScores
            // cuts the list back to ten.
            CWLocalScores   = new System.Collections.Generic.List<Highscores2.Highscore>(11);
            ARLocalScores   = new System.Collections.Generic.List<Highscores2.Highscore>(11);

            // Gamer services need this component; Initialize and later code call the Guide and
            // read SignedInGamers.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            PlayZone = new Microsoft.Xna.Framework.Rectangle(96, 54, 1728, 972);

            HighScores = new System.Collections.Generic.List<Highscores2.Highscore>();

            // Created here but initialized in Initialize. Every controller lookup below goes
            // through its PlayerIndex indexer.
            Inputs = new SubSystems.InputManager.InputManager(this);

            bloom = new BloomPostprocess.BloomComponent(this);
            // UpdatePaused and GamePlayUpdate swap this to preset 4 while paused and back to 3 on
            // resume or quit.
            bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[3];
            Components.Add(bloom);
        }

        /// <summary>
        /// On finalization, writes the local score lists and starts saving the storage scores
        /// before disposing the game.
        /// </summary>
        ~AlphaBlasters()
        {
            SaveLocalScores();

            if (st != null) st.StartSaving();

            base.Dispose();
        }

        protected override void Initialize()
        {
            // The camera gets the back buffer size and a 1920 by 1080 field, and starts centred on
            // the world origin.
            Cam = new SubSystems.SimpleCam(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight, 1920, 1080);
            Cam.Position = Microsoft.Xna.Framework.Vector2.Zero;
            Cam.CreateFields(0.4);

            Inputs.Initialize();

            // Sign in and sign out clear the purchase hold and rebuild the score and trial texts.
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedOut += SignedOutCallback;
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedIn += SignedInCallback;

            // Attaches the score storage, starts loading it and tries to attach the score network.
            InitHSEngine();

            // One enemy bullet container is shared by all three managers, and one player container
            // by both players.
            BaddyBullets = new Bullets(this);
            PlayerBullets = new Bullets(this);

            psys = new ChainReactionSDK.cParticleSystem(this, "Particle Effects\\Images");

            // Each manager shares the enemy bullets and the particle system with the others.
            Roids = new Entities.RoidManager(this, BaddyBullets, psys, PlayZone);
            Spawn = new Spawner(this, BaddyBullets, psys, PlayZone);
            Vaders = new Entities.AlphaVaders.VaderManager(this, BaddyBullets, psys);

            Menus = new MenuSystem(this, "Alpha Blasters");

            // Each manager is registered under its play state's int so GamePlayUpdate can look it
            // up from CurrentState. AlphaWars has no entry, so the lookup fails in that state.
            Managers = new System.Collections.Generic.Dictionary<int, Entities.Common.IManager>();
            Managers.Add((int)GameState.AlphaRoids, Roids);
            Managers.Add((int)GameState.CurrencyWars, Spawn);
            Managers.Add((int)GameState.AlphaVaders, Vaders);

            // Both players fire into PlayerBullets and are bounded by PlayZone.
            cPlayerOne = new Entities.Player(this, psys, PlayerBullets);
            cPlayerOne.Bounds = PlayZone;
            cPlayerTwo = new Entities.Player(this, psys, PlayerBullets);
            cPlayerTwo.Bounds = PlayZone;

            // Builds the menus that ApplyOptions reads at the end of LoadContent, so it has to run
            // before that call.
            InitializeMenus();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new Microsoft.Xna.Framework.Graphics.SpriteBatch(GraphicsDevice);

            // The menu theme plays now; StartAR and the join screen start Song1 for Alpha Roids,
            // and StartCW starts Song2 for Currency Wars.
            MenuSong = Content.Load<Microsoft.Xna.Framework.Media.Song>("Music\\TheDarkness");
            Song1 = Content.Load<Microsoft.Xna.Framework.Media.Song>("Music\\BBG");
            Song2 = Content.Load<Microsoft.Xna.Framework.Media.Song>("Music\\Nihil Novi");

            // MediaPlayer.IsRepeating is a player-wide setting, so repeat stays on for every later
            // Play call.
            Microsoft.Xna.Framework.Media.MediaPlayer.IsRepeating = true;
            Microsoft.Xna.Framework.Media.MediaPlayer.Play(MenuSong);

            // The XACT engine must exist before the wave bank and sound bank built on it. Update
            // calls Audio.Update on each active frame.
            Audio = new Microsoft.Xna.Framework.Audio.AudioEngine("Content\\SFX\\AlphaRoids.xgs");
            Waves = new Microsoft.Xna.Framework.Audio.WaveBank(Audio, "Content\\SFX\\Wave Bank.xwb");
            Sounds = new Microsoft.Xna.Framework.Audio.SoundBank(Audio, "Content\\SFX\\Sound Bank.xsb");

            // Every entity that plays cues shares this one sound bank.
            Spawn.SFX = Sounds;
            Roids.SFX = Sounds;
            cPlayerOne.SFX = Sounds;
            cPlayerTwo.SFX = Sounds;
            Vaders.SFX = Sounds;

            // ApplyOptions later sets this category's volume from the Sound item.
            DefaultCat = Audio.GetCategory("Default");

            // Draws the play area outline that BuildAreaBounds rebuilds.
            BP = new Debugging.BasicPrimitives(GraphicsDevice);
            BP.Thickness = 2f;
            BP.Colour = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;

            BombTex = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Images\\OBomb");
            StarTex = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Images\\Star");
            WBeamTex = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Images\\WideBeam");
            UpgradeTex = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Images\\Upgraydd");

            Menus.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("TitleFont");
            Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");

            psys.EffectsPath = "Particle Effects";
            psys.addEffect("Engine", "DotParticle");
            psys.addEffect("Splosion", "DotSplosion");
            psys.addEffect("BadSplosion1", "BadSplosion1");
            psys.addEffect("BadSplosion2", "BadSplosion2");
            psys.addEffect("SmallBadSplosion", "SmallBadSplosion");

            // StarField loads its own content, and Draw renders it first, behind everything else.
            Stars = new StarField(this);
            Stars.LoadContent();

            BaddyBullets.LoadContent(Content);
            PlayerBullets.LoadContent(Content);
            // Both bullet containers use PlayZone as their bounds; enemy shots are drawn in
            // HotPink.
            PlayerBullets.Bounds = PlayZone;
            BaddyBullets.Bounds = PlayZone;
            BaddyBullets.DrawColor = Microsoft.Xna.Framework.Graphics.Color.HotPink;

            Flashes = new SubSystems.UI_Systems.FlashManager(this);
            Flashes.Initialize();

            // Pop-ups use the menu title font, so Menus.Font must be loaded above first.
            PopUps = new Entities.Common.PopUpManager(this, Menus.Font);
            Spawn.PopUps = PopUps;
            Roids.PopUps = PopUps;
            cPlayerOne.PopUps = PopUps;
            cPlayerTwo.PopUps = PopUps;

            // Pushes the default option values into the players, audio, camera and controls before
            // the first frame.
            ApplyOptions();
        }

        #endregion _ ( Construction ) _

        #region _ ( Game Mode Play Loops ) _

        // =============================================
        //              CURRENCY WARS LOOP
        // =============================================
        #region _ ( Currency Wars Loop ) _


        public void UpdateSplash         (Microsoft.Xna.Framework.GameTime gt)
        {
            // GetFirstSelected yields null until a controller reports a selection; until then the
            // splash screen stays up.
            var selected = Inputs.GetFirstSelected();

            if (selected != null)
            {
                Inputs[selected.Value].FeedBack(0.5f, 0.25f, 0.3);

                // The controller that starts becomes both player one and the owner of the menus.
                PlayerOne = selected.Value;

                MenuController = PlayerOne;

                // A Normal difficulty preference on that profile turns easy mode on; any other
                // preference turns it off.
                EasyMode = Inputs[PlayerOne].DifficultyPreference == Microsoft.Xna.Framework.GamerServices.GameDifficulty.Normal;

                EasyModeItem.Value = EasyMode ? 1 : 0;

                CurrentState = GameState.MainMenu;

                Menus.ShowMenus = true;

                Menus.CurrentMenu = "MAIN MENU";

                // Built only once here. MenuController has to be set first, because
                // BuildHighscoreTexts returns early without it.
                if (HStexts.Count == 0) BuildHighscoreTexts();
            }
        }

        public void DrawSplash           ()
        {
            spriteBatch.Begin();

            Menus.Draw(spriteBatch);

            // Centred horizontally, three quarters of the way down the title safe height. For
            // example, a safe area 648 high gives Y = 648 - 162 = 486.
            spriteBatch.DrawString(Font, "PRESS A TO START",
                                    StringPos(GraphicsDevice.Viewport.TitleSafeArea.Height - GraphicsDevice.Viewport.TitleSafeArea.Height / 4, "PRESS A TO START"),
                                    Microsoft.Xna.Framework.Graphics.Color.AliceBlue);

            spriteBatch.End();
        }

        public void UpdateMenus          (Microsoft.Xna.Framework.GameTime gt)
        {
            HandleMenuInput(gt);

            Menus.Update(gt);

            // Once the game is no longer a trial, the Purchase Game item is removed the next time
            // the main menu is showing. BuyGame is then nulled so this happens only once, and any
            // error from the removal is ignored.
            if (Menus.CurrentMenu == "MAIN MENU" && !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && BuyGame != null)
                try
                {
                    Menus.Menus["MAIN MENU"].Items.Remove(BuyGame);

                    BuyGame = null;
                }
                catch
                { }
        }

        public void HandleMenuInput      (Microsoft.Xna.Framework.GameTime gt)
        {
            // LastChange counts the seconds since the last move and provides the hold-to-repeat
            // timing below.
            Menus.LastChange += (float)gt.ElapsedGameTime.TotalSeconds;

            // ===== Up Input ======

            if (((Inputs[MenuController].GS.ThumbSticks.Left.Y >= 0.3f || Inputs[MenuController].GS.DPad.Up == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                 (Menus.LastChange > 0.4f || (Inputs[MenuController].OldGS.ThumbSticks.Left.Y < 0.3f && Inputs[MenuController].OldGS.DPad.Up == Microsoft.Xna.Framework.Input.ButtonState.Released))) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Up))
            {

                // A move fires on a fresh press (the stick was under 0.3 and the D-pad was
                // released last frame) or, while the input is held, once more than 0.4 seconds
                // have passed since the last move. The Up key moves once per press.
                Sounds.PlayCue("MenuChange");
                Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.14);
                Menus.LastChange = 0;
                Menus.SelectedIndex--;

            }

            // ===== Down Input ======

            if (((Inputs[MenuController].GS.ThumbSticks.Left.Y <= -0.3f || Inputs[MenuController].GS.DPad.Down == Microsoft.Xna.Framework.Input.ButtonState.Pressed) &&
                 (Menus.LastChange > 0.4f || (Inputs[MenuController].OldGS.ThumbSticks.Left.Y > -0.3f && Inputs[MenuController].OldGS.DPad.Down == Microsoft.Xna.Framework.Input.ButtonState.Released))) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Down))
            {
                // Same timing as Up, mirrored for the stick below -0.3 and D-pad down.
                Sounds.PlayCue("MenuChange");
                Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.14);
                Menus.LastChange = 0;
                Menus.SelectedIndex++;
            }

            // ===== Forward Input ======

            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A)         ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start)     ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter)            ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.A)) 
            {
                // ActivateItem's result is matched against the item names given in
                // InitializeMenus, so renaming an item there needs the matching case changed here.
                switch (Menus.ActivateItem())
                {
                    case "Currency Blaster":
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        CurrentState = GameState.CWMultiSelect;
                        Menus.CurrentMenu = "CURRENCY WARS";
                        break;
                    case "Alpha Roids":
                        // The full game opens the player count menu under the ALPHA ROIDS name; a
                        // trial shows the upgrade screen instead.
                        if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                        {
                            Sounds.PlayCue("GoForward");
                            Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                            CurrentState    = GameState.CWMultiSelect;
                            Menus.CurrentMenu = "ALPHA ROIDS";
                            Menus.SelectedIndex = 0;
                        }
                        else
                        {
                            Sounds.PlayCue("GoForward");
                            Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                            BuildTrialTexts(false);
                            CurrentState = GameState.Trial;
                            Menus.ShowMenus = false;
                        }
                        break;
                    case "One Player":
                        // One Player and Two Players exist in both mode menus, so the current menu
                        // name decides which game starts.
                        if (Menus.CurrentMenu == "CURRENCY WARS")
                            StartCW(false);
                        if (Menus.CurrentMenu == "ALPHA ROIDS")
                            StartAR(false);
                        break;
                    case "Two Players":
                        if (Menus.CurrentMenu == "CURRENCY WARS")
                            StartCW(true);
                        if (Menus.CurrentMenu == "ALPHA ROIDS")
                            StartAR(true);
                        break;
                    case "Options":
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        CurrentState = GameState.Options;
                        Menus.CurrentMenu = "OPTIONS";
                        Menus.SelectedIndex = 0;
                        break;
                    case "Controller Settings":
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        CurrentState = GameState.ControlSetup;
                        Menus.CurrentMenu = "CONTROLLER SETTINGS";
                        Menus.SelectedIndex = 0;
                        break;
                    case "Quit":
                        // In trial mode, Quit opens the upgrade screen with TrialQuit set, and B
                        // on that screen exits.
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                        {
                            TrialQuit = true;
                            Sounds.PlayCue("GoForward");
                            Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                            BuildTrialTexts(true);
                            CurrentState = GameState.Trial;
                            Menus.ShowMenus = false;
                            break;
                        }
                        Exit();
                        break;
                    case "Go Back":
                        Sounds.PlayCue("GoBack");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        Menus.CurrentMenu = "MAIN MENU";
                        CurrentState = GameState.MainMenu;
                        // Leaving a submenu applies whatever options were changed in it.
                        ApplyOptions();
                        break;
                    case "High Scores":
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        // The texts are rebuilt on entry so they reflect the current filter and
                        // scores.
                        BuildHighscoreTexts();
                        CurrentState = GameState.HighScore;
                        Menus.ShowMenus = false;
                        break;
                    case "How To Play":
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        BuildHelpTexts(0);
                        CurrentState = GameState.Help;
                        Menus.ShowMenus = false;
                        break;
                    case "Saving Scores":
                        Sounds.PlayCue("MenuChange");
                        // ChangeVal(1) flips the item first, so the check below reads the new
                        // value: 1 asks for a storage device and 0 drops it.
                        Menus.ChangeVal(1);
                        if (Savingscores.Value == 1)
                            StartSavingScores();
                        else
                            StopSavingScores();
                        break;
                    case "Purchase Game":
                        PurchaseEntered = true;     // Flag to let the Update_Trials Loop know the user has clicked the Purchase button
                        TrialQuit = false;
                        Sounds.PlayCue("GoForward");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);
                        BuildTrialTexts(false);
                        CurrentState = GameState.Trial;
                        Menus.ShowMenus = false;
                        break;
                    default:
                        Sounds.PlayCue("MenuChange");
                        Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.14);
                        // Any other item, such as an option, has its value advanced by
                        // ChangeVal(1).
                        Menus.ChangeVal(1);
                        break;
                }
            }

            // ===== Back Input ======

            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape)  ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back))
            {

                Sounds.PlayCue("GoBack");
                Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.30);

                // B on the main menu returns to the splash screen. In a submenu it returns to the
                // main menu and applies options. Other states ignore it here.
                switch (CurrentState)
                {
                    case GameState.MainMenu:
                        CurrentState = GameState.Splash;
                        Menus.ShowMenus = false;
                        break;
                    case GameState.Options:
                    case GameState.ControlSetup:
                    case GameState.CWMultiSelect:
                    case GameState.ARMultiSelect:                
                        Sounds.PlayCue("GoBack");
                        Menus.CurrentMenu = "MAIN MENU";
                        Menus.SelectedIndex = 0;
                        CurrentState = GameState.MainMenu;
                        ApplyOptions();
                        break;
                    default:
                        break;
                }
            }
        }

        public void DrawMenus            ()
        {
                spriteBatch.Begin();

                Menus.Draw(spriteBatch);

                spriteBatch.End();
        }

        private void UpdateAwaitJoin     (Microsoft.Xna.Framework.GameTime gt)
        {

            if (!P1Joined && !P2Joined) // Only Player 1 is trying to join
            {
                // The first controller to report a selection becomes player one, with the control
                // type matching the mode menu it came from.
                Microsoft.Xna.Framework.PlayerIndex? result = Inputs.GetFirstSelected();

                if (result != null)
                {
                    PlayerOne = result.Value;

                    switch (Menus.CurrentMenu)
                    {
                        case "ALPHA ROIDS":
                            cPlayerOne.Init(Entities.ControlType.SingleShot, PlayerOne);
                            break;
                        case "CURRENCY WARS":
                            cPlayerOne.Init(Entities.ControlType.DualStick, PlayerOne);
                            break;
                    }

                    p1Color = cPlayerOne.SpriteColor;

                    P1Joined = true;
                }

                // B from player one leaves by moving CurrentState one value up; which state that
                // is depends on GameState's numbering.
                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    Sounds.PlayCue("GoBack");
                    CurrentState = CurrentState + 1;
                }
            }
            else if (P1Joined && !P2Joined) // Only player two trying to join
            {
                // PlayerOne is passed in so that player one's own press is not taken as the second
                // player joining.
                Microsoft.Xna.Framework.PlayerIndex? two = Inputs.GetFirstSelected(PlayerOne);

                if (two != null)
                {
                    PlayerTwo = two.Value;

                    switch (Menus.CurrentMenu)
                    {
                        case "ALPHA ROIDS":
                            cPlayerTwo.Init(Entities.ControlType.SingleShot, PlayerTwo);
                            break;
                        case "CURRENCY WARS":
                            cPlayerTwo.Init(Entities.ControlType.DualStick, PlayerTwo);
                            break;
                    }

                    P2Joined = true;

                    p2Color = cPlayerTwo.SpriteColor;
                }

                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    Sounds.PlayCue("GoBack");
                    CurrentState = CurrentState + 1;
                }
            }
            else if (!P1Joined && P2Joined) // Player two has decided to drop first player one :(
            {

                // Player two stays, and another controller, excluding PlayerTwo, can take player
                // one's slot.
                Microsoft.Xna.Framework.PlayerIndex? one = Inputs.GetFirstSelected(PlayerTwo);

                if (one != null)
                {
                    PlayerOne = one.Value;

                    switch (Menus.CurrentMenu)
                    {
                        case "ALPHA ROIDS":
                            cPlayerOne.Init(Entities.ControlType.SingleShot, PlayerOne);
                            break;
                        case "CURRENCY WARS":
                            cPlayerOne.Init(Entities.ControlType.DualStick, PlayerOne);
                            break;
                    }

                    P1Joined = true;

                    p1Color = cPlayerOne.SpriteColor;
                }

                // B from player two clears P2Joined as well, which returns the screen to the first
                // branch next frame.
                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                    P2Joined = false;

                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    Sounds.PlayCue("GoBack");
                    CurrentState = CurrentState + 1;
                }

            }
            else
            {
                // With both players joined, Start from either one moves CurrentState two values
                // down, to the play state this join screen belongs to, and starts that mode's
                // song.
                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                    Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start))
                {
                    CurrentState = CurrentState - 2;

                    if (Menus.CurrentMenu == "ALPHA ROIDS")   Microsoft.Xna.Framework.Media.MediaPlayer.Play(Song1);
                    if (Menus.CurrentMenu == "CURRENCY WARS") Microsoft.Xna.Framework.Media.MediaPlayer.Play(Song2);

                    // InitPlayer reads the new CurrentState to choose each player's control type,
                    // so it has to run after the state change.
                    InitPlayer(true);
                    
                    // Stops this Start press from also pausing the game in GamePlayUpdate later in
                    // the same frame.
                    wasPaused = true;

                    Cam.ZoomOut (false);

                    // The join flags are cleared so the next join screen starts empty.
                    P1Joined = false;
                    P2Joined = false;
                }

                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                    P2Joined = false;

                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    Sounds.PlayCue("GoBack");
                    CurrentState = CurrentState + 1;
                }
            }
        }

        private void DrawAwaitJoin       (Microsoft.Xna.Framework.GameTime gt)
        {
            // Player one's column sits a third of the camera field width left of the screen
            // centre; player two's column is at the centre.
            Microsoft.Xna.Framework.Vector2 Player1Pos = ScreenCenter;
            Microsoft.Xna.Framework.Vector2 Player2Pos  = ScreenCenter;

            Player1Pos.X -= Cam.FieldWidth / 3;

            spriteBatch.Begin();

            if (P1Joined) // Player One Has Joined
            {
                // Shows the gamertag when that controller has a signed in gamer, otherwise a
                // generic label, in the player's sprite colour.
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerOne] != null)
                    spriteBatch.DrawString(Font, Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerOne].Gamertag, Player1Pos, p1Color);
                else
                    spriteBatch.DrawString(Font, "Player 1", Player1Pos, p1Color);
            }
            else // Player 1 Has yet to join
            {
                spriteBatch.DrawString(Font, "Player 1", Player1Pos, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
                Player1Pos.Y += Font.LineSpacing;
                spriteBatch.DrawString(Font, "Press A To Join", Player1Pos, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
            }

            if (P2Joined) // Player Two Has Joined
            {
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerTwo] != null)
                    spriteBatch.DrawString(Font, Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerTwo].Gamertag, Player2Pos, p2Color);
                else
                    spriteBatch.DrawString(Font, "Player 2", Player2Pos, p2Color);
            }
            else // Player 2 Has yet to join
            {
                spriteBatch.DrawString(Font, "Player 2", Player2Pos, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
                Player2Pos.Y += Font.LineSpacing;
                spriteBatch.DrawString(Font, "Press A To Join", Player2Pos, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
            }

            // The Start prompt appears five lines below the centre only once both slots are
            // filled.
            if (P1Joined && P2Joined) // Both Players Are Joined
            {
                spriteBatch.DrawString(Font, "Press Start", StringPos(ScreenCenter.Y + Font.LineSpacing * 5, "Press Start"), 
                                        Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue);
            }

            spriteBatch.End();
        }

        public void UpdateCWars          (Microsoft.Xna.Framework.GameTime gt)
        {

    	    CWarsInput();

            // While player one is alive, enemies target player one and the bullets and spawns
            // advance. Player one still updates when dead.
            if (cPlayerOne.IsAlive)
            {
                Spawn.Target = cPlayerOne.Origin;
                PlayerBullets.Update(gt);
                BaddyBullets.Update(gt);
                Spawn.Update(gt);
            }

            cPlayerOne.Update(gt);
        }

        public void CWarsInput          ()
        {
            // A bomb needs B, or a right trigger push that crossed 0.5 this frame (so holding the
            // trigger fires once), plus a bomb in stock.
            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                (Inputs[PlayerOne].GS.Triggers.Right > 0.5f &&
                 Inputs[PlayerOne].OldGS.Triggers.Right <= 0.5f)) // Fire Bomb
            {

                if (cPlayerOne.BombCount > 0)
                {

                    Sounds.PlayCue("Bomb");
                    Inputs[PlayerOne].FeedBack(0.5f, 0.35f, 0.2);
                    // KillBaddies(false) kills the current mode's enemies without a manager reset.
                    KillBaddies(false);

                    cPlayerOne.BombCount--;
                }
            }

            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
            {
                CurrentState = GameState.CWPaused;
                // Pausing hands the menus to whichever player pressed Start.
                MenuController = PlayerOne;
            }

            if (MultiPlay)
            {

                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                    (Inputs[PlayerTwo].GS.Triggers.Right > 0.5f &&
                     Inputs[PlayerTwo].OldGS.Triggers.Right <= 0.5f)) // Fire Bomb
                {

                    if (cPlayerTwo.BombCount > 0)
                    {

                        Sounds.PlayCue("Bomb");
                        Inputs[PlayerTwo].FeedBack(0.5f, 0.35f, 0.2);
                        KillBaddies(false);

                        cPlayerTwo.BombCount--;
                    }
                }

                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                    Inputs[PlayerTwo].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
                {
                    CurrentState = GameState.CWPaused;
                    MenuController = PlayerTwo;
                }
            }
        }

        public void CWarsDraw             ()
        {
                        // Particles
           spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);

           // Particles and both bullet sets draw in an additive batch; the players and spawns then
           // draw on top in a normal batch.
           psys.draw(spriteBatch, Cam.CamScale);
           PlayerBullets.Draw(spriteBatch, Cam.CamScale);
           BaddyBullets.Draw(spriteBatch, Cam.CamScale);

           BP.RenderSquarePrimitive(spriteBatch);

           spriteBatch.End();
                        // Particles

           if (cPlayerOne.IsAlive || (MultiPlay && cPlayerTwo.IsAlive))// Draw The Baddies And The Player
           {
               spriteBatch.Begin();

               cPlayerOne.Draw(spriteBatch, Cam.Position, Cam.CamScale);
               if (MultiPlay && cPlayerTwo.IsAlive) cPlayerTwo.Draw(spriteBatch, Cam.Position, Cam.CamScale);
               Spawn.Draw(spriteBatch, Cam.Position, Cam.CamScale);

               spriteBatch.End();
           }

           DrawUI();
        }

        #endregion _ ( Currency Wars Loop ) _

        // =============================================
        //               ALPHA WARS LOOP
        // =============================================
        #region _ ( Alpha Wars Loop ) _

        public void UpdateAWars         (Microsoft.Xna.Framework.GameTime gt)
        {

            AWarsInput();


            // Each call turns the view by 0.08 degrees; at 60 calls a second that is 4.8 degrees
            // per second.
            Radians -= Microsoft.Xna.Framework.MathHelper.ToRadians(0.08f); // For Screen Rotation

            CamPos = Microsoft.Xna.Framework.Vector3.Transform(new Microsoft.Xna.Framework.Vector3(Microsoft.Xna.Framework.Vector2.Zero,0f), 
                                                                        Microsoft.Xna.Framework.Matrix.CreateRotationY(Radians)); 

            Stars.UpdatePosition(CamPos); // Set Stars to Match Rotation
            
                // Update Entities
            if (cPlayerOne.IsAlive) PlayerBullets.Update(gt);

            cPlayerOne.Update(gt);
        }

        public void DrawAWars           ()
        {
                // Particles
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);

            psys.draw(spriteBatch, Cam.CamScale);
            PlayerBullets.Draw(spriteBatch, Cam.CamScale);

            spriteBatch.End();
                // Particles

            if (cPlayerOne.IsAlive)// Draw The Player
            {
                spriteBatch.Begin();

            // The player sprite is drawn at its Location with no camera offset or scale, centred
            // on its texture and tinted blue.
            spriteBatch.Draw(cPlayerOne.SpriteTex, cPlayerOne.Location, null, Microsoft.Xna.Framework.Graphics.Color.Blue, cPlayerOne.Rotation,
                            new Microsoft.Xna.Framework.Vector2(cPlayerOne.SpriteTex.Width / 2, cPlayerOne.SpriteTex.Height / 2), 1f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);

                spriteBatch.End();
            }

            DrawUI();
        }

        public void AWarsInput          ()
        {
            // A or the right bumper fires a shot on the frame it is pressed.
            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightShoulder))
                cPlayerOne.ShootBullet(true);

            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
            {
                CurrentState = GameState.AWPaused;
            }

            if (MultiPlay)
            {
                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                    Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightShoulder))
                    cPlayerTwo.ShootBullet(true);

                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                    Inputs[PlayerTwo].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
                {
                    CurrentState = GameState.AWPaused;
                }
            }
        }
        #endregion _ ( Alpha Wars Loop ) _

        // =============================================
        //               ALPHA ROIDS LOOP
        // =============================================
        #region _ ( Alpha Roids Loop ) _

        public void UpdateRoids          (Microsoft.Xna.Framework.GameTime gt)
        {

            RoidsInput();


            // The roid manager aims at player one's origin before it moves.
            Roids.Target = cPlayerOne.Origin;

            Roids.Update(gt);
            PlayerBullets.Update(gt);
            BaddyBullets.Update(gt);

            cPlayerOne.Update(gt);
        }

        public void DrawRoids            ()
        {
                        // Particles
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);

            psys.draw(spriteBatch, Cam.CamScale);
            PlayerBullets.Draw(spriteBatch, Cam.CamScale);
            BaddyBullets.Draw(spriteBatch, Cam.CamScale);
            Roids.Draw(spriteBatch, Cam.Position, Cam.CamScale);
            BP.RenderSquarePrimitive(spriteBatch);

            spriteBatch.End();
                         // Particles

            if (cPlayerOne.IsAlive)// Draw The Baddies And The Player
            {
                spriteBatch.Begin();

                cPlayerOne.Draw(spriteBatch, Cam.Position, Cam.CamScale);

                spriteBatch.End();
            }

            DrawUI();
        }

        public void RoidsInput           ()
        {
            // Hyper warp takes B, or a right trigger push that crossed 0.5 this frame, and spends
            // one of the player's warps.
            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                (Inputs[PlayerOne].GS.Triggers.Right > 0.5f &&
                Inputs[PlayerOne].OldGS.Triggers.Right <= 0.5f)) // Hyper Warp
            {


                if (cPlayerOne.HyperCount > 0) // Player Has a Hyper To Burn
                {
                    Sounds.PlayCue("Bomb");
                    cPlayerOne.Hyper();

                    cPlayerOne.HyperCount--;
                }
            }

            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightShoulder))
                cPlayerOne.ShootBullet(true);

            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
            {
                // Pausing hands the menus to the player who paused.
                CurrentState = GameState.ARPaused;
                MenuController = PlayerOne;
            }

            if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                (Inputs[PlayerTwo].GS.Triggers.Right > 0.5f &&
                Inputs[PlayerTwo].OldGS.Triggers.Right <= 0.5f)) // Hyper Warp
            {

                if (cPlayerTwo.HyperCount > 0) // Player Has a Hyper To Burn
                {
                    Sounds.PlayCue("Bomb");
                    cPlayerTwo.Hyper();

                    cPlayerTwo.HyperCount--;
                }
            }

            if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightShoulder))
                cPlayerTwo.ShootBullet(true);

            if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[PlayerTwo].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
            {
                CurrentState = GameState.ARPaused;
                MenuController = PlayerTwo;
            }
        }
        #endregion _ ( Alpha Roids Loop ) _

        // =============================================
        //               ALPHA VADERS LOOP
        // =============================================
        #region _ ( Alpha Vaders Loop ) _

        private void UpdateAV            (Microsoft.Xna.Framework.GameTime gt)
        {
            AVInput();

            cPlayerOne.Update(gt);
        }

        private void AVInput             ()
        {

        }

        /// <summary>
        /// Same two-batch order as DrawRoids, but no manager is drawn.
        /// </summary>
        private void DrawAV              ()
        {
                        // Particles
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);

            psys.draw(spriteBatch, Cam.CamScale);
            PlayerBullets.Draw(spriteBatch, Cam.CamScale);
            BaddyBullets.Draw(spriteBatch, Cam.CamScale);

            spriteBatch.End();
                // Particles

            if (cPlayerOne.IsAlive)// Draw The Player
            {
                spriteBatch.Begin();

                cPlayerOne.Draw(spriteBatch, Cam.Position, Cam.CamScale);

                spriteBatch.End();
            }

            DrawUI();
        }

        #endregion _ ( Alpha Vaders Loop ) _

        #endregion _ ( Game Mode Play Loops ) _
        // =============================================
        //                 GAME OVER LOOP
        // =============================================
        #region _ ( Game Over Loop ) _

        private void UpdateGO            (Microsoft.Xna.Framework.GameTime gt)
        {
            // Counts seconds since the game ended. The particles keep updating, so explosions
            // finish behind the text.
            GameOverTime += gt.ElapsedGameTime.TotalSeconds;

            psys.Update(gt);

            // Input is ignored for the first second, so a button held at the moment of death does
            // not skip the screen.
            if (GameOverTime >= 1d)
            {
                if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                    Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                    Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back)      ||
                    Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter) || 
                    Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape))
                {
                    GameOverTime = 0d;

                    MenuController = PlayerOne;

                    CurrentState = GameState.MainMenu;

                    Menus.CurrentMenu = "MAIN MENU";
                    Menus.SelectedIndex = 0;

                    // Records the finished game under the type that StartCW, StartAR or InitPlayer
                    // set, before the players are reset and their scores are lost.
                    AddHighscore(HSTypeFilter);

                    cPlayerOne.Reset();

                    if (MultiPlay) cPlayerTwo.Reset();

                    // Reapplying options also restores each player's lives to the Starting Lives
                    // value.
                    ApplyOptions();
                }
            }
        }

        private void DrawGO              ()
        {
                        // Particles
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);

            psys.draw(spriteBatch, Cam.CamScale);

            spriteBatch.End();
                        // Particles

            Microsoft.Xna.Framework.Vector2 Position = ScreenCenter;

            // GAME OVER sits one line above the centre and is centred by its measured width.
            Position.Y -= Font.LineSpacing;
            Position.X -= Font.MeasureString("GAME OVER!").X / 2;

            spriteBatch.Begin();
            
            spriteBatch.DrawString(Font, "GAME OVER!", Position, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);

            Position = ScreenCenter;
            // A negative score is shown as 0. Player two's score reuses player one's centred X,
            // two lines lower.
            Position.X -= Font.MeasureString(Math.Max(0, cPlayerOne.Score).ToString()).X / 2;

            spriteBatch.DrawString(Font, Math.Max(0, cPlayerOne.Score).ToString(), Position, p1Color);

            if (MultiPlay)
            {
                Position.Y += Font.LineSpacing * 2;

                spriteBatch.DrawString(Font, Math.Max(0, cPlayerTwo.Score).ToString(), Position, p2Color);
            }

            spriteBatch.End();
        }

        #endregion _ ( Game Over Loop ) _

        // =============================================
        //                 PAUSED LOOP
        // =============================================
        #region _ ( Paused Loop ) _

        private void UpdatePaused        (Microsoft.Xna.Framework.GameTime gt)
        {
            // BloomPostprocess.BloomSettings.PresetSettings[4] = Paused
            bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[4];

            // Rebuilt on every paused frame so the outline follows the camera's current position
            // and scale.
            BuildAreaBounds(); // Draw Zoomed Out Play Area Boundary while Paused

            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))
            {
                // Paused states sit one above their play state, so decrementing resumes play.
                CurrentState--;
                // BloomPostprocess.BloomSettings.PresetSettings[3] = Normal
                bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[3];
                // Stops GamePlayUpdate from reading this same Start press as a new pause later in
                // the frame.
                wasPaused = true;
                bDrawPaused = false;
                // Single player modes other than Alpha Roids return to normal zoom; Alpha Roids
                // and multiplayer games stay zoomed out.
                if (!MultiPlay && CurrentState != GameState.AlphaRoids) Cam.ZoomNormal(true);
            }

            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back)) // "Quit" button
            {
                Cam.ZoomNormal(true);
                // Quitting resets the manager and the players without calling AddHighscore, so the
                // round's score is dropped.
                CurrentManager.ResetGame();
                cPlayerOne.Reset();
                if (MultiPlay) cPlayerTwo.Reset();
                MenuController = PlayerOne;
                CurrentState = GameState.MainMenu;
                Menus.CurrentMenu = "MAIN MENU";
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(MenuSong);
                bDrawPaused = false;
                bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[3];
            }
        }

        private void DrawPaused          ()
        {
            spriteBatch.Begin();
            // Both lines are centred by their measured width; the quit hint sits two lines below
            // PAUSED.
            spriteBatch.DrawString(Font, "PAUSED", new Microsoft.Xna.Framework.Vector2 (ScreenCenter.X - Font.MeasureString("PAUSED").X / 2, ScreenCenter.Y),
                                   Microsoft.Xna.Framework.Graphics.Color.AliceBlue);

            spriteBatch.DrawString(Font, "Press Back Button To Quit. Scores Will Not Be Saved.",
                                    new Microsoft.Xna.Framework.Vector2(ScreenCenter.X - Font.MeasureString("Press Back Button To Quit. Scores Will Not Be Saved.").X / 2, ScreenCenter.Y + Font.LineSpacing * 2),
                                   Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
            spriteBatch.End();
        }

        #endregion _ ( Paused Loop ) _

        // =============================================
        //               HIGH SCORE SCREEN
        // =============================================
        #region _ ( HighScore Screen ) _

        private void UpdateHighScores    (Microsoft.Xna.Framework.GameTime gt)
        {

            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape)  ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
            {
                Sounds.PlayCue("GoBack");
                CurrentState = GameState.MainMenu;
                Menus.ShowMenus = true;
            }

            // LB steps through four views of (filter, local). Starting from (0, storage), it goes
            // to (1, local), then (0, local), then (1, storage), then back to (0, storage).
            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.LeftShoulder))
            {
                if (HSTypeFilter == 0 && LocalScores == false) 
                {
                    HSTypeFilter = 1;
                    LocalScores = true;
                }
                else
                    if (HSTypeFilter == 0 && LocalScores == true)
                    {
                        HSTypeFilter = 1;
                        LocalScores = false;
                    }
                    else
                        HSTypeFilter = 0;

                BuildHighscoreTexts();
            }

            // RB walks the same four views in the opposite order: from (0, storage) to (1,
            // storage), (0, local), (1, local), then back.
            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightShoulder))
            {
                if (HSTypeFilter == 1 && LocalScores == false)
                {
                    HSTypeFilter = 0;
                    LocalScores = true;
                }
                else
                    if (HSTypeFilter == 1 && LocalScores == true)
                    {
                        HSTypeFilter = 0;
                        LocalScores = false;
                    }
                    else
                        HSTypeFilter = 1;

                BuildHighscoreTexts();
            }

        }

        private void DrawHighScores      ()
        {

            DrawMenus();

            DrawHSTexts();
        }

        #endregion _ ( HighScore Screen ) _

        // =============================================
        //               HELP SCREEN
        // =============================================
        #region _ ( Help Screen ) _

        private void UpdateHelp          (Microsoft.Xna.Framework.GameTime gt)
        {

            // Any confirm or back input returns to the main menu and turns the menus back on.
            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
            {
                Sounds.PlayCue("GoBack");
                CurrentState = GameState.MainMenu;
                Menus.ShowMenus = true;
            }
        }

        private void DrawHelp            (Microsoft.Xna.Framework.GameTime gt)
        {
            DrawHelpTexts();
        }

        #endregion _ ( Help Screen ) _

        // =============================================
        //               TRIAL MODE SCREEN
        // =============================================
        #region _ ( Trial Screen ) _

        private void UpdateTrials        (Microsoft.Xna.Framework.GameTime gt)
        {
            // cancel this screen if we are no longer in trial mode (e.g. user has purchased the game)
            if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                // Leaving for the main menu here does not return early; the input checks below
                // still run this frame.
                Sounds.PlayCue("GoForward");
                CurrentState = GameState.MainMenu;
                Menus.ShowMenus = true;
            }

            if (TrialQuit)
            {
                // When the screen came from Quit, B exits; the B check below also runs in the same
                // frame.
                if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    Exit();
                }
            }


            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B) ||
                Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Back) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape) ||
                Inputs[MenuController].KeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter))
            {
                Sounds.PlayCue("GoBack");
                CurrentState = GameState.MainMenu;
                Menus.ShowMenus = true;
                // Returning clears any pending purchase, so it is not retried when this screen is
                // next shown.
                PurchaseEntered = false;
            }

            // A starts a purchase. A pending purchase is also retried automatically once nothing
            // is processing and the Guide has closed, for example after the user signs in.
            if (Inputs[MenuController].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A) ||
                (PurchaseEntered && !PurchaseProcessing && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)) // Purchase the game
                TryBuyGame();

            if (ShowSignin && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                try
                {
                    // Opens one sign in pane for online accounts only. ShowSignin is cleared only
                    // if the call does not throw, so a failed call is retried next frame.
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, true);

                    ShowSignin = false;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine(ex.StackTrace);
                }
                 
        }

        private void DrawTrials          (Microsoft.Xna.Framework.GameTime gt)
        {    
            DrawTrialTexts();
        }

        #endregion _ ( Trial Screen ) _

        #region _ ( Local High Score Helpers ) _

        #region Local  HS Storage Helpers

        /// <summary>
        /// Returns the index of the entry for name in the list picked by Type (0 Currency Blaster,
        /// 1 Alpha Roids), or -1 when the name is absent or Type is any other value.
        /// </summary>
        private int                 LocalScoreContainsName      (string name, int Type)
        {
            int                 result      = -1;

            switch (Type)
            {
                case 0:
                    result = CWLocalScores.FindIndex(h => h.Gamertag == name);
                    break;
                case 1:
                    result = ARLocalScores.FindIndex(h => h.Gamertag == name);
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Read local score file into memory.
        /// </summary>
        private void                LoadLocalScores             ()
        {
            try
            {
                // Reopens after the previous call disposed it. Needs a connected device; without
                // one the Path access below throws and is swallowed by the catch.
                if ((StoreSpace == null || StoreSpace.IsDisposed) && device != null && device.IsConnected)
                    StoreSpace = device.OpenContainer("LocalScores");

                // One serializer handles both files, since both hold a List of Highscore.
                System.Xml.Serialization.XmlSerializer     XmlS = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<Highscores2.Highscore>));

                    // Check if there is a local score file saved already
                System.IO.FileInfo  FInfo = new System.IO.FileInfo(StoreSpace.Path + "\\CWLocals");

                // A missing file leaves the in-memory list as it was; a present file replaces the
                // list object entirely.
                if (FInfo.Exists)
                {
                    // If there is a file, we want to load it and set it to Locals
                    using (System.IO.FileStream  Fs = System.IO.File.Open(StoreSpace.Path + @"\CWLocals", System.IO.FileMode.Open))
                        CWLocalScores = (System.Collections.Generic.List<Highscores2.Highscore>)XmlS.Deserialize(Fs);
                }

                FInfo = new System.IO.FileInfo(StoreSpace.Path + "\\ARLocals");

                if (FInfo.Exists)
                {
                    // If there is a file, we want to load it and set it to Locals
                    using (System.IO.FileStream Fs = System.IO.File.Open(StoreSpace.Path + @"\ARLocals", System.IO.FileMode.Open))
                        ARLocalScores = (System.Collections.Generic.List<Highscores2.Highscore>)XmlS.Deserialize(Fs);
                }
            }
            catch
            {
            }
            finally
            {
                // The container is disposed after every load, so the next load or save has to
                // reopen it.
                if (StoreSpace != null)     StoreSpace.Dispose();
            }
        }

        /// <summary>
        /// Write In Memory locals to a saved file as well.
        /// </summary>
        private void                SaveLocalScores             ()
        {
            try
            {

                // Reopens the container left disposed by the last load or save. When no connected
                // device is available, the container is not reopened and errors from the writes
                // below are swallowed by the empty catch.
                if (StoreSpace == null || StoreSpace.IsDisposed)
                    if (device != null && device.IsConnected)
                        StoreSpace = device.OpenContainer("LocalScores");

                // FileMode.Create truncates any earlier file, so each save replaces both lists
                // whole.
                System.Xml.Serialization.XmlSerializer     XmlS = new System.Xml.Serialization.XmlSerializer(typeof(System.Collections.Generic.List<Highscores2.Highscore>));

                    // Create a file and open it for writing; the stream closes even when storing fails
                using (System.IO.FileStream  Fs = System.IO.File.Open(StoreSpace.Path + @"\CWLocals", System.IO.FileMode.Create))
                    // Store the Local Scores
                    XmlS.Serialize(Fs, CWLocalScores);

                    // Create a file and open it for writing
                using (System.IO.FileStream  Fs = System.IO.File.Open(StoreSpace.Path + @"\ARLocals", System.IO.FileMode.Create))
                    // Store the Local Scores
                    XmlS.Serialize(Fs, ARLocalScores);
            }
            catch
            {
            }
            finally
            {
                if (StoreSpace != null)     StoreSpace.Dispose();
            }

        }

        #endregion Local  HS Storage Helpers

        #region Local  HS Manipulation Helpers

        private void                PruneLocalScores            ()
        {
            // Comparing Y to X sorts from high to low, so the best scores stay at the front and
            // everything from index 10 on is removed. For example, 11 entries lose only the lowest
            // one.
            CWLocalScores.Sort((Highscores2.Highscore X, Highscores2.Highscore Y) =>
            {
                return Y.Score.CompareTo(X.Score);
            });

            while (CWLocalScores.Count > 10)
                CWLocalScores.RemoveAt(10);

            ARLocalScores.Sort((Highscores2.Highscore X, Highscores2.Highscore Y) =>
                {
                    return Y.Score.CompareTo(X.Score);
                });

            while (ARLocalScores.Count > 10)
                ARLocalScores.RemoveAt(10);
        }

        private void                AddLocalScore               (string Name, int Score, int Stat, int Type)
        {
            // Each gamertag keeps a single entry per game type.
            int                 EntryIndex          = LocalScoreContainsName(Name, Type);

            // A new name is appended with the current time and its type name; an unknown Type adds
            // nothing.
            if (EntryIndex == -1)
            {
                switch (Type)
                {
                    case 0:
                        CWLocalScores.Add(new Highscores2.Highscore(DateTime.Now, Name, GetGameType(Type), Score, Stat, ""));
                        break;
                    case 1:
                        ARLocalScores.Add(new Highscores2.Highscore(DateTime.Now, Name, GetGameType(Type), Score, Stat, ""));
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (Type)
                {
                    case 0:
                        // An existing entry only changes when the new score beats it. For example,
                        // a stored 5000 is kept against 4000, but 6000 replaces it along with the
                        // date and hit count.
                        if (CWLocalScores[EntryIndex].Score < Score)
                        {
                            CWLocalScores[EntryIndex].Statistic  = Stat;
                            CWLocalScores[EntryIndex].Date       = DateTime.Now;
                            CWLocalScores[EntryIndex].Score      = Score;
                        }
                        break;
                    case 1:
                        if (ARLocalScores[EntryIndex].Score < Score)
                        {
                            ARLocalScores[EntryIndex].Statistic  = Stat;
                            ARLocalScores[EntryIndex].Date       = DateTime.Now;
                            ARLocalScores[EntryIndex].Score      = Score;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Pruning after every add can drop the entry just added if it ranks below ten others.
            PruneLocalScores();
        }

        private void                AddHighscore                (int GameTypeIndex)
        {
            // The storage copy uses the score clamped at zero; the local list receives
            // cPlayerOne.Score as it is.
            Highscores2.Highscore           HS          = new Highscores2.Highscore(PlayerOne, Math.Max(0, cPlayerOne.Score));
            HS.Statistic = cPlayerOne.TotalKills;
            // GetGameType returns null for any index other than 0 or 1, and that becomes an empty
            // type name here.
            HS.Gametype = (string.IsNullOrEmpty(GetGameType(GameTypeIndex)) ? "" : GetGameType(GameTypeIndex));
 
            // Only gamers signed in to Live get an entry in st; the local list records everyone
            // under the gamertag that Inputs reports.
            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerOne] != null &&
                Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerOne].IsSignedInToLive)
                st.AddHighscore(HS, false);
             
            AddLocalScore       (Inputs[PlayerOne].GamerTag, cPlayerOne.Score, cPlayerOne.TotalKills, GameTypeIndex);

            if (MultiPlay)
            {
                HS                  = new Highscores2.Highscore(PlayerTwo, Math.Max(0, cPlayerTwo.Score));
                HS.Statistic        = cPlayerTwo.TotalKills;
                HS.Gametype         = (string.IsNullOrEmpty(GetGameType(GameTypeIndex)) ? "" : GetGameType(GameTypeIndex));

                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerTwo] != null &&
                    Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerTwo].IsSignedInToLive)
                    st.AddHighscore(HS, false);

                AddLocalScore(Inputs[PlayerTwo].GamerTag, cPlayerTwo.Score, cPlayerTwo.TotalKills, GameTypeIndex);
            }

            // Writes the local lists straight away and refreshes the score screen texts.
            SaveLocalScores();

            BuildHighscoreTexts();
        }

        /// <summary>
        /// Maps the filter index to the type names used for scores: 0 is Currency Blaster, 1 is
        /// Alpha Roids, anything else gives null.
        /// </summary>
        private string              GetGameType                 (int gameTypeIndex)
        {
            string              result      = null;

            switch (gameTypeIndex)
            {
                case 0:
                    result = "Currency Blaster";
                    break;
                case 1:
                    result = "Alpha Roids";
                    break;
                default:
                    break;
            }

            return result;
        }

        #endregion Local  HS Manipulation Helpers

        #endregion _ ( Local High Score Helpers ) _

        #region _ ( Event Handlers ) _
        // =============================================
        //               HIGHSCORE EVENTS
        // =============================================
        #region _ ( Highscores2 Events ) _

        #region Main Storage Callback Events

        public void        st_HighscoresChanged        (object sender, EventArgs e)
        {
            BuildHighscoreTexts();
        }


        public void        st_LoadComplete             (object sender, EventArgs e)
        {
            st.AddGameType("Currency Wars");
            st.AddGameType("Alpha Roids");

            // The local lists are only read once st reports that its own load is complete.
            LoadLocalScores();

            BuildHighscoreTexts();
        }

        public void        st_SaveComplete             (object sender, EventArgs e)
        {
            BuildHighscoreTexts();

            // Each completed storage save also writes the local lists.
            SaveLocalScores();
        }

        public void        st_StorageDeviceNeeded      (object sender, EventArgs e)
        {
            // SetupStorage ignores this request while a selector is pending, a device is already
            // set, a failure is recorded or the Guide is showing.
            SetupStorage();
        }

        public void        st_UserRefusedStorage       (object sender, EventArgs e)
        {
            // The setter also drops the Saving Scores item to 0.
            StorageRefused = true;
        }

        #endregion Main Storage Callback Events

        private void             st_NewHighscoreFound  (object sender, Highscores2.HighscoreEventArgs e)
        {
            BuildHighscoreTexts();
        }

        private void             nw_SessionDisconnected(object sender, EventArgs e)
        {
            // When the session disconnects, ShareSomeHighscores is called again.
            nw.ShareSomeHighscores();
        }

        #endregion _ ( Highscores2 Events ) _
        // =============================================
        //               RESOURCE LOAD EVENTS
        // =============================================
        #region _ ( XNA Loading Events ) _

        #region XNA AsyncCallbacks

        private void StorageCallBack(System.IAsyncResult result)
        {
            try
            {
                if (result != null && result.IsCompleted)
                {
                    // A selection that yields no device, or one that is not connected, counts as
                    // both refused and failed, and queues the warning box.
                    device = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);

                    if (device != null && device.IsConnected)
                    {
                        DeviceFailed = false;
                        DeviceReady = true;
                    }
                    else
                    {
                        StorageRefused = true;
                        DeviceFailed = true;
                        MessageRequired = true;
                        MessageShowed = false;
                    }

                    // Clearing the pending request lets SetupStorage start a new selector later.
                    this.result = null;
                }

                // Hands the device to st whenever storage is marked ready.
                if (DeviceReady) st.SetDevice(device);

                // A refusal, whether from this callback or an earlier one, queues the warning
                // message again.
                if (StorageRefused)
                {
                    MessageRequired = true;
                    MessageShowed = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure in this callback also queues the warning.
                System.Diagnostics.Trace.WriteLine(ex.Message);

                MessageRequired = true;
                MessageShowed = false;
            }
        }

        private void MessageBoxCallBack(System.IAsyncResult result)
        {
            // Runs when the warning box closes; Update will not show it again until a new failure
            // sets MessageRequired.
            MessageShowed = true;

            MessageRequired = false;
        }

        public void PrivCallBack(System.IAsyncResult res)
        {
            try
            {
                if (res != null && res.IsCompleted)
                {

                    // Choice is the index of the pressed button from TryBuyGame's box. 0 (Ok)
                    // abandons the purchase. 1 (Sign In) asks UpdateTrials to open the sign in
                    // pane and holds the retry until a sign in event. Null changes nothing.
                    int? Choice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(res);

                    if (Choice != null)
                    {

                        switch (Choice)
                        {
                            case 0:
                                PurchaseEntered = false;
                                PurchaseProcessing = false;
                                break;
                            case 1:
                                ShowSignin = true;
                                PurchaseProcessing = true;
                                break;
                            default:
                                break;
                        }
                    }

                    res = null;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(ex.StackTrace);
            }
        }

        #endregion XNA AsyncCallbacks

        #region Gamestate AsyncCallbaks

        /// <summary>
        /// Do the callback mitigation
        /// </summary>
        private void SignedOutCallback(object sender, Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs e)
        {
            // A sign in change ends any purchase hold, so UpdateTrials can retry a pending
            // purchase, and it rebuilds the texts that depend on who is signed in.
            PurchaseProcessing = false;
            BuildHighscoreTexts();

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) BuildTrialTexts(false);
        }

        /// <summary>
        /// Do the SignIn Callback Mitigation
        /// </summary>
        private void SignedInCallback(object sender, Microsoft.Xna.Framework.GamerServices.SignedInEventArgs e)
        {
            PurchaseProcessing = false;
            BuildHighscoreTexts();

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) BuildTrialTexts(false);
        }


        #endregion Gamestate AsyncCallbaks

        #endregion _ ( XNA Loading Events ) _
        #endregion _ ( Event Handlers ) _
        #region _ ( Support/Helper Functions ) _

        // =============================================
        //            MAIN MENU OPTIONS ITEMS
        // =============================================
        #region _ ( Option Menu Functions ) _

            // Purchase / Network Fucntions
        #region Purchase Functions

        private void TryBuyGame()
        {
            try
            {

                // The menu owner must be signed in to Live, not be a guest, and be allowed to buy
                // content; then the Marketplace opens and both purchase flags clear.
                if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController] != null &&
                    Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController].IsSignedInToLive &&
                    !Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController].IsGuest &&
                    Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController].Privileges.AllowPurchaseContent)
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(MenuController);

                    PurchaseEntered = false;
                    PurchaseProcessing = false;
                }
                else
                {

                    // Otherwise the purchase stays pending and a box offers Ok or Sign In, with
                    // Sign In focused; PrivCallBack handles the answer.
                    PurchaseEntered = true;
                    Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox("Insufficient Priviliges",
                        "You must sign in to an account with purchasing priviliges to purchase. Guest accounts are not valid for this.",
                        new[] { "Ok", "Sign In" }, 1, Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Alert, PrivCallBack, null);
                }
            }
            catch (System.Exception ex)
            {
                // Errors are written to the trace and otherwise ignored.
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        #endregion Purchase Functions

            // Options Menu Options
        #region Controller Settings

        #endregion Controller Settings

        #region _ ( Options Menu Helpers ) _

        private void StopSavingScores   ()
        {
            // Dropping the device lets a later StartSavingScores open the selector again, because
            // SetupStorage only asks while device is null.
            device = null;
            StorageRefused = true;
        }

        private void StartSavingScores  ()
        {
            // SetupStorage still does nothing while DeviceFailed is set, a selector is pending or
            // the Guide is showing.
            StorageRefused = false;
            SetupStorage();
        }

        private void ApplyOptions       ()
        {
            // Options are read by item name, so the names here must match InitializeMenus.
            foreach (MenuItem Item in Menus.Menus["OPTIONS"].Items)
            {
                switch (Item.Name)
                {
                    case "Music":
                        // Music is 0 or 1, giving a volume of 0 or 0.8.
                        Microsoft.Xna.Framework.Media.MediaPlayer.Volume = Item.Value * .8f;
                        break;
                    case "Starting Lives":
                        // Setting Lives as well as StartingLives refills both players every time
                        // options are applied.
                        cPlayerOne.StartingLives = (short)Item.Value;
                        cPlayerOne.Lives = (short)Item.Value;
                        cPlayerTwo.StartingLives = (short)Item.Value;
                        cPlayerTwo.Lives = (short)Item.Value;
                        break;
                    case "Starting Bombs":
                        cPlayerOne.StartingBombs = (short)Item.Value;
                        cPlayerTwo.StartingBombs = (short)Item.Value;
                        break;
                    case "Maximum Warps":
                        cPlayerOne.HyperMax = (short)Item.Value;
                        cPlayerTwo.HyperMax = (short)Item.Value;
                        break;
                    case "Sound":
                        // Sound is 0 or 1, giving a category volume of 0 or 1.2.
                        DefaultCat.SetVolume(Item.Value * 1.2f);
                        break;
                    case "Zoom Out":
                        if (Item.Value == 1)
                            Cam.ZoomOut(false);
                        else
                            Cam.ZoomNormal(false);
                        break;
                    case "Easy Mode":
                        EasyMode = Item.Value == 1;
                        break;
                    default:
                        break;
                }

                // The camera is put back on the world origin after each item.
                Cam.Position = Microsoft.Xna.Framework.Vector2.Zero;
            }

            foreach (MenuItem Item in Menus.Menus["CONTROLLER SETTINGS"].Items)
                switch (Item.Name)
                {
                    case "Snap To Stick Direction":
                        SnapDirection = Item.Value == 1;
                        break;
                    case "Roids Acceleration":
                        // Matched on the text of the chosen entry, so Right Trigger must stay
                        // spelled exactly as in InitializeMenus.
                        RightTriggerGo = Item.SelectedItem == "Right Trigger";
                        break;
                    case "Force Feedback":
                        // Vibration is set for both player indices, including player two in single
                        // player games.
                        Inputs[PlayerOne].FeedBackEnabled = Item.Value == 1;
                        Inputs[PlayerTwo].FeedBackEnabled = Item.Value == 1;
                        break;
                    default:
                        break;
                }

        }

        #endregion _ ( Options Menu Helpers ) _
        #endregion _ ( Option Menu Functions ) _

        #region Controller Initialize Functions

        private void InitializeMenus()
        {
            // Every menu is registered with Menus under the name that HandleMenuInput compares
            // against, and its items are matched by Name both in HandleMenuInput and in
            // ApplyOptions.
            int MenuInitCount = 0;

            Menu mainMenu = new Menu(this); // Main Menu

            MenuItem item = new MenuItem(); // Currency Blaster 
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "Currency Blaster";

                mainMenu.Items.Add(item);

            item = new MenuItem(); // Alpha Roids
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "Alpha Roids";

                mainMenu.Items.Add(item);

            item = new MenuItem(); // Options
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "Options";

                mainMenu.Items.Add(item);

            item = new MenuItem(); // High Scores
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "High Scores";

                mainMenu.Items.Add(item);

            item = new MenuItem(); // Control Setup
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "Controller Settings";

             mainMenu.Items.Add(item);

            item = new MenuItem(); // Help
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "How To Play";

                mainMenu.Items.Add(item);

            // The purchase item only exists in trial mode; BuyGame keeps it so UpdateMenus can
            // remove it after the game is bought.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)// Purchase Game
            {
                item = new MenuItem();
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.Name = "Purchase Game";

                mainMenu.Items.Add(item);

                BuyGame = item;
            }

            item = new MenuItem(); // Quit
                item.ItemNumber = 8;
                item.Name = "Quit";

                mainMenu.Items.Add(item);

                // The main menu starts active with its first item selected.
                mainMenu.Name = "MAIN MENU"; mainMenu.Active = true; mainMenu.SelectedIndex = 0;
                mainMenu.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");
                mainMenu.MainColor = Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue; mainMenu.SelectedColor = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;
                Menus.AddMenu(mainMenu);

            #region _ Option Menu _

            int OptionInitCount = 0;

            mainMenu = new Menu(this);

            item = new MenuItem();  
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Sound";
                // Each option gets a starting Value and a MinVal..MaxVal range; on/off toggles use
                // 0 and 1.
                item.Value = 1; item.MinVal = 0; item.MaxVal = 1;
                item.HelpText = "Toggle Sound Effects On And Off";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Music";
                item.Value = 1; item.MinVal = 0; item.MaxVal = 1;
                item.HelpText = "Toggle Music On And Off";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Starting Lives";
                // Lives range from 1 to 5 and start at 3; bombs and warps below range from 0 to 3
                // and start at 3 and 2.
                item.Value = 3; item.MinVal = 1; item.MaxVal = 5;
                item.HelpText = "Starting Stock Of Lives. 5000pt Bonus/Penalty For Altering";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++; 
                item.Name = "Starting Bombs";
                item.Value = 3; item.MinVal = 0; item.MaxVal = 3;
                item.HelpText = "Starting Stock Of Bombs. 2000pt Bonus/Penalty For Altering";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Maximum Warps";
                item.Value = 2; item.MinVal = 0; item.MaxVal = 3;
                item.HelpText = "Maximum Stock of HyperWarps. 2000pt Bonus/Penalty For Altering";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Easy Mode";
                item.Value = 0; item.MinVal = 0; item.HelpText = "Easier Gameplay At Lower Scores.";
                item.MaxVal = 1;

                mainMenu.Items.Add(item);

                // Stored so the EasyMode property can write back into the item.
                EasyModeItem = item;

            item = new MenuItem();  
                item.ItemNumber = OptionInitCount; OptionInitCount++; 
                item.Name = "Saving Scores";
                // Saving Scores starts at 0; the storage properties raise it to 1 once a device is
                // ready and storage is not refused.
                item.Value = 0; item.MinVal = 0; 
                item.HelpText = "Toggle whether scores are being saved.";
                item.MaxVal = 1;

                mainMenu.Items.Add(item);

                // Stored for the StorageRefused, DeviceReady and DeviceFailed setters.
                Savingscores = item;

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Go Back";

                mainMenu.Items.Add(item);

            mainMenu.Name = "OPTIONS"; mainMenu.Active = true; mainMenu.SelectedIndex = 0;
            mainMenu.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");
            mainMenu.MainColor = Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue; mainMenu.SelectedColor = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;
            Menus.AddMenu(mainMenu);
            #endregion _ Option Menu _
            #region _ Currency Wars _

            // The two mode menus carry the same two items; HandleMenuInput tells them apart by
            // menu name.
            OptionInitCount = 0;

            mainMenu = new Menu(this);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "One Player";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Two Players";

                mainMenu.Items.Add(item);

            mainMenu.Name = "CURRENCY WARS"; mainMenu.Active = true; mainMenu.SelectedIndex = 0;
            mainMenu.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");
            mainMenu.MainColor = Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue; mainMenu.SelectedColor = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;
            Menus.AddMenu(mainMenu);
            #endregion _ Currency Wars _
            #region _ Alpha Roids _

            OptionInitCount = 0;

            mainMenu = new Menu(this);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "One Player";

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Two Players";

                mainMenu.Items.Add(item);

            mainMenu.Name = "ALPHA ROIDS"; mainMenu.Active = true; mainMenu.SelectedIndex = 0;
            mainMenu.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");
            mainMenu.MainColor = Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue; mainMenu.SelectedColor = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;
            Menus.AddMenu(mainMenu);
            #endregion _ Alpha Roids _
            #region _ Controll Menu _

            mainMenu = new Menu(this);

            MenuInitCount = 0;

            item = new MenuItem();
                item.Name = "Roids Acceleration";
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.StringVal = true;
                item.SetItems(new System.Collections.Generic.List<string> { "Left Trigger", "Right Trigger" });
                item.HelpText = "This Trigger Makes You Go In Roids";

                mainMenu.Items.Add(item);

            item = new MenuItem();  
                item.Name = "Snap To Stick Direction";
                item.ItemNumber = MenuInitCount; MenuInitCount++;
                item.HelpText = "Rotate with L/R or Snap To Stick in Roids";
                item.Value = 0; item.MinVal = 0;
                item.MaxVal = 1;


                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.ItemNumber = OptionInitCount; OptionInitCount++;
                item.Name = "Force Feedback";
                // Vibration starts switched on.
                item.Value = 1; item.MinVal = 0; item.HelpText = "Turns Vibration On And Off";
                item.MaxVal = 1;

                mainMenu.Items.Add(item);

            item = new MenuItem();
                item.Name = "Go Back";
                item.ItemNumber = MenuInitCount; MenuInitCount++;

                mainMenu.Items.Add(item);

            mainMenu.Name = "CONTROLLER SETTINGS"; mainMenu.Active = true; mainMenu.SelectedIndex = 0;
            mainMenu.Font = Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("BaseFont");
            mainMenu.MainColor = Microsoft.Xna.Framework.Graphics.Color.LightSkyBlue; mainMenu.SelectedColor = Microsoft.Xna.Framework.Graphics.Color.Aquamarine;
            Menus.AddMenu(mainMenu);
            #endregion _ Controll Menu _
            
        }

        #endregion Controller Initialize Functions
        #region _ ( Strings of Text Functions ) _

        private void DrawHSTexts()
        {
            // displayText is recorded for all three text screens.
            displayText = HStexts;

            // Draw Strings
            spriteBatch.Begin();

            for (int i = 0; i < HStexts.Count; i++)
            {
                // A null or empty string is drawn as empty text instead of being passed on as
                // null.
                spriteBatch.DrawString(Font,
                    string.IsNullOrEmpty(HStexts[i].Str) ? "" : HStexts[i].Str,
                    HStexts[i].Pos, HStexts[i].Color);
            }

            spriteBatch.End();
        }

        private void DrawTrialTexts()
        {
            displayText = TrialTexts;

            // Draw Strings
            spriteBatch.Begin();

            for (int i = 0; i < displayText.Count; i++)
            {
                spriteBatch.DrawString(Font,
                    string.IsNullOrEmpty(displayText[i].Str) ? "" : displayText[i].Str,
                    displayText[i].Pos, displayText[i].Color);
            }

            spriteBatch.End();
        }

        private void DrawHelpTexts()
        {
            displayText = HelpTexts;

            // Draw Strings
            spriteBatch.Begin();

            for (int i = 0; i < displayText.Count; i++)
            {
                spriteBatch.DrawString(Font,
                    string.IsNullOrEmpty(displayText[i].Str) ? "" : displayText[i].Str,
                    displayText[i].Pos, displayText[i].Color);
            }

            spriteBatch.End();
        }

        private Microsoft.Xna.Framework.Vector2 StringPos(float Y, string Text)
        {
            Microsoft.Xna.Framework.Vector2 result = ScreenCenter;
            // Centres Text horizontally on the viewport at the given Y. For example, a 1280 wide
            // viewport and text 200 wide give X = 640 - 100 = 540.
            result.X = ScreenCenter.X - (Font.MeasureString(Text).X / 2);
            result.Y = Y;

            return result;
        }

        private void BuildHighscoreTexts()
        {
            // A menu owner is needed because the row colours and the own-row check use that
            // controller; the method returns early before the splash screen assigns one.
            if (MenuController == (Microsoft.Xna.Framework.PlayerIndex)(-1)) return;

            System.Text.StringBuilder   strbuilder  = new System.Text.StringBuilder();

            // The list is rebuilt from scratch on each call.
            HStexts.Clear();

            // Clamps the filter so its start value of -1 reads as Currency Blaster.
            if (HSTypeFilter < 0) HSTypeFilter = 0;
            if (HSTypeFilter > 1) HSTypeFilter = 1;

            string                      HSType      = GetGameType(HSTypeFilter);

            // Builds a title such as "<<RB   Alpha Roids Local Highscores   LB>>", centred 80
            // below the menu title.
            strbuilder.Append("<<RB   ");
            strbuilder.Append(HSType);
            if (LocalScores == true) strbuilder.Append(" Local");
            strbuilder.Append(" Highscores   LB>>");

            Microsoft.Xna.Framework.Vector2             pos      = Vector2.Zero;
            Microsoft.Xna.Framework.Vector2             TitleLoc = Vector2.Zero;
            float                                       xoffset  = 0;

            pos = StringPos(Menus.TitleLoc.Y + 80, strbuilder.ToString());

            HStexts.Add(new SubSystems.HighScores.Text(pos, strbuilder.ToString()));

            TitleLoc.Y  = Menus.TitleLoc.Y + 150;
            pos         = TitleLoc;

            float YOffset       = 0;
            xoffset             = 0;
            Microsoft.Xna.Framework.Graphics.Color Color = Microsoft.Xna.Framework.Graphics.Color.AliceBlue;
            // Both colours are null when GD is null, and the owner's rows then fall back to the
            // standard colours.
            Microsoft.Xna.Framework.Graphics.Color? primaryColor = Inputs[MenuController].GD != null ? (Microsoft.Xna.Framework.Graphics.Color?)Inputs[MenuController].GD.PrimaryColor : null;
            Microsoft.Xna.Framework.Graphics.Color? secondaryColor = Inputs[MenuController].GD != null ? (Microsoft.Xna.Framework.Graphics.Color?)Inputs[MenuController].GD.SecondaryColor : null;

            Highscores2.Highscore[]       Hscores = null;

            if (!LocalScores)
            {
                // The non-local view queries the shared storage by type name, with 10 as the last
                // argument.
                Hscores = Highscores2.Storage.Instance.QueryHighscores(null, HSType, null, null, 10);
            }
            else
            {

                switch (HSTypeFilter)
                {
                    case 0:
                        Hscores = CWLocalScores.ToArray();
                        break;
                    case 1:
                        Hscores = ARLocalScores.ToArray();
                        break;
                    default:
                        break;
                }
            }


            // With no scores, only the title line is shown.
            if (Hscores == null)
                return;

            if (FullHD)
            {
                pos     = new Vector2(TitleLoc.X + 100, TitleLoc.Y);

                // Columns sit 200, 600 and 810 to the right of the table origin for gamertag,
                // score and hits; the header row is 50 above the first row.
                xoffset                 += 200;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "GamerTag", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                xoffset                 += 400;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "Score", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                xoffset                 += 210;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "Hits", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                pos.Y += 50;

                xoffset                 = 0;
                for (int i = 0; i < Hscores.Length; i++)
                {
                    // Rows alternate Cyan on even indices and AliceBlue on odd ones; the menu
                    // owner's own rows use the profile's secondary and primary colours instead.
                    Color = (i % 2 == 1) ? Microsoft.Xna.Framework.Graphics.Color.AliceBlue : Microsoft.Xna.Framework.Graphics.Color.Cyan;

                    var Hs = Hscores[i];

                    if (Hs.Gamertag == Inputs[MenuController].GamerTag)
                        Color = (i % 2 == 1) ? primaryColor.HasValue ? primaryColor.Value : Microsoft.Xna.Framework.Graphics.Color.AliceBlue : secondaryColor.HasValue ? secondaryColor.Value : Microsoft.Xna.Framework.Graphics.Color.Cyan;
                    else
                        Color = (i % 2 == 1) ? Microsoft.Xna.Framework.Graphics.Color.AliceBlue : Microsoft.Xna.Framework.Graphics.Color.Cyan;

                    xoffset             += 200;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Microsoft.Xna.Framework.Vector2(xoffset, YOffset), Hs.Gamertag, Color));
                    xoffset             += 400;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Microsoft.Xna.Framework.Vector2(xoffset, YOffset), Hs.Score.ToString(), Color));
                    xoffset             += 210;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Microsoft.Xna.Framework.Vector2(xoffset, YOffset),  Hs.Statistic.ToString(), Color));

                    // Each row moves down by the gamertag's measured height plus 8 pixels.
                    YOffset += Font.MeasureString(Hs.Gamertag).Y + 8;

                    xoffset = 0;
                }
            }
            else
            {
                // Otherwise the table starts at the title safe area's left edge.
                pos = new Vector2(GraphicsDevice.Viewport.TitleSafeArea.X, TitleLoc.Y);

                xoffset                 += 200;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "GamerTag", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                xoffset                 += 400;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "Score", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                xoffset                 += 210;
                HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), "Hits", Microsoft.Xna.Framework.Graphics.Color.Yellow));
                pos.Y += 50;
                xoffset = 0;
                for (int i = 0; i < Hscores.Length; i++)
                {
                    var Hs = Hscores[i];

                    if (Hs.Gamertag == Inputs[MenuController].GamerTag)
                        Color = (i % 2 == 1) ? primaryColor.HasValue ? primaryColor.Value : Microsoft.Xna.Framework.Graphics.Color.AliceBlue : secondaryColor.HasValue ? secondaryColor.Value : Microsoft.Xna.Framework.Graphics.Color.Cyan;
                    else
                        Color = (i % 2 == 1) ? Microsoft.Xna.Framework.Graphics.Color.AliceBlue : Microsoft.Xna.Framework.Graphics.Color.Cyan;

                    xoffset                 += 200;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), Hs.Gamertag, Color));
                    xoffset                 += 400;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), Hs.Score.ToString(), Color));
                    xoffset                 += 210;
                    HStexts.Add(new SubSystems.HighScores.Text(pos + new Vector2(xoffset, YOffset), Hs.Statistic.ToString(), Color));
                    
                    YOffset += Font.MeasureString(Hs.Gamertag).Y + 8;

                    xoffset                 = 0;
                }

            }
        }

        private void BuildHelpTexts(int Page)
        {
            // Only page 0 has content; any other page shows just the Instructions title.
            HelpTexts.Clear();

            Microsoft.Xna.Framework.Vector2 pos = StringPos(Menus.TitleLoc.Y, "Instructions");

            HelpTexts.Add(new SubSystems.HighScores.Text(pos, "Instructions", Microsoft.Xna.Framework.Graphics.Color.Yellow));

            // The lines below are each centred with StringPos; gaps between groups are extra
            // multiples of the line spacing.
            pos.Y += Font.LineSpacing * 2;

            switch (Page)
            {
                case 0:
                    HelpTexts.Add(new SubSystems.HighScores.Text(pos, "Currency Wars", Microsoft.Xna.Framework.Graphics.Color.Azure));
                    pos.Y += Font.LineSpacing * 2;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Use the Left Stick to move and the Right Stick to shoot."),
                                                                "Use the Left Stick to move and the Right Stick to shoot."));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "The B Button or Right Trigger fires bombs if you have them."),
                                                                "The B Button or Right Trigger fires bombs if you have them."));
                    pos.Y += Font.LineSpacing;


                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "The Right Bumper can be used to zoom out if you need it."),
                                                                "The Right Bumper can be used to zoom out if you need it."));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Blow up the bad monies to raise your multiplier and unlock"),
                                                                "Blow up the bad monies to raise your multiplier and unlock"));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Weapon Upgrades!"),
                                                                "Weapon Upgrades!"));
                    pos.Y += Font.LineSpacing * 3;

                    // Alpha Roids
                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Alpha Roids"), "Alpha Roids", Microsoft.Xna.Framework.Graphics.Color.Azure));
                    pos.Y += Font.LineSpacing * 2;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Use the Left Stick to change direction,"),
                                                                "Use the Left Stick to change direction,"));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "The Left Trigger or X to Accelerate,"),
                                                                "The Left Trigger or X to Accelerate,"));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "And the A Button to shoot."),
                                                                "And the A Button to shoot."));
                    pos.Y += Font.LineSpacing;


                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "The B Button Activates Hyper Warp if you have any left,"),
                                                                "The B Button Activates Hyper Warp if you have any left,"));
                    pos.Y += Font.LineSpacing;

                    HelpTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "but be warned! It could get you into trouble!"),
                                                                "but be warned! It could get you into trouble!"));

                    break;
            }
        }

        private void BuildTrialTexts(bool Quitting)
        {
            // A fresh list is built on each call.
            TrialTexts = new System.Collections.Generic.List<SubSystems.HighScores.Text>();

            Microsoft.Xna.Framework.Vector2 pos = StringPos(Menus.TitleLoc.Y, "Upgrade to the Full Version!");

            TrialTexts.Add(new SubSystems.HighScores.Text(pos, "Upgrade to the Full Version!", Microsoft.Xna.Framework.Graphics.Color.Yellow));

            pos.Y += Font.LineSpacing * 2;

            TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Here's What you'll get when you upgrade:"),
                                                         "Here's What you'll get when you upgrade:"));

            pos.Y += Font.LineSpacing * 2;

            // Alpha Roids
            TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Alpha Roids Game Mode: a new take on an old classic"),
                                                         "Alpha Roids Game Mode: a new take on an old classic"));
            pos.Y += Font.LineSpacing * 2;

            // Network Highscores
            TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Network Enabled Highscores!"),
                                                        "Network Enabled Highscores!"));
            pos.Y += Font.LineSpacing;

            TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "See how you stackup against the world!"),
                                                        "See how you stackup against the world!"));

            pos.Y += Font.LineSpacing * 2;

            // Unlimited Play
            TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Unlimited play time! Play as long as you like!"),
                                                        "Unlimited play time! Play as long as you like!"));

            pos.Y += Font.LineSpacing * 3;

            var signed = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController];

            // The purchase prompt depends on the menu owner. No gamer, a guest, no Live sign in,
            // or no purchase privilege asks them to sign in first, which matches the checks in
            // TryBuyGame.
            if (signed == null || signed.IsGuest || !signed.IsSignedInToLive || !signed.Privileges.AllowPurchaseContent)
                TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Press A to sign in and purchase"), 
                                                                "Press A to sign in and purchase", 
                                                                Microsoft.Xna.Framework.Graphics.Color.Green));
            else
                TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Press A to purchase"),
                                                                "Press A to purchase", 
                                                                Microsoft.Xna.Framework.Graphics.Color.Green));


            pos.Y = pos.Y + Font.LineSpacing * 2;

            // When reached from Quit, B exits; otherwise B returns to the trial.
            if (Quitting)
                TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Press B to Exit"), 
                                                               "Press B to Exit", 
                                                                Microsoft.Xna.Framework.Graphics.Color.Red));
            else
                TrialTexts.Add(new SubSystems.HighScores.Text(StringPos(pos.Y, "Press B to go back to the Trial"), 
                                                               "Press B to go back to the Trial", 
                                                                Microsoft.Xna.Framework.Graphics.Color.Red));

        }

        #endregion _ ( Strings of Text Functions ) _

        #region _ XNA Loading Functions _

        /// <summary>
        /// Rebuild the play area boundary square relative to the camera.
        /// </summary>
        private void BuildAreaBounds()
        {
            BP.ClearVectors();

            // World corners become screen corners by subtracting the camera position and then
            // scaling. With the camera at the origin and a scale of 0.5, (96, 54) and (1824, 1026)
            // map to (48, 27) and (912, 513).
            BP.CreateSquare((new Microsoft.Xna.Framework.Vector2(PlayZone.X, PlayZone.Y) - Cam.Position) * Cam.CamScale,
                            (new Microsoft.Xna.Framework.Vector2(PlayZone.Width + PlayZone.X, PlayZone.Height + PlayZone.Y) - Cam.Position) * Cam.CamScale);
        }

        private void InitHSEngine()
        {
            st = Highscores2.Storage.Attach(this, true);

            st.HighscoresChanged    += st_HighscoresChanged;
            st.LoadComplete         += st_LoadComplete;
            st.SaveComplete         += st_SaveComplete;
            st.StorageDeviceNeeded  += st_StorageDeviceNeeded;
            st.UserRefusedStorage   += st_UserRefusedStorage;

            st.AddGameType("Currency Blaster");
            st.AddGameType("Alpha Roids");

            // Starts loading only when storage is neither loaded nor loading; if StartLoading
            // returns false, storage is reselected instead.
            if (!st.HasLoaded && !st.IsLoading && !st.StartLoading())
                st.ReselectStorage();

            InitHSNetwork();
        }

        private void InitHSNetwork()
        {
            // The network part only attaches for a full version whose menu owner is signed in and
            // may join online sessions. Update keeps calling this method until it attaches.
            if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController] != null &&
                !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode &&
                Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController].Privileges.AllowOnlineSessions)
            {
                HSNetworkLoading = true;

                nw = Highscores2.Network.Attach(this);
                nw.ShareSomeHighscores();
                nw.SessionDisconnected += nw_SessionDisconnected;
            }
        }

        private void SetupStorage()
        {

            // Only one selector request runs at a time. None starts while a device is set, a
            // failure is recorded, the Guide is showing, or a request is still pending in result.
            if (device == null && !DeviceFailed && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible && result == null)
            {
                try
                {
                    result = Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(StorageCallBack, null);
                }
                catch (Exception)
                {
                    // If the selector cannot be shown, storage is marked failed and the warning is
                    // queued.
                    DeviceFailed = true;
                    DeviceReady = false;
                    MessageRequired = true;
                    MessageShowed = false;
                }
            }
        }

        /// <summary>
        /// Draw the User Interface
        /// </summary>
        public void DrawUI()
        {
            Microsoft.Xna.Framework.Graphics.Viewport v = GraphicsDevice.Viewport;
            // Player one's block starts at the title safe area's top left corner.
            Microsoft.Xna.Framework.Vector2 pos = new Microsoft.Xna.Framework.Vector2(v.TitleSafeArea.X, GraphicsDevice.Viewport.TitleSafeArea.Y);

            spriteBatch.Begin();
            // Score
            PopUps.Draw(spriteBatch);

            PlayerScore.Length = 0;
            LevelStat.Length = 0;
            LivesCounter.Length = 0;

            // In single player the colour is forced to AliceBlue, overwriting any sprite colour
            // kept from the join screen.
            if (!MultiPlay) p1Color = Microsoft.Xna.Framework.Graphics.Color.AliceBlue;

            PlayerScore.Append(cPlayerOne.Score);

            spriteBatch.DrawString(Font, PlayerScore, pos, p1Color);

            pos.Y += Font.LineSpacing;

            // Multiplier / Level Counter
            if (CurrentState == GameState.CurrencyWars || CurrentState == GameState.CWPaused)
            {
                // Currency Wars shows the multiplier, for example 3X; Alpha Roids shows "Level: n"
                // from the roid manager.
                LevelStat.Append(cPlayerOne.Multiplier);
                LevelStat.Append("X");

                spriteBatch.DrawString(Font, LevelStat, pos, p1Color);
            }
            else
                if (CurrentState == GameState.AlphaRoids || CurrentState == GameState.ARPaused)
                {
                    LevelStat.Append("Level: ");
                    LevelStat.Append(Roids.Level);

                    spriteBatch.DrawString(Font, LevelStat, pos, p1Color);
                }
            // !Level/!Multiplier
            // Lives Left / Bombs Left/ Hyper Warps
            // The life icon sits 38 px above the bottom of the title-safe area, drawn at 0.6 scale
            // and turned upside down. The offset is half the scaled sprite size because the origin
            // is the sprite centre.
            pos.Y = v.TitleSafeArea.Height + GraphicsDevice.Viewport.TitleSafeArea.Y - 38 + (cPlayerOne.SpriteTex.Height / 2) * 0.6f;
            pos.X += 8 + (cPlayerOne.SpriteTex.Width / 2) * 0.6f;

            spriteBatch.Draw(cPlayerOne.SpriteTex, pos, null, p1Color, MathHelper.ToRadians(180), 
                             new Microsoft.Xna.Framework.Vector2(cPlayerOne.SpriteTex.Width / 2, cPlayerOne.SpriteTex.Height / 2), 
                             0.6f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);

            // Walks back from the icon centre to the row's left edge, then one full sprite width
            // right, to place the lives text. For example, a 32 pixel wide sprite puts the text 32
            // to the right of the safe area X.
            pos.Y -= 6 + (cPlayerOne.SpriteTex.Height / 2) * 0.6f;
            pos.X -= 8 + (cPlayerOne.SpriteTex.Width / 2) * 0.6f;
            pos.X += cPlayerOne.SpriteTex.Width;

            LivesCounter.Append(": ");
            LivesCounter.Append(cPlayerOne.Lives);

            // The text is drawn 10 pixels lower, then pos moves back up so the icons line up with
            // the row.
            pos.Y += 10;

            spriteBatch.DrawString(Font, LivesCounter, pos, p1Color);

            pos.Y -= 10;
            // Stock icons start the width of ":     " past the lives text and are spaced by the
            // bomb texture width plus 3.
            pos.X += Font.MeasureString(":     ").X;

            if (CurrentState == GameState.CurrencyWars || CurrentState == GameState.CWPaused)
                for (int i = 0; i < cPlayerOne.BombCount; i++)
                {

                    spriteBatch.Draw(BombTex, pos, p1Color);

                    pos.X += BombTex.Width + 3;
                }
            else
                if (CurrentState == GameState.AlphaRoids || CurrentState == GameState.ARPaused)
                    for (int i = 0; i < cPlayerOne.HyperCount; i++)
                    {

                        spriteBatch.Draw(UpgradeTex, pos, p1Color);

                        pos.X += BombTex.Width + 3;
                    }

            // Second Player
            if (MultiPlay)
            {
                v = GraphicsDevice.Viewport;
                // Player two's block starts 150 pixels left of the title safe area's right edge;
                // its lives row starts 100 further left.
                pos = new Vector2(v.TitleSafeArea.Right - 150 , GraphicsDevice.Viewport.TitleSafeArea.Y);

                // Score
                PopUps.Draw(spriteBatch);

                PlayerScore.Length = 0;
                LevelStat.Length = 0;
                LivesCounter.Length = 0;

                PlayerScore.Append(cPlayerTwo.Score);

                spriteBatch.DrawString(Font, PlayerScore, pos, p2Color);

                pos.Y += Font.LineSpacing;

                // Multiplier
                if (CurrentState == GameState.CurrencyWars || CurrentState == GameState.CWPaused)
                {
                    LevelStat.Append(cPlayerTwo.Multiplier);
                    LevelStat.Append("X");

                    spriteBatch.DrawString(Font, LevelStat, pos, p2Color);
                }
                // !Multiplier
                // Lives Left / Bombs Left
                pos.X -= 100;

                v = GraphicsDevice.Viewport;
                pos.Y = v.TitleSafeArea.Height +  GraphicsDevice.Viewport.TitleSafeArea.Y - 38 + (cPlayerTwo.SpriteTex.Height / 2) * 0.6f;
                pos.X += 8 + (cPlayerTwo.SpriteTex.Width / 2) * 0.6f;

                spriteBatch.Draw(cPlayerTwo.SpriteTex, pos, null, p2Color, MathHelper.ToRadians(180),
                                     new Microsoft.Xna.Framework.Vector2(cPlayerTwo.SpriteTex.Width / 2, cPlayerTwo.SpriteTex.Height / 2), 
                                     0.6f, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);

                pos.Y -= 6 + (cPlayerTwo.SpriteTex.Height / 2) * 0.6f;
                pos.X -= 8 + (cPlayerTwo.SpriteTex.Width / 2) * 0.6f;
                pos.X += cPlayerTwo.SpriteTex.Width;

                LivesCounter.Append(": ");
                LivesCounter.Append(cPlayerTwo.Lives);

                pos.Y += 10;

                spriteBatch.DrawString(Font, LivesCounter, pos, p2Color);

                pos.Y -= 10;
                pos.X += Font.MeasureString(":     ").X;
                if (CurrentState == GameState.CurrencyWars || CurrentState == GameState.CWPaused)
                    for (int i = 0; i < cPlayerTwo.BombCount; i++)
                    {
                        spriteBatch.Draw(BombTex, pos, p2Color);
                        pos.X += BombTex.Width + 3;
                    }
                else
                    if (CurrentState == GameState.AlphaRoids || CurrentState == GameState.ARPaused)
                        for (int i = 0; i < cPlayerTwo.HyperCount; i++)
                        {

                            spriteBatch.Draw(UpgradeTex, pos, p2Color);

                            pos.X += BombTex.Width + 3;
                        }
                // !Lives Left/ Bombs Left   
            }

            spriteBatch.End();
        }
        #endregion _ ( XNA Loading Functions ) _

        #region _ ( Collision Functions ) _

        /// <summary>
        /// Ray Cast Test  - Much less pixel perfect collision testing
        /// </summary>
        /// <param name="bullet">Bullet to test for collision</param>
        /// <param name="entity">Entity to test for collision</param>
        /// <param name="gt">GameTime so the test can account for the game speed when testing the cast?</param>
        /// <returns>True if ray cast and entity intersect</returns>
        private bool TestRayCast(Bullet bullet, Entities.Common.IEntity entity, Microsoft.Xna.Framework.GameTime gt)
        {
            Microsoft.Xna.Framework.Vector2 HitDirection    = Microsoft.Xna.Framework.Vector2.Zero;
            Microsoft.Xna.Framework.Vector2 Difference      = Microsoft.Xna.Framework.Vector2.Zero;
            Microsoft.Xna.Framework.Vector2 Projection      = Microsoft.Xna.Framework.Vector2.Zero;
            Microsoft.Xna.Framework.Vector2 Rejection       = Microsoft.Xna.Framework.Vector2.Zero;

            // The swept segment runs from the bullet along its direction for three quarters of the
            // distance it covers this frame.
            Microsoft.Xna.Framework.Vector2 SegmentEnd = bullet.Position + (bullet.Direction * (bullet.Speed * 0.75f) *
                                                                            (float)gt.ElapsedGameTime.TotalSeconds);

            HitDirection.X = SegmentEnd.X - bullet.Position.X;
            HitDirection.Y = SegmentEnd.Y - bullet.Position.Y;

                // Get Length of entity from bullet
            Difference.X = entity.Position.X - bullet.Position.X;
            Difference.Y = entity.Position.Y - bullet.Position.Y;


                // Get vector projection: scale of unit vector in direction of bullet travel
                // BulletToEntity . BulletDir / BulletDir . BualletDir
            float Scale = Microsoft.Xna.Framework.Vector2.Dot(Difference, HitDirection) / Microsoft.Xna.Framework.Vector2.Dot(HitDirection, HitDirection);

            // Scale is where the entity's centre projects onto the segment, as a fraction of its
            // length; clamping to 0..1 keeps the closest point on the segment itself. For example,
            // a bullet at (0,0) moving (1,0) at speed 400 for 1/60 s gives a segment to (5,0), and
            // an entity at (3,2) gives 15/25 = 0.6, so the closest point is (3,0). A zero-length
            // segment makes Scale NaN and the test returns false.
            if (Scale < 0) Scale = 0;

            if (Scale > 1) Scale = 1;

                 // Project the unit vector, The Projection represents the point on the HitPath
                 // that's closest to the point of the Entity
            Projection.X = bullet.Position.X + Scale * HitDirection.X;
            Projection.Y = bullet.Position.Y + Scale * HitDirection.Y;

            //  difference less Projection = displacement of Entity from HitPath
            Rejection.X = (entity.Position.X - Projection.X);
            Rejection.Y = (entity.Position.Y - Projection.Y);

               // Test if the length of this displacement is less than the bounding area of the Entity
               // if so, there's been a hit.
            float Intersection   = Microsoft.Xna.Framework.Vector2.Dot(Rejection, Rejection);

            // A hit is a squared distance below 1.15 times the squared radius. In the example the
            // distance is 2, so a radius of 2 passes because 4 < 4.6.
            return Intersection < entity.Radius *  entity.Radius * 1.15f;
        }

        /// <summary>
        /// Test For Generic Item Collisions
        /// </summary>
        /// <param name="Entities">Enemies to check</param>
        /// <param name="BadBullets">Enemy Bullets To Check</param>
        /// <param name="GoodBullets"> Player Bullets To Check </param>
        /// <param name="gt">GameTime for Use in RayTest</param>
        public void TestCollisions(System.Collections.Generic.IEnumerable<Entities.Common.IEntity> Entities, Bullets BadBullets, Bullets GoodBullets, Microsoft.Xna.Framework.GameTime gt)
        {
            bool oneTargeted = false;
            bool twoTargeted = false;

            // Shielded entities are skipped entirely: they are neither hit nor able to hit.
            foreach (var E in Entities)
                if (E.ShieldTime <= 0)
                {
                    bool Hit = false, Contact = false;

                        // Add a Good Target for Roids and Ions

                    if (MultiPlay)
                    {
                        if (oneTargeted) E.CurrentTarget = cPlayerTwo.Position;
                        if (twoTargeted) E.CurrentTarget = cPlayerOne.Position;
                        if ((twoTargeted) && (oneTargeted)) E.CurrentTarget = badTarget;
                    }

                    Microsoft.Xna.Framework.PlayerIndex pi = (Microsoft.Xna.Framework.PlayerIndex)(-1);

                    // Touching a living player kills the entity and scores it for that player; the
                    // player only dies if their shield time has run out.
                    if (cPlayerOne.IsAlive && Intersects(cPlayerOne, E))
                    {
                        Hit = true;

                        if (cPlayerOne.IsAlive && cPlayerOne.ShieldTime <= 0) KillPlayer(cPlayerOne.PIndex);

                        pi = PlayerOne;

                        // In one-player games the first body contact ends the whole entity pass
                        // for this frame, once its hit is counted below.
                        Contact = !MultiPlay;
                    }
                    if (MultiPlay)
                        if (cPlayerTwo.IsAlive && Intersects(cPlayerTwo, E))
                        {
                            Hit = true;

                            if (cPlayerTwo.IsAlive && cPlayerTwo.ShieldTime <= 0) KillPlayer(cPlayerTwo.PIndex);

                            pi = PlayerTwo;
                        }

                    // Without body contact, the first live player bullet that overlaps or sweeps
                    // through the entity counts. A bullet that pops on contact is spent, and the
                    // bullet's Owner gets the credit.
                    if (!Hit)
                        for (int i = 0; i < GoodBullets.Count; i++)
                        {
                            if (Intersects(GoodBullets[i], E) && GoodBullets[i].Alive) Hit = true;
                            else if (TestRayCast(GoodBullets[i], E, gt) && GoodBullets[i].Alive) Hit = true;

                            if (Hit)
                            {
                                if (GoodBullets[i].PopOnContact)
                                    GoodBullets[i].Alive = false;
                                pi = GoodBullets[i].Owner;
                                break;
                            }
                        }

                    if (Hit)
                    {
                        Sounds.PlayCue("BadPop");
                        Inputs[pi].FeedBack(0.40f, 0.30f, 0.14);

                        E.Kill();

                        if (pi == PlayerOne)
                        {
                            // Points are the entity's value times the credited player's
                            // multiplier; for example, 50 at 4X adds 200.
                            cPlayerOne.Score += E.PointVal * cPlayerOne.Multiplier;
                            cPlayerOne.KillCount++;
                            cPlayerOne.TotalKills++;
                        }
                        else
                            if (pi == PlayerTwo)
                            {
                                cPlayerTwo.Score += E.PointVal * cPlayerTwo.Multiplier;
                                cPlayerTwo.KillCount++;
                                cPlayerTwo.TotalKills++;
                            }
                    }

                    if (Contact) break;


                }

            bool pHit;

            // Each enemy bullet is tested against player one, and in multiplayer against player
            // two, even when that player is dead or shielded. A popping bullet is spent either
            // way, and the first player killed ends the whole test for this frame.
            for (int i = 0; i < BadBullets.Count; i++)
            {
                pHit = false;

                if (Intersects(BadBullets[i], cPlayerOne) && BadBullets[i].Alive) pHit = true;
                else if (TestRayCast(BadBullets[i], cPlayerOne, gt) && BadBullets[i].Alive) pHit = true;

                if (pHit)
                {
                    if (BadBullets[i].PopOnContact) BadBullets[i].Alive = false;
                    if (cPlayerOne.IsAlive && cPlayerOne.ShieldTime <= 0)
                    {
                        KillPlayer(cPlayerOne.PIndex);
                        return;
                    }
                }

                if (MultiPlay)
                {
                    pHit = false;

                    if (Intersects(BadBullets[i], cPlayerTwo) && BadBullets[i].Alive) pHit = true;
                    else if (TestRayCast(BadBullets[i], cPlayerTwo, gt) && BadBullets[i].Alive) pHit = true;

                    if (pHit)
                    {
                        if (BadBullets[i].PopOnContact) BadBullets[i].Alive = false;
                        if (cPlayerTwo.IsAlive && cPlayerTwo.ShieldTime <= 0)
                        {
                            KillPlayer(cPlayerTwo.PIndex);
                            return;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Test Bullet v Entity for Intersection 
        /// </summary>
        /// <param name="b">Bullet to Test</param>
        /// <param name="e">Entity to test</param>
        private bool Intersects(Bullet b, Entities.Common.IEntity e)
        {
            float Xdiff = 0;
            float Ydiff = 0;
            float xysum = 0;

            Xdiff = b.OffSetLoc.X - (e.OffsetLoc.X);
            Ydiff = b.OffSetLoc.Y - (e.OffsetLoc.Y);

            xysum = (((Xdiff * Xdiff)) + ((Ydiff * Ydiff)));

            // The circles overlap when the squared centre distance is under the squared sum of the
            // radii; for example, radii 3 and 2 with centres 4 apart give 16 < 25, a hit.
            return xysum < ((b.Radius + e.Radius) * (e.Radius + b.Radius));

        }
        /// <summary>
        ///  Test Player v Entity for Intersection
        /// </summary>
        /// <param name="b">Player One</param>
        /// <param name="e">Entity to test</param>
        private bool Intersects(Entities.Common.IEntity b, Entities.Common.IEntity e)
        {
            float Xdiff = 0;
            float Ydiff = 0;
            float xysum = 0;

            Xdiff = e.OffsetLoc.X - (b.OffsetLoc.X);
            Ydiff = e.OffsetLoc.Y - (b.OffsetLoc.Y);

            xysum = (((Xdiff * Xdiff)) + ((Ydiff * Ydiff)));

            // Same squared-distance circle test as the bullet overload, applied to both entities'
            // OffsetLoc.
            return xysum < ((b.Radius + e.Radius) * (e.Radius + b.Radius));
        }

        #endregion _ ( Collision Functions ) _

        #region _ ( Kill Functions ) _

        private void KillPlayer(Microsoft.Xna.Framework.PlayerIndex pi)
        {
            // In single player the kill always falls on player one, whatever pi is. Unless the
            // game is then over, the level's enemies and all bullets are cleared.
            if (!MultiPlay)
            {
                cPlayerOne.Kill();
                Flashes.NewFlash(Microsoft.Xna.Framework.Graphics.Color.DarkRed);
                Inputs[pi].FeedBack(1f, 0.5f, 1.0); //Vibrate so hard your controller shatters :)
                if (!cPlayerOne.GameOver)
                    ClearLevel(false);
            }
            else
            {
                // In multiplayer only the named player dies, and nothing is cleared.
                if (pi == PlayerOne)
                    cPlayerOne.Kill();
                else
                    cPlayerTwo.Kill();

                Flashes.NewFlash(Microsoft.Xna.Framework.Graphics.Color.DarkRed);
                Inputs[pi].FeedBack(1f, 0.5f, 1.0);
                //Vibrate so hard your controller shatters :)
            }
        }

        private void ClearLevel(bool Reset)
        {
            KillBaddies(Reset);
            KillBullets();
        }

        private void KillBullets()
        {
            PlayerBullets.KillBullets();
            BaddyBullets.KillBullets();
        }

        private void KillBaddies(bool Reset)
        {
            // Works from CurrentState, so it only acts during Currency Wars or Alpha Roids play
            // and does nothing in any other state, paused ones included.
            switch (CurrentState)
            {
                case GameState.CurrencyWars:
                    for (int i = 0; i < Spawn.Count; i++)
                    {
                        // SubSpawn is cleared before each kill; afterwards Reset chooses a full
                        // manager reset over KillAll.
                        Spawn[i].SubSpawn = false;
                        Spawn[i].Kill();
                    }

                    if (Reset) Spawn.ResetGame();
                    else Spawn.KillAll();
                    break;
                case GameState.AlphaRoids:
                    // In Alpha Roids the enemies are only touched on a reset, so a bomb or a death
                    // there leaves the roids in place.
                    if (Reset) Roids.ResetGame();
                    break;
                default:
                    break;
            }
        }

        #endregion _ ( Kill Functions ) _

        #region _ ( Game Play Methods )

        private void InitPlayer(bool Multi)
        {
            Cam.Position = Microsoft.Xna.Framework.Vector2.Zero;

            cPlayerOne.EasyMode = EasyMode;

            cPlayerOne.SnapDirection = SnapDirection;
            cPlayerOne.RightTriggerGo = RightTriggerGo;

            if (Multi)
            {

                cPlayerTwo.SnapDirection = SnapDirection;
                cPlayerTwo.RightTriggerGo = RightTriggerGo;

                cPlayerTwo.EasyMode = EasyMode;
            }

            // The control type follows the play state already set, so callers change CurrentState
            // first. This also fixes HSTypeFilter for the two scored modes.
            switch (CurrentState)
            {
                case GameState.CurrencyWars:
                    cPlayerOne.Init(Entities.ControlType.DualStick, PlayerOne);

                    if (Multi)
                        cPlayerTwo.Init(Entities.ControlType.DualStick, PlayerTwo);

                    HSTypeFilter = 0;
                    break;
                case GameState.AlphaWars:
                    cPlayerOne.Init(Entities.ControlType.ShootRight, PlayerOne);

                    if (Multi)
                        cPlayerTwo.Init(Entities.ControlType.ShootRight, PlayerTwo);

                    break;
                case GameState.AlphaRoids:
                    cPlayerOne.Init(Entities.ControlType.SingleShot, PlayerOne);

                    if (Multi)
                        cPlayerTwo.Init(Entities.ControlType.SingleShot, PlayerTwo);

                    HSTypeFilter = 1;
                    break;
                case GameState.AlphaVaders:
                    cPlayerOne.Init(Entities.ControlType.ShootUp, PlayerOne);

                    if (Multi)
                        cPlayerTwo.Init(Entities.ControlType.ShootUp, PlayerTwo);
                    break;
                default:
                    break;
            }

            // This also refills lives to the Starting Lives value.
            ApplyOptions(); // Just to tidy things up
        }

        private void StartCW(bool Multi)
        {
            System.GC.Collect();

            MultiPlay = Multi;
            HSTypeFilter = 0;

            Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.3);

            // The menu owner becomes player one.
            PlayerOne = MenuController;

            cPlayerOne.EasyMode = EasyMode;

            if (!Multi){ //2X Zoomed View

                Cam.ZoomNormal (false);
                
                CurrentState = GameState.CurrencyWars;
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(Song2);

                PlayerOne = MenuController;

                InitPlayer(Multi);

                PopUps.ShowMessage("Level 1!", ScreenCenter, Microsoft.Xna.Framework.Graphics.Color.AliceBlue);
            }
            else {

                // In multiplayer, player one joins at once and the join screen waits for a second
                // controller.
                cPlayerTwo.EasyMode = EasyMode;

                cPlayerOne.Init(Entities.ControlType.DualStick, PlayerOne);
                p1Color = cPlayerOne.SpriteColor;
                P1Joined = true;

                Sounds.PlayCue("GoForward");

                CurrentState = GameState.CWAwaitJoin;
            }
        }

        private void StartAR(bool Multi)
        {
            System.GC.Collect();

            MultiPlay = Multi;

            HSTypeFilter = 1;

            Inputs[MenuController].FeedBack(0.5f, 0.25f, 0.3);

            PlayerOne = MenuController;

            cPlayerOne.EasyMode = EasyMode;

            // Alpha Roids always plays zoomed out, in one and two player games alike.
            Cam.ZoomOut(false);

            if (!Multi)
            {
                CurrentState = GameState.AlphaRoids;
                Microsoft.Xna.Framework.Media.MediaPlayer.Play(Song1);

                InitPlayer(Multi);
            }
            else
            {

                cPlayerTwo.EasyMode = EasyMode;

                cPlayerOne.Init(Entities.ControlType.SingleShot, PlayerOne);
                p1Color = cPlayerOne.SpriteColor;
                P1Joined = true;

                Sounds.PlayCue("GoForward");

                CurrentState = GameState.ARAwaitJoin;
            }
        }

        /// <summary>
        /// All updating based off gamestate is here.
        /// </summary>
        /// <param name="gt"></param>
        public void GamePlayUpdate(Microsoft.Xna.Framework.GameTime gt)
        {

            Stars.Update(gt);
            PopUps.Update(gt);

            int gs = (int)CurrentState;

            // A player's FireBomb flag flashes the screen and clears the enemies; Warped only
            // flashes.
            if (cPlayerOne.FireBomb || (MultiPlay && cPlayerTwo.FireBomb))
            {
                Flashes.NewFlash (Microsoft.Xna.Framework.Graphics.Color.LightGoldenrodYellow);
                KillBaddies(false);
            }

            if (cPlayerOne.Warped    || (MultiPlay && cPlayerTwo.Warped))
                Flashes.NewFlash (Microsoft.Xna.Framework.Graphics.Color.LightSteelBlue);

            // Only play states, the positive multiples of ten, run the world; menu and paused
            // states go straight to the pause checks and the particles.
            if (gs % 10 == 0 && gs > 0)
            {

                Cam.Update(gt);

                // TryGetValue sets CurrentManager to null when the state has no manager.
                if (Managers.TryGetValue((int)CurrentState, out CurrentManager))
                {

                    BuildAreaBounds();

                    CurrentManager.EasyMode = EasyMode;

                    if (cPlayerOne.IsAlive || (MultiPlay && cPlayerTwo.IsAlive))
                    {

                        // When the manager reports LevelUp, each player in the game gets a
                        // ShieldTime of 1.5.
                        if (CurrentManager.LevelUp)
                        {
                            cPlayerOne.ShieldTime = 1.5d;
                            if (MultiPlay)
                                cPlayerTwo.ShieldTime = 1.5d;
                        }

                        // Collisions run only while at least one player is alive.
                        TestCollisions(CurrentManager.Entities, CurrentManager.BulletManager, PlayerBullets, gt);
                    }

                    // A dead player is replaced by badTarget as the manager's target.
                    CurrentManager.Target = cPlayerOne.IsAlive ? cPlayerOne.Position : badTarget;

                    if (MultiPlay) CurrentManager.TargetTwo = cPlayerTwo.IsAlive ? cPlayerTwo.Position : badTarget;

                    // The manager moves with the current camera offset; PlayerBullets update after
                    // it.
                    CurrentManager.Update(gt, Cam.Position, MultiPlay);

                    if (CurrentManager.Fired) Sounds.PlayCue("Shoot");

                    PlayerBullets.Update(gt, Cam.Position);
                }

                cPlayerOne.CamOffset = Cam.Position;
                cPlayerOne.Update(gt, Inputs[PlayerOne], Cam.Position);

                if (MultiPlay)
                {
                    cPlayerTwo.CamOffset = Cam.Position;
                    cPlayerTwo.Update(gt, Inputs[PlayerTwo], Cam.Position);
                }
                else
                    if (!Cam.Zoomed)
                    {
                        // In single player at normal zoom, the camera jumps to the player when
                        // they leave the view, then pans to keep up. Holding RB in Currency Wars
                        // zooms out, and releasing it zooms back in.
                        if (!MultiPlay && !cPlayerOne.GameOver)
                            if (!Cam.ViewArea.Intersects(cPlayerOne.BoundingBox)) Cam.CenterOn(cPlayerOne.Location);

                        Cam.PanCamera(cPlayerOne.BoundingBox); // Pan the camera to catch up with the Player.

                        if (Inputs[PlayerOne].GS.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightShoulder) && CurrentState == GameState.CurrencyWars)
                            Cam.ZoomOut(true);
                    }
                    else
                        if (!Inputs[PlayerOne].GS.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightShoulder) && CurrentState == GameState.CurrencyWars)
                            Cam.ZoomNormal(true);

                // Move the Starfield relative to the players position just a Z-depth stright back
                Stars.UpdatePosition(new Microsoft.Xna.Framework.Vector3(Cam.Position.X / 2300, -Cam.Position.Y / 2300, 0));

                // The round ends once player one has reached game over, and in multiplayer player
                // two as well; the menu song then replaces the mode song.
                if (cPlayerOne.GameOver && (!MultiPlay || (MultiPlay && cPlayerTwo.GameOver)))
                {
                    CurrentManager.ResetGame();
                    GameOverTime = 0d;
                    CurrentState = GameState.GameOver;
                    PlayerBullets.KillBullets();
                    BaddyBullets.KillBullets();
                    Microsoft.Xna.Framework.Media.MediaPlayer.Play(MenuSong);
                }
            }

            if (Inputs[PlayerOne].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                Inputs[PlayerOne].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
            {
                // Pausing needs a play state and a clear wasPaused. It zooms out, gives the menus
                // to whoever paused, and moves to the paused state one above.
                if (!wasPaused && gs % 10 == 0 && gs > 0)
                {
                    Cam.ZoomOut(true);
                    bDrawPaused = true;
                    MenuController = PlayerOne;
                    // BloomPostprocess.BloomSettings.PresetSettings[4] = Paused
                    bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[4];
                    CurrentState = CurrentState + 1;
                }
            }

            if (MultiPlay)
                if (Inputs[PlayerTwo].ButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Start) ||
                    Inputs[PlayerTwo].KeyPressed(Microsoft.Xna.Framework.Input.Keys.P))     // Pause Game
                {
                    if (!wasPaused && gs % 10 == 0 && gs > 0)
                    {
                        Cam.ZoomOut(true);
                        bDrawPaused = true;
                        MenuController = PlayerTwo;
                        // BloomPostprocess.BloomSettings.PresetSettings[4] = Paused
                        bloom.Settings = BloomPostprocess.BloomSettings.PresetSettings[4];
                        CurrentState = CurrentState + 1;
                    }
                }

            // Particles update in every state handled here, so effects keep moving on menus and on
            // the game over screen.
            psys.Update(gt, Cam.Position); // Particles!

            if (Menus.ShowMenus) Menus.Update(gt);
        }

        /// <summary>
        /// All Game based drawing happens here
        /// </summary>
        public void GamePlayDraw()
        {
            int gs = (int)CurrentState;

            // Draw order: the UI first, then additive particles and bullets, then the manager,
            // players, screen flashes and play area outline in one normal batch.
            if (gs % 10 == 0 && gs > 0)
            {
                DrawUI();  // Score . Lives Left

                    // Particles & Projectiles
                spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.Additive);
                psys.draw(spriteBatch, Cam.CamScale);
                PlayerBullets.Draw(spriteBatch, Cam.CamScale);
                BaddyBullets.Draw(spriteBatch, Cam.CamScale);
                spriteBatch.End();
                    // Particles & Projectiles

                    // Player and Entitites
                spriteBatch.Begin();

                // Rewrites CurrentManager the same way GamePlayUpdate does.
                if (Managers.TryGetValue((int)CurrentState, out CurrentManager))
                    CurrentManager.Draw(spriteBatch, Cam.Position, Cam.CamScale);

                if (cPlayerOne.IsAlive) cPlayerOne.Draw(spriteBatch, Cam.Position, Cam.CamScale);
                if (MultiPlay && cPlayerTwo.IsAlive) cPlayerTwo.Draw(spriteBatch, Cam.Position,Cam.CamScale);

                Flashes.Draw (spriteBatch);

                BP.RenderSquarePrimitive(spriteBatch);

                spriteBatch.End();
                    // Player and Entitites
            }
        }

        #endregion _ ( Game Play Methods )
        // =============================================
        //               UPDATE AND DRAW
        // =============================================
        #region _ ( Update And Grahpics Loops) _
        #region _ ( Presence ) _

        /// <summary>
        /// Set the Xbox presence of the signed in players from the game state.
        /// </summary>
        private void SetPresence()
        {
            // Maps CurrentState to a presence mode; states with no case, such as Help, keep the
            // previous mode.
            switch (CurrentState)
            {
                case GameState.CWPaused:
                case GameState.ARPaused:
                case GameState.AWPaused:
                case GameState.AVPaused:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Paused;
                    break;
                case GameState.CurrencyWars:
                case GameState.AlphaVaders:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Score;
                    if (MultiPlay) gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.VersusScore;
                    break;
                case GameState.AlphaRoids:
                case GameState.AlphaWars:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Level;
                    if (MultiPlay) gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.CoOpLevel;
                    break;
                case GameState.MainMenu:
                case GameState.CWMultiSelect:
                case GameState.ARMultiSelect:
                case GameState.Trial:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.AtMenu;
                    break;
                case GameState.CWAwaitJoin:
                case GameState.ARAwaitJoin:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.WaitingForPlayers;
                    break;
                case GameState.Options:
                case GameState.ControlSetup:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.ConfiguringSettings;
                    break;
                case GameState.Splash:
                case GameState.HighScore:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.WastingTime;
                    break;
                case GameState.GameOver:
                    gpm = Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.GameOver;
                    break;
                default:
                    break;
            }

            try
            {
                Microsoft.Xna.Framework.GamerServices.SignedInGamer one = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerOne];
                Microsoft.Xna.Framework.GamerServices.SignedInGamer two = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerTwo];

                // Score modes post each player's score and level modes post the manager's current
                // level. Menu-like modes post only the mode, for the menu owner and player two,
                // and Paused also posts only the mode.
                switch (gpm)
                {
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Score:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.VersusScore:
                        if (one != null)
                        {
                            one.Presence.PresenceMode = gpm;
                            one.Presence.PresenceValue = cPlayerOne.Score;
                        }
                        if (MultiPlay && two != null)
                        {
                            two.Presence.PresenceMode = gpm;
                            two.Presence.PresenceValue = cPlayerTwo.Score;
                        }
                        break;
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Level:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.CoOpLevel:
                        if (one != null)
                        {
                            one.Presence.PresenceMode = gpm;
                            // Reads CurrentManager as the play loop last left it.
                            one.Presence.PresenceValue = CurrentManager.CurrentLevel;
                        }
                        if (MultiPlay && two != null)
                        {
                            two.Presence.PresenceMode = gpm;
                            two.Presence.PresenceValue = CurrentManager.CurrentLevel;
                        }
                        break;
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.WastingTime:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.WaitingForPlayers:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.AtMenu:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.GameOver:
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.ConfiguringSettings:
                        if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController] != null)
                            Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[MenuController].Presence.PresenceMode = gpm;
                        if (PlayerTwo != MenuController && two != null)
                            two.Presence.PresenceMode = gpm;
                        break;
                    case Microsoft.Xna.Framework.GamerServices.GamerPresenceMode.Paused:
                        if (one != null)
                            one.Presence.PresenceMode = gpm;
                        if (MultiPlay && two != null)
                            two.Presence.PresenceMode = gpm;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Presence errors are traced and otherwise ignored, so they never stop a frame.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine(ex.StackTrace);
            }
        }

        #endregion _ ( Presence ) _
        #region _ ( Update Loop ) _

        protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Input is read first so every handler this frame sees the same pad and key state.
            Inputs.Update(gameTime);        // What They Push And Pull

            Stars.Update(gameTime);         // Background Eye Candy

            SetPresence();                  // Controll Xbox Status 

            // Retries attaching the score network until InitHSNetwork succeeds.
            if (nw == null && !HSNetworkLoading) InitHSNetwork();

            // The storage warning is shown once per failure. If opening it throws, MessageShowed
            // stays false and it is tried again next frame.
            if (MessageRequired && !MessageShowed)
                try // Trying To Show It If The Guide Is Up Will Generate An Error
                {
                    Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox("High Scores will not be saved",
                        "Error selecting storage device. To select a device and enable saving see the options menu",
                        new[] { "OK" }, 0, Microsoft.Xna.Framework.GamerServices.MessageBoxIcon.Alert, MessageBoxCallBack, null);

                    MessageShowed = true;
                }
                catch
                {
                    MessageShowed = false;
                }

            // Game logic, flashes and audio only advance while the window is active and the Guide
            // is closed; input, stars, presence and the components still update.
            if (IsActive && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
            {
                switch (CurrentState)
                {
                    case GameState.Splash:
                        UpdateSplash(gameTime); 
                        break;
                    case GameState.MainMenu:
                    case GameState.Options:
                    case GameState.ControlSetup:
                    case GameState.CWMultiSelect:
                    case GameState.ARMultiSelect:
                        UpdateMenus(gameTime);
                        break;
                    case GameState.CWAwaitJoin:
                    case GameState.ARAwaitJoin:
                        UpdateAwaitJoin(gameTime);
                        break;
                    case GameState.CWPaused:
                    case GameState.ARPaused:
                    case GameState.AWPaused:
                    case GameState.AVPaused:
                        UpdatePaused(gameTime);
                        break;
                    case GameState.GameOver:
                            UpdateGO(gameTime);
                            break;
                        case GameState.HighScore:
                            UpdateHighScores(gameTime);
                            break;
                        case GameState.Help:
                            UpdateHelp(gameTime);
                            break;
                        case GameState.Trial:
                            UpdateTrials(gameTime);
                            break;
                        default:
                        break;
                }

                // Runs after the state handler, so a state change made there, such as resuming
                // from pause, takes effect in the same frame.
                GamePlayUpdate(gameTime); // Game Play Base Class Call

                Flashes.Update(gameTime);

                Audio.Update(); // Update XACT Player
            }

            base.Update(gameTime);

            // Cleared last, so wasPaused only covers the frame in which it was set.
            wasPaused                   = false;
        }
        #endregion _ ( Update Loop ) _
        #region _ ( Graphics Loop ) _
        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {

            GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.Color.Black);

	        Stars.Draw(gameTime);

            // Menus and overlays draw per state. Paused states redraw their mode's frame behind
            // the pause text, because GamePlayDraw skips non-play states.
            switch (CurrentState)
            {
                case GameState.Splash:
                    DrawSplash();
                    break;
                case GameState.MainMenu:
                case GameState.Options:
                case GameState.ControlSetup:
                case GameState.CWMultiSelect:
                case GameState.ARMultiSelect:
                    DrawMenus();
                    break;
                case GameState.CWPaused:
                    CWarsDraw();
                    DrawPaused();
                    break;
                case GameState.CWAwaitJoin:
                case GameState.ARAwaitJoin:
                    DrawAwaitJoin(gameTime);
                    break;
                case GameState.ARPaused:
                    DrawRoids();
                    DrawPaused();
                    break;
                case GameState.AWPaused:
                    DrawAWars();
                    DrawPaused();
                    break;
                case GameState.GameOver:
                        DrawGO();
                        break;
                    case GameState.HighScore:
                        DrawHighScores();
                        break;
                    case GameState.Help:
                        DrawHelp(gameTime);
                        break;
                    case GameState.Trial:
                        DrawTrials(gameTime);
                        break;
                    default:
                        break;
            }

            // Draws the live world, but only in play states.
            GamePlayDraw();

            base.Draw(gameTime);

            // The pause text is drawn again here, after base.Draw.
            if (bDrawPaused)
                DrawPaused();
        }

        #endregion _ ( Graphics Loop ) _
        #endregion _ ( Update And Grahpics Loops) _
        #endregion _ ( Support/Helper Functions ) _
    }
    #endregion _ ( class AlphaBlasters ) _
}
