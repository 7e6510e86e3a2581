/*
 * Runs as its own Game to report an exception. On Update it asks the Guide for an error message
 * box on the first connected pad, and the callback either exits or sets displayException, which
 * Update and Draw both read to switch to a screen printing the exception text. shownMessage keeps
 * the box from being requested again once the request succeeds. On the details screen, Start,
 * Back, A or B on any pad exits, but only after all of those buttons have been let go once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlphaRoids.SubSystems
{
    public class ExceptionCatcher : Game
    {
        private const string errorTitle = "Unexpected Error";
        private const string errorMessage = "The game had an unexpected error and had to shut down. We're sorry for the inconvenience.";
    
        /// <summary>
        /// Button index 1 is "View Error Details", which the callback matches with clicked.Value ==
        /// 1.
        /// </summary>
        private static readonly string[] errorButtons = new[] { "Exit to Dashboard", "View Error Details" };

    	private readonly Exception exception;

    	private bool shownMessage, displayException, released;
    	private SpriteBatch batch;
    	private SpriteFont font;
		
        	public ExceptionCatcher(Exception e)
		{
			// create the device manager - constructor is the same as any ordinary game
			new GraphicsDeviceManager(this)
			{
				// Fixed 1280x720 back buffer for the error screen.
				PreferredBackBufferWidth = 1280,
				PreferredBackBufferHeight = 720
			};

			exception = e;
            // The Guide message box calls below need the gamer services component running.
            Components.Add(new GamerServicesComponent(this));
            Content.RootDirectory = "Content";
		}

        protected override void LoadContent()
        {
            batch = new SpriteBatch(GraphicsDevice);
            // The details screen draws with the DebugFont asset from the Content folder.
            font = Content.Load<SpriteFont>("DebugFont");
        }

        protected override void Update(GameTime gameTime)
            {
            if (!shownMessage)
                {
                // Defaults to player one when no pad is connected; otherwise the lowest-numbered
                // connected pad owns the box.
                var firstController = PlayerIndex.One;
                for (var player = 0; player < 4; player++)
                    {
                    var gs = GamePad.GetState((PlayerIndex)player);

                    if (!gs.IsConnected)
                        continue;

                    firstController = (PlayerIndex)player;
                    break;
                    }

            	// Failures are swallowed; shownMessage stays false, so the request is tried again
            	// on the next Update.
            	try
				{
                // A new box is only requested while the Guide is not already showing.
                if (!Guide.IsVisible)
                {
                    // must use BeginShowMessageBox in order to draw additional content over top of the generated UI
                    Guide.BeginShowMessageBox(firstController,
                                                errorTitle,
                                                errorMessage,
                                                errorButtons,
                                                0,
                                                MessageBoxIcon.Error,
                                                new AsyncCallback(
                                                    result =>
                                                {
                                                // EndShowMessageBox gives null when the box is
                                                // closed without a choice, and that case exits just
                                                // like button 0.
                                                var clicked = Guide.EndShowMessageBox(result);

                                                        if (clicked.HasValue && clicked.Value == 1)
                                                            displayException = true;
                                                        else
                                                            Exit();
                                                    }),
                                                null);

                    shownMessage = true;
                }
            	}
				catch
				{
					// ignore, device is likely not available
				}

            }

            if (displayException)
            {
                // Any of Start, Back, A or B on any pad leaves the details screen, once all of them
                // have been let go since it opened, so the press that chose it does not close it.
                bool held = false;
                for (var player = 0; player < 4; player++)
                {
                    var gs = GamePad.GetState((PlayerIndex)player);

                    if (gs.IsButtonDown(Buttons.Start) ||
                    gs.IsButtonDown(Buttons.Back) ||
                    gs.IsButtonDown(Buttons.A) ||
                    gs.IsButtonDown(Buttons.B))
                    {
                        held = true;
                    }
                }
                if (held && released)
                    Exit();
                // Frame 1 with the choosing press still down: no exit and released stays false.
                // Frame 2 with nothing held: released becomes true and stays true. Frame 3 with A
                // down: exit.
                released |= !held;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            if (displayException)
            {
                // Text starts at the top-left corner of the title safe area.
                var startLoc = new Vector2(GraphicsDevice.Viewport.TitleSafeArea.X, GraphicsDevice.Viewport.TitleSafeArea.Y);

                batch.Begin();
                // The full exception text, including its stack trace, is drawn as one string
                // without wrapping.
                batch.DrawString(font, exception.ToString(), startLoc, Color.AliceBlue);
                batch.End();
            }

            base.Draw(gameTime);
        }
    }
}
