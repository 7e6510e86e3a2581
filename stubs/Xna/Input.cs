// Stand-in for the XNA Framework 3.1 (headless, see README): pads and keyboard, read from
// standard input one line a frame (see InputFeed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8,
        Start = 16, Back = 32,
        LeftShoulder = 256, RightShoulder = 512,
        A = 4096, B = 8192, X = 16384, Y = 32768,
    }

    public enum ButtonState { Released = 0, Pressed = 1 }

    public enum GamePadDeadZone { None, IndependentAxes, Circular }

    public enum Keys
    {
        Enter = 13, Escape = 27, Space = 32,
        Left = 37, Up = 38, Right = 39, Down = 40,
        A = 65, P = 80,
    }

    public struct GamePadButtons
    {
        private readonly Buttons held;

        internal GamePadButtons(Buttons held) { this.held = held; }

        private ButtonState Get(Buttons button) { return (held & button) != 0 ? ButtonState.Pressed : ButtonState.Released; }

        public ButtonState A { get { return Get(Buttons.A); } }
        public ButtonState B { get { return Get(Buttons.B); } }
        public ButtonState X { get { return Get(Buttons.X); } }
        public ButtonState Y { get { return Get(Buttons.Y); } }
        public ButtonState Start { get { return Get(Buttons.Start); } }
        public ButtonState Back { get { return Get(Buttons.Back); } }
        public ButtonState LeftShoulder { get { return Get(Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Get(Buttons.RightShoulder); } }
    }

    public struct GamePadDPad
    {
        private readonly Buttons held;

        internal GamePadDPad(Buttons held) { this.held = held; }

        private ButtonState Get(Buttons button) { return (held & button) != 0 ? ButtonState.Pressed : ButtonState.Released; }

        public ButtonState Up { get { return Get(Buttons.DPadUp); } }
        public ButtonState Down { get { return Get(Buttons.DPadDown); } }
        public ButtonState Left { get { return Get(Buttons.DPadLeft); } }
        public ButtonState Right { get { return Get(Buttons.DPadRight); } }
    }

    public struct GamePadThumbSticks
    {
        internal GamePadThumbSticks(Vector2 left, Vector2 right) : this()
        {
            Left = left;
            Right = right;
        }

        public Vector2 Left { get; private set; }
        public Vector2 Right { get; private set; }
    }

    public struct GamePadTriggers
    {
        internal GamePadTriggers(float left, float right) : this()
        {
            Left = left;
            Right = right;
        }

        public float Left { get; private set; }
        public float Right { get; private set; }
    }

    public struct GamePadState
    {
        private readonly Buttons held;

        internal GamePadState(Buttons held, Vector2 leftStick, Vector2 rightStick, float leftTrigger, float rightTrigger) : this()
        {
            this.held = held;
            IsConnected = true;
            ThumbSticks = new GamePadThumbSticks(leftStick, rightStick);
            Triggers = new GamePadTriggers(leftTrigger, rightTrigger);
        }

        public bool IsConnected { get; private set; }
        public GamePadButtons Buttons { get { return new GamePadButtons(held); } }
        public GamePadDPad DPad { get { return new GamePadDPad(held); } }
        public GamePadThumbSticks ThumbSticks { get; private set; }
        public GamePadTriggers Triggers { get; private set; }

        public bool IsButtonDown(Buttons button) { return (held & button) == button; }
        public bool IsButtonUp(Buttons button) { return (held & button) != button; }
    }

    public struct KeyboardState
    {
        private readonly Keys[] held;

        internal KeyboardState(Keys[] held) { this.held = held; }

        public bool IsKeyDown(Keys key) { return held != null && Array.IndexOf(held, key) >= 0; }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return InputFeed.PadState(playerIndex);
        }

        /// <summary>
        /// The dead zone mode is ignored, and stick values come back exactly as given. Real XNA
        /// applies the chosen dead zone to the thumbsticks.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZoneMode)
        {
            return InputFeed.PadState(playerIndex);
        }

        /// <summary>There is no motor: the call only answers that the pad took it.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return true;
        }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return InputFeed.Keyboard();
        }
    }

    /// <summary>
    /// One line of standard input a frame, taken by the first pad or keyboard read of that frame.
    /// Tokens are held for the frame: buttons of pad 1 (A B X Y Start Back LeftShoulder
    /// RightShoulder DPadUp DPadDown DPadLeft DPadRight), LS=x,y and RS=x,y (y up), LT=v and RT=v,
    /// a prefix 2: (3:, 4:) for another pad, Key:Name for a key, and *N at the end of a line to
    /// hold the line for N frames. When the input ends, the game exits after that frame.
    /// </summary>
    internal static class InputFeed
    {
        private class Pad
        {
            public Buttons Held;
            public Vector2 LeftStick, RightStick;
            public float LeftTrigger, RightTrigger;
        }

        private static Pad[] current = NewPads();
        private static Pad[] previous = NewPads();
        private static Keys[] keys = new Keys[0];
        private static bool read;
        private static string heldLine;
        private static int holdFrames;

        internal static bool Ended { get; private set; }

        private static Pad[] NewPads()
        {
            return new Pad[] { new Pad(), new Pad(), new Pad(), new Pad() };
        }

        internal static void StartGame()
        {
            current = NewPads();
            previous = NewPads();
            keys = new Keys[0];
            read = false;
            heldLine = null;
            holdFrames = 0;
            Ended = false;
        }

        internal static void BeginFrame()
        {
            previous = read ? current : NewPads();
            current = NewPads();
            keys = new Keys[0];
            read = false;
        }

        internal static GamePadState PadState(PlayerIndex index)
        {
            Take();
            Pad p = current[(int)index];
            return new GamePadState(p.Held, p.LeftStick, p.RightStick, p.LeftTrigger, p.RightTrigger);
        }

        internal static KeyboardState Keyboard()
        {
            Take();
            return new KeyboardState(keys);
        }

        /// <summary>A button held in this frame's line and not in the last frame's.</summary>
        internal static bool Pressed(PlayerIndex index, Buttons button)
        {
            Take();
            return (current[(int)index].Held & button) != 0 && (previous[(int)index].Held & button) == 0;
        }

        private static void Take()
        {
            if (read) return;
            read = true;
            string line;
            if (holdFrames > 0)
            {
                holdFrames--;
                line = heldLine;
            }
            else
            {
                line = Ended ? null : Console.In.ReadLine();
                if (line == null)
                {
                    Ended = true;
                    return;
                }
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 0 && parts[parts.Length - 1].StartsWith("*"))
                {
                    holdFrames = int.Parse(parts[parts.Length - 1].Substring(1), CultureInfo.InvariantCulture) - 1;
                    line = string.Join(" ", parts, 0, parts.Length - 1);
                    heldLine = line;
                }
            }
            Parse(line);
        }

        private static void Parse(string line)
        {
            List<Keys> held = new List<Keys>();
            foreach (string token in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string t = token;
                if (t.StartsWith("Key:"))
                {
                    held.Add((Keys)Enum.Parse(typeof(Keys), t.Substring(4)));
                    continue;
                }
                Pad pad = current[0];
                if (t.Length > 2 && t[1] == ':' && t[0] >= '1' && t[0] <= '4')
                {
                    pad = current[t[0] - '1'];
                    t = t.Substring(2);
                }
                int eq = t.IndexOf('=');
                if (eq < 0)
                {
                    pad.Held |= (Buttons)Enum.Parse(typeof(Buttons), t);
                    continue;
                }
                string name = t.Substring(0, eq);
                string[] v = t.Substring(eq + 1).Split(',');
                float a = float.Parse(v[0], CultureInfo.InvariantCulture);
                float b = v.Length > 1 ? float.Parse(v[1], CultureInfo.InvariantCulture) : 0;
                switch (name)
                {
                    case "LS": pad.LeftStick = new Vector2(a, b); break;
                    case "RS": pad.RightStick = new Vector2(a, b); break;
                    case "LT": pad.LeftTrigger = a; break;
                    case "RT": pad.RightTrigger = a; break;
                    default: throw new FormatException("Unknown input token: " + token);
                }
            }
            keys = held.ToArray();
        }
    }
}
