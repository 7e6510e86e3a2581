// Stand-in for the XNA Framework 3.1 (headless, see README): gamer services. Nobody is signed
// in, nothing is bought, and the Guide's message boxes and storage selector are answered by pad 1
// (see Guide). What the Guide shows goes to standard output as "[Guide] ..." lines.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { None, Error, Warning, Alert }

    public enum GameDifficulty { Normal, Easy, Hard }

    public enum GamerPresenceMode
    {
        AtMenu, ConfiguringSettings, CoOpLevel, GameOver, Level, Paused, Score, VersusScore,
        WaitingForPlayers, WastingTime,
    }

    public class GameDefaults
    {
        public GameDifficulty GameDifficulty { get; internal set; }
        public Color PrimaryColor { get; internal set; }
        public Color SecondaryColor { get; internal set; }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; internal set; }
        public bool AllowPurchaseContent { get; internal set; }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
        public int PresenceValue { get; set; }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        /// <summary>The sign-in service stand-in: nobody is signed in on any pad.</summary>
        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer() { }

        public GameDefaults GameDefaults { get; internal set; }
        public bool IsGuest { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public GamerPresence Presence { get; internal set; }
        public GamerPrivileges Privileges { get; internal set; }

        // Nobody signs in or out here, so these are never raised.
        public static event EventHandler<SignedInEventArgs> SignedIn { add { } remove { } }
        public static event EventHandler<SignedOutEventArgs> SignedOut { add { } remove { } }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; internal set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; internal set; }
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
        public int Count { get { return 0; } }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
            base.Update(gameTime);
        }
    }

    /// <summary>
    /// The billing stand-in answers unpaid: IsTrialMode returns SimulateTrialMode, which starts
    /// true. A message box stays visible until pad 1 answers it during a later
    /// GamerServicesComponent.Update (A picks the focused button, DPadUp/DPadDown move the focus, B cancels); the storage device
    /// selector completes at the next GamerServicesComponent.Update.
    /// </summary>
    public static class Guide
    {
        private class Call : IAsyncResult
        {
            public AsyncCallback Callback;
            public string[] Buttons;
            public int Focus;
            public int? Choice;
            public StorageDevice Device;
            public bool Opening;

            public object AsyncState { get; set; }
            /// <summary>
            /// No wait handle is given, unlike XNA's asynchronous results, so a caller cannot block
            /// on a call and must poll IsCompleted or rely on the callback.
            /// </summary>
            public WaitHandle AsyncWaitHandle { get { return null; } }
            public bool CompletedSynchronously { get { return false; } }
            public bool IsCompleted { get; set; }
        }

        private static Call messageBox;
        private static Call selector;

        /// <summary>
        /// XNA's own SimulateTrialMode starts false, so there a game runs as purchased until it is
        /// set; here every run starts as a trial.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        public static bool IsVisible { get { return messageBox != null || selector != null; } }

        internal static void Reset()
        {
            messageBox = null;
            selector = null;
        }

        private static void CheckHidden()
        {
            if (IsVisible) throw new InvalidOperationException("The Guide is already visible.");
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(PlayerIndex.One, title, text, buttons, focusButton, icon, callback, state);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            CheckHidden();
            Call call = new Call { Callback = callback, AsyncState = state, Buttons = new List<string>(buttons).ToArray(), Focus = focusButton, Opening = true };
            Console.WriteLine("[Guide] " + title + ": " + text + " [" + string.Join(" | ", call.Buttons) + "] focus " + focusButton);
            messageBox = call;
            return call;
        }

        /// <summary>
        /// Returns at once, giving null while pad 1 has not answered or after B cancels, where
        /// XNA's EndShowMessageBox waits for the box to close.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Call)result).Choice;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            CheckHidden();
            selector = new Call { Callback = callback, AsyncState = state };
            return selector;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Call)result).Device;
        }

        /// <summary>
        /// Only a line is printed and the Guide never becomes visible, unlike XNA, where the
        /// sign-in pane shows and IsVisible is true until it closes.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            CheckHidden();
            Console.WriteLine("[Guide] sign-in: nobody signed in");
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            CheckHidden();
            Console.WriteLine("[Guide] marketplace: not purchased");
        }

        internal static void Update()
        {
            if (selector != null)
            {
                Call call = selector;
                call.Device = new StorageDevice(StorageDevice.Root);
                Console.WriteLine("[Guide] storage device: " + call.Device.Folder);
                selector = null;
                Complete(call);
            }
            if (messageBox != null)
            {
                Call call = messageBox;
                // A box takes no answer in the frame that opened it: the press that opened it is
                // not read again.
                if (call.Opening)
                {
                    call.Opening = false;
                    return;
                }
                if (InputFeed.Pressed(PlayerIndex.One, Buttons.DPadUp))
                    call.Focus = (call.Focus + call.Buttons.Length - 1) % call.Buttons.Length;
                if (InputFeed.Pressed(PlayerIndex.One, Buttons.DPadDown))
                    call.Focus = (call.Focus + 1) % call.Buttons.Length;
                if (InputFeed.Pressed(PlayerIndex.One, Buttons.A))
                {
                    call.Choice = call.Focus;
                    Console.WriteLine("[Guide] chose " + call.Focus);
                }
                else if (InputFeed.Pressed(PlayerIndex.One, Buttons.B))
                    Console.WriteLine("[Guide] cancelled");
                else
                    return;
                messageBox = null;
                Complete(call);
            }
        }

        private static void Complete(Call call)
        {
            call.IsCompleted = true;
            if (call.Callback != null) call.Callback(call);
        }
    }
}
