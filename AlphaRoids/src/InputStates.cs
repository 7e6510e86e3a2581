/*
 * Tracks one player's gamepad and the keyboard from frame to frame. Update copies the last frame's
 * readings into the Old fields and then reads new ones, so ButtonPressed and KeyPressed see only
 * the frame in which a button or key goes down. GetControllingPlayer picks the pad whose index
 * every later read, vibration and gamer lookup uses. It also creates the force feedback manager
 * that FeedBack and Update drive.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace AlphaRoids
{
    /// <summary>
    /// This class handles abstraction of all inputs from the player(s)
    /// </summary>
    public class InputStates : GameComponent
    {
        public Game game;
        //Variables for input states
        public GamePadState GS;
        public GamePadState OldGS;
        public KeyboardState KS;
        public KeyboardState OldKS;
        /// <summary>
        /// Holds the value behind pIndex. The starting 0 means PlayerIndex.One until
        /// GetControllingPlayer picks another pad.
        /// </summary>
        public int iPlayerIndex = 0;
        /// <summary>
        /// Default state: not connected, with nothing held. GetStates uses it for a missing pad, so
        /// no press is reported for that pad.
        /// </summary>
        public GamePadState EmptyState;
        //Force feedback stuff
        internal ForceFeedbackManager Vibrations;
        public bool FeedBackEnabled = true;

        public GameDefaults GD
        {
            get
            {
                if (Gamer.SignedInGamers[pIndex] != null)
                    return Gamer.SignedInGamers[pIndex].GameDefaults;
                else
                    return null;
            }
        }

        public string GamerTag
        {
            get
            {
                if (Gamer.SignedInGamers[pIndex] != null)
                    return Gamer.SignedInGamers[pIndex].Gamertag;
                // Used only when no gamer is signed in at this index. For example, PlayerIndex.Two
                // with nobody signed in gives "Player 2".
                switch (pIndex)
                {
                    case PlayerIndex.One:
                        return "Player 1";
                    case PlayerIndex.Two:
                        return "Player 2";
                    case PlayerIndex.Three:
                        return "Player 3";
                    case PlayerIndex.Four:
                        return "Player 4";
                    default:
                        return "Guest";
                }
            }
        }

        public PlayerIndex pIndex
        {
            get { return (PlayerIndex)iPlayerIndex; }
            set { iPlayerIndex = (int)value; }
        }

        public int GamePadIndex = -1;

        public GameDifficulty DifficultyPreference
        {
            get {

                if (Gamer.SignedInGamers[pIndex] != null)
                    return Gamer.SignedInGamers[pIndex].GameDefaults.GameDifficulty;
                else
                    return GameDifficulty.Normal;
            }
        }

        //Constructor
        public InputStates(Game Game)
            : base(Game)
        {
            game = Game;
            EmptyState = new GamePadState();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        //Gets the current states of the I/O
        public void GetStates()
        {
            // The dead-zoned read happens only after a plain read shows that the pad is connected.
            if (GamePad.GetState(pIndex).IsConnected)
                GS = GamePad.GetState(pIndex, GamePadDeadZone.Circular);
            else
                GS = EmptyState;

            KS = Keyboard.GetState();
        }

        //Stores the previous states of I/O
        public void StoreStates()
        {
            OldGS = GS;
            OldKS = KS;
        }

        //Detects when a button is pressed
        public bool ButtonPressed(Buttons Button)
        {
            // True only on the first frame a button is held. For example, A held in two frames in
            // a row gives true and then false.
            return GS.IsButtonDown(Button) && OldGS.IsButtonUp(Button);
        }

        //Detects when a key is pressed
        public bool KeyPressed(Keys Key)
        {
            return KS.IsKeyDown(Key) && OldKS.IsKeyUp(Key);
        }

        //Starts a vibration pattern
        public void FeedBack(float Left, float Right, double Duration)
        {
            // Converts the duration from seconds to milliseconds before queueing it. For example,
            // 0.25 becomes 250.
            Vibrations.AddVibration(Left, Right, Duration * 1000);
        }

        //Updates all inputs, and updates feedback device if connected
        public override void Update(GameTime gameTime)
        {
            // The order matters. Reading before storing would copy the new state into the Old
            // fields, and no press would ever be detected.
            StoreStates();
            GetStates();
            if ((Vibrations != null) && FeedBackEnabled)
                Vibrations.Update(gameTime);
            base.Update(gameTime);
        }

        public void ResetFeedBack()
        {
            // Zeroes both motors of the current pad directly through GamePad, not through
            // Vibrations.
            GamePad.SetVibration(pIndex, 0, 0);
        }
        
        //Determines who is the controlling input device
        public bool GetControllingPlayer()
        {
            // Scans pads One to Four. The first connected pad with A or Start held becomes the
            // player. For example, if pad One is idle and pad Three holds Start, the index becomes
            // 2 and the method returns true. If no pad qualifies, the index stays unchanged and
            // the method returns false.
            for(int i = 0; i < 4; i++)
            {
                if (GamePad.GetState((PlayerIndex)(i)).IsConnected)
                {
                    if ((GamePad.GetState((PlayerIndex)(i))).Buttons.A == ButtonState.Pressed ||
                    (GamePad.GetState((PlayerIndex)(i))).Buttons.Start == ButtonState.Pressed)
                    {
                        iPlayerIndex = i;
                            Vibrations = new ForceFeedbackManager(pIndex);
                        return true;
                    }
                }
                else
                    continue;
            }
            return false;
        }
    }
}
