/*
 * Drives the whole game through scripted gamepad input and checks the frame lines it prints, one
 * test for each job a player can do. Each script is a run of text lines, and the helpers build it:
 * ToMenu reaches the main menu, Press adds button presses, and "*N" lines let frames pass.
 * GameRun.Play runs the game on that script and returns what it printed. Frames and LastFrame pick
 * the "frame " lines out of that output for the asserts. Some tests pass a fresh storage folder so
 * they can check the score file afterwards. Guide.SimulateTrialMode is static, so the tests that
 * switch it off set it back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// One test a job of the game, run as Program.Main runs it, with pad input on standard input.
    /// </summary>
    public class GameJobsTest
    {
        // Splash to the main menu; then the main menu's items, in the trial: Currency Blaster 0,
        // Alpha Roids 1, Options 2, High Scores 3, Controller Settings 4, How To Play 5,
        // Purchase Game 6, Quit 7.
        const string ToMenu = "*3\nA\n*3\n";

        static string Press(string button, int times = 1)
        {
            // Each press is the button's line and then an empty line, so the button is up again
            // before the next input; for example, Press("DPadUp", 3) gives
            // "DPadUp\n\nDPadUp\n\nDPadUp\n\n", and times 0 gives an empty string.
            return string.Concat(Enumerable.Repeat(button + "\n\n", times));
        }

        static string[] Frames(string output)
        {
            // Only lines that begin with "frame " count, so other lines such as "[Guide] ..." are
            // left out of the frame list.
            return output.Split('\n').Where(l => l.StartsWith("frame ")).ToArray();
        }

        static string LastFrame(string output)
        {
            // LINQ's Last throws InvalidOperationException if the run printed no frame line at
            // all.
            return Frames(output).Last();
        }

        /// <summary>
        /// GameOverRecordsTheScore and HighScoresCycleAndLastAcrossStarts both use this, and both
        /// pass their own storage folder so the saved score can be read back.
        /// </summary>
        static string PlayOneGame(string storage)
        {
            // Currency Blaster > One Player, left alone until the game is over, then A.
            return GameRun.Play(ToMenu + Press("A") + Press("A") + "*3000\n" + Press("A") + "*3\n", storage);
        }

        [Fact]
        public void SplashHandsTheMenusToThePadThatPressesA()
        {
            // Pad 2 ("2:A") presses A on the splash screen, and then pad 1 presses A in the main
            // menu.
            string output = GameRun.Play("*3\n2:A\n*3\n" + Press("A") + "*3\n");
            // The very first frame line must still be the splash screen.
            Assert.Contains("Alpha Blasters | PRESS A TO START", Frames(output)[0]);
            Assert.Contains("MAIN MENU | Currency Blaster | Alpha Roids | Options | High Scores | Controller Settings | How To Play | Purchase Game | Quit", output);
            // Pad 1 did not press A first, so its A does nothing.
            Assert.DoesNotContain("CURRENCY WARS", output);
            // The same script with pad 2's A in the menu opens Currency Blaster, which shows the
            // CURRENCY WARS screen, so the menus answer only the pad that left the splash screen.
            Assert.Contains("CURRENCY WARS", GameRun.Play("*3\n2:A\n*3\n" + Press("2:A") + "*3\n"));
        }

        [Fact]
        public void MainMenuWrapsActivatesAndGoesBack()
        {
            // Up from the first item wraps to Quit, two more ups reach How To Play.
            string output = GameRun.Play(ToMenu + Press("DPadUp", 3) + Press("A") + "*3\n" + Press("B") + Press("B") + "*3\n");
            // "Instructions" is the How To Play screen, reached by three presses of DPadUp from
            // Currency Blaster: up to Quit, Purchase Game, then How To Play.
            Assert.Contains("Instructions", output);
            // The first B goes back from How To Play to the main menu, which shows in the frame
            // before the last. The second B leaves the main menu for the splash screen, which the
            // last frame shows.
            Assert.Contains("MAIN MENU", Frames(output)[Frames(output).Length - 2]);
            Assert.Contains("PRESS A TO START", LastFrame(output));
        }

        [Fact]
        public void CurrencyBlasterOnePlayerPlaysToGameOver()
        {
            // "RS=1,0" holds the right stick on one direction for the whole 6000 frames, so the
            // ship keeps shooting while enemies come at it until all lives are gone.
            string output = GameRun.Play(ToMenu + Press("A") + Press("A") + "RS=1,0 *6000\n");
            string[] frames = Frames(output);
            // The HUD reads level, score 0, multiplier 1X and 3 lives at the start.
            Assert.Contains(frames, f => f.Contains("Level 1! | 0 | 1X | : 3"));
            // Enemies, the player's ship and the explosions' particles from the game's effects.
            Assert.Contains(frames, f => f.Contains("$hip "));
            Assert.Contains(frames, f => f.Contains("YenShip "));
            Assert.Contains(frames, f => f.Contains("Shard ") && f.Contains("Dot "));
            Assert.Contains(frames, f => f.Contains("BOOM!"));
            string over = LastFrame(output);
            Assert.Contains("GAME OVER! | ", over);
            // This is the last frame that still shows the in-game HUD, just before the game-over
            // screen.
            string lastPlayed = frames.Last(f => f.Contains(" | 1X | ") || f.Contains("X | : "));
            // 13 is the length of "GAME OVER! | ", so what follows it is the final score alone.
            string score = over.Substring(over.IndexOf("GAME OVER! | ") + 13).Trim();
            Assert.Matches("^[0-9]+$", score);
            // The enemy that rams the ship for the last time is killed and scored too.
            string played = lastPlayed.Replace("Level 1! | ", "");
            // The HUD score is the first word after the "] " that closes the sprite list. For
            // example, "frame 900: [$hip 1] 250 | 1X | : 1" gives 250. The final score has to be
            // greater than that.
            Assert.True(int.Parse(score) > int.Parse(played.Substring(played.IndexOf("] ") + 2).Split(' ')[0]));
        }

        [Fact]
        public void TwoPlayersJoinAndPlay()
        {
            // Currency Blaster, then one step down to Two Players, then A opens the join screen.
            string join = ToMenu + Press("A") + Press("DPadDown") + Press("A");
            // Pad 1 and pad 2 press A on the join screen, and Start then begins the game; after
            // it, 60 frames of play.
            string output = GameRun.Play(join + Press("A") + Press("2:A") + Press("2:B") + Press("2:A") + Press("Start") + "*60\n");
            string[] frames = Frames(output);
            // This is the join prompt while a player slot is still open.
            Assert.Contains(frames, f => f.EndsWith("Player 1 | Player 2 | Press A To Join"));
            // Once both players are in, the prompt becomes Press Start.
            Assert.Contains(frames, f => f.EndsWith("Player 1 | Player 2 | Press Start"));
            // Both players' score, multiplier and lives.
            Assert.Contains("0 | 1X | : 3 | 0 | 1X | : 3", LastFrame(output));
        }

        [Fact]
        public void AlphaRoidsInTheFullVersion()
        {
            // Switched off only for this test; the finally block switches it back, because ToMenu
            // and the other tests assume the trial menu.
            Guide.SimulateTrialMode = false;
            try
            {
                // The full version has no Purchase Game item, but Alpha Roids is still one step
                // down from Currency Blaster.
                string output = GameRun.Play(ToMenu + Press("DPadDown") + Press("A") + Press("A") + "*120\n");
                Assert.Contains("ALPHA ROIDS | One Player | Two Players", output);
                Assert.DoesNotContain("Purchase Game", output);
                // The ship and a large rock.
                Assert.Contains(Frames(output), f => f.Contains("AShip ") && f.Contains("Cursor "));
                // The Alpha Roids HUD starts with score 0, level 1 and 3 lives.
                Assert.EndsWith("] 0 | Level: 1 | : 3", LastFrame(output));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void PauseResumesAndQuitsWithoutAScore()
        {
            // A new, empty folder, so a CWLocals file can only come from this run.
            string storage = GameRun.NewStorage();
            // Start pauses, Start resumes, then Start pauses again and Back quits to the main
            // menu.
            string output = GameRun.Play(ToMenu + Press("A") + Press("A") + "*30\n" + Press("Start") + "*3\n" + Press("Start") + "*3\n"
                                         + Press("Start") + Press("Back") + "*3\n", storage);
            string[] frames = Frames(output);
            // The index of the first paused frame; it must be greater than 0, because the game
            // frames come before it.
            int paused = Array.FindIndex(frames, f => f.Contains("PAUSED | Press Back Button To Quit. Scores Will Not Be Saved."));
            Assert.True(paused > 0);
            // The frame right after the first pause is no longer paused, which shows that Start
            // resumed the game.
            Assert.DoesNotContain("PAUSED", frames[paused + 1]);
            Assert.Contains("MAIN MENU", LastFrame(output));
            // Quitting from pause must not create the local score file.
            Assert.False(File.Exists(Path.Combine(storage, "LocalScores", "CWLocals")));
        }

        [Fact]
        public void GameOverRecordsTheScore()
        {
            string storage = GameRun.NewStorage();
            string output = PlayOneGame(storage);
            Assert.Contains("GAME OVER!", output);
            Assert.Contains("MAIN MENU", LastFrame(output));
            // The score file is XML, so the checks look for the gamertag and gametype elements of
            // the saved entry.
            string saved = File.ReadAllText(Path.Combine(storage, "LocalScores", "CWLocals"));
            Assert.Contains("<Gamertag>Player 1</Gamertag>", saved);
            Assert.Contains("<Gametype>Currency Blaster</Gametype>", saved);
        }

        [Fact]
        public void HighScoresCycleAndLastAcrossStarts()
        {
            // One storage folder is shared by both runs, so the second run can read back what the
            // first saved.
            string storage = GameRun.NewStorage();
            string game = PlayOneGame(storage);
            // The final score is cut out of the game-over frame the same way as in
            // CurrencyBlasterOnePlayerPlaysToGameOver.
            string over = Frames(game).Last(f => f.Contains("GAME OVER! | "));
            string score = over.Substring(over.IndexOf("GAME OVER! | ") + 13).Trim();

            // A new start reads the saved list back.
            string output = GameRun.Play(ToMenu + Press("DPadDown", 3) + Press("A") + Press("LeftShoulder") + Press("LeftShoulder") + Press("RightShoulder") + Press("A") + "*3\n", storage);
            // Three steps down open High Scores; the shoulder presses step through its lists, and
            // A leaves for the main menu.
            string[] frames = Frames(output);
            // Each list's header shows in some frame; the asserts do not depend on the order the
            // lists appear in.
            Assert.Contains(frames, f => f.EndsWith("<<RB   Currency Blaster Highscores   LB>> | GamerTag | Score | Hits"));
            Assert.Contains(frames, f => f.EndsWith("<<RB   Alpha Roids Local Highscores   LB>> | GamerTag | Score | Hits"));
            // The local Currency Blaster list must start with the first run's Player 1 and score,
            // read from the file at this start.
            Assert.Contains(frames, f => f.Contains("<<RB   Currency Blaster Local Highscores   LB>> | GamerTag | Score | Hits | Player 1 | " + score + " | "));
            Assert.Contains("MAIN MENU", LastFrame(output));
        }

        [Fact]
        public void OptionsApplyToTheNextGame()
        {
            // Options: Starting Lives 3 -> 4, Starting Bombs 3 wraps to 0, then Go Back.
            string options = ToMenu + Press("DPadDown", 2) + Press("A") + Press("DPadDown", 2) + Press("A") + Press("DPadDown") + Press("A")
                             + Press("DPadDown", 4) + Press("A");
            // Go Back leaves the selection on its index, Quit's in the main menu: down wraps to the top.
            string output = GameRun.Play(options + Press("DPadDown") + Press("A") + Press("A") + "*30\n");
            // The options screen after both changes, with the other options at their values as
            // shown.
            Assert.Contains("Starting Lives | : 4 | Starting Bombs | : 0 | Maximum Warps | : 2 | Easy Mode | : ON | Saving Scores | : ON | Go Back", output);
            string last = LastFrame(output);
            // The new game's HUD ends with 4 lives instead of 3.
            Assert.EndsWith("0 | 1X | : 4", last);
            // No OBomb entry is drawn in the last frame, which is the check that the game started
            // with 0 bombs.
            Assert.DoesNotContain("OBomb", last);
        }

        [Fact]
        public void SavingScoresOffAndOn()
        {
            // Options > Saving Scores, then Go Back and play one game, left alone, to its end.
            string options = ToMenu + Press("DPadDown", 2) + Press("A") + Press("DPadDown", 6);
            // From Saving Scores: down to Go Back and A, down wraps to Currency Blaster, then One
            // Player, which is left alone until the game is over; A then returns to the menu.
            string game = Press("DPadDown") + Press("A") + Press("DPadDown") + Press("A") + Press("A") + "*3000\n" + Press("A") + "*3\n";

            string storage = GameRun.NewStorage();
            // The first A turns saving off and the second turns it on again, before the game is
            // played.
            string output = GameRun.Play(options + Press("A") + "*3\n" + Press("A") + "*3\n" + game, storage);
            // Turned back on, it asks for the device again, and the game's score is saved.
            Assert.Equal(2, output.Split('\n').Count(l => l == "[Guide] storage device: " + storage));
            Assert.Contains(Frames(output), f => f.Contains("Saving Scores | : OFF"));
            Assert.Contains("GAME OVER!", output);
            Assert.Contains("<Gamertag>Player 1</Gamertag>", File.ReadAllText(Path.Combine(storage, "LocalScores", "CWLocals")));

            storage = GameRun.NewStorage();
            // This time saving is turned off only once, so no score file may appear in the new
            // folder.
            output = GameRun.Play(options + Press("A") + "*3\n" + game, storage);
            Assert.Contains("GAME OVER!", output);
            Assert.False(File.Exists(Path.Combine(storage, "LocalScores", "CWLocals")));
        }

        [Fact]
        public void ControllerSettingsApply()
        {
            // The game object is built here, not inside GameRun.Play, so its private fields can be
            // read after the run.
            var game = new AlphaRoids.AlphaBlasters();
            // Four steps down to Controller Settings, then A toggles Roids Acceleration, Snap To
            // Stick Direction and Force Feedback one after the other, moving down between them;
            // the last down and A pick Go Back.
            string menu = ToMenu + Press("DPadDown", 4) + Press("A") + Press("A") + Press("DPadDown") + Press("A") + Press("DPadDown") + Press("A")
                          + Press("DPadDown") + Press("A") + "*3\n";
            string output = GameRun.Run(game, menu);
            Assert.Contains("CONTROLLER SETTINGS | Roids Acceleration | : Right Trigger | Snap To Stick Direction | : ON | Force Feedback | : OFF | Go Back", output);
            Assert.Contains("MAIN MENU", LastFrame(output));
            // The screen's values must reach the game's own fields, not only the menu text.
            Assert.True(GameRun.Field<bool>(game, "RightTriggerGo"));
            Assert.True(GameRun.Field<bool>(game, "SnapDirection"));
            // Force feedback is read from the first entry of the game's Inputs.
            Assert.False(((AlphaRoids.SubSystems.InputManager.InputManager)GameRun.Field<object>(game, "Inputs"))[0].FeedBackEnabled);
        }

        [Fact]
        public void HowToPlay()
        {
            // Five steps down is How To Play.
            string output = GameRun.Play(ToMenu + Press("DPadDown", 5) + Press("A") + "*3\n");
            Assert.Contains("Instructions | Currency Wars | Use the Left Stick to move and the Right Stick to shoot.", LastFrame(output));
        }

        [Fact]
        public void TrialLocksAlphaRoidsAndQuitOffersTheUpgrade()
        {
            // Alpha Roids opens the upgrade screen; A tries to buy; Ok, then B goes back.
            string output = GameRun.Play(ToMenu + Press("DPadDown") + Press("A") + Press("A") + "*3\n" + Press("DPadUp") + Press("A") + Press("B") + "*3\n");
            // In the trial, Alpha Roids opens the upgrade screen instead of the game.
            Assert.Contains("Upgrade to the Full Version!", output);
            // The purchase dialog opens with focus on Sign In (focus 1), so DPadUp moves it to Ok.
            Assert.Contains("[Guide] Insufficient Priviliges: You must sign in to an account with purchasing priviliges to purchase. Guest accounts are not valid for this. [Ok | Sign In] focus 1", output);
            // Choice 0 is Ok, and B then goes back to the main menu.
            Assert.Contains("[Guide] chose 0", output);
            Assert.Contains("MAIN MENU", LastFrame(output));

            // Up from Currency Blaster wraps to Quit; in the trial it shows the upgrade screen
            // with "Press B to Exit".
            output = GameRun.Play(ToMenu + Press("DPadUp") + Press("A") + Press("B") + "*3000\n");
            Assert.Contains("Press B to Exit", output);
            // B exits long before the input ends.
            Assert.True(Frames(output).Length < 100);
        }

        [Fact]
        public void PurchaseGameWithNobodySignedIn()
        {
            // Two steps up is Purchase Game. The second A takes the dialog's focused button, Sign
            // In (choice 1), with nobody signed in.
            string output = GameRun.Play(ToMenu + Press("DPadUp", 2) + Press("A") + "*3\n" + Press("A") + "*3\n");
            Assert.Contains("[Guide] Insufficient Priviliges", output);
            Assert.Contains("[Guide] chose 1", output);
            Assert.Contains("[Guide] sign-in: nobody signed in", output);
        }

        [Fact]
        public void QuitExitsInTheFullVersion()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                // Up wraps to Quit, which exits at once in the full version with no upgrade
                // screen.
                string output = GameRun.Play(ToMenu + Press("DPadUp") + Press("A") + "*3000\n");
                // The run stops long before its 3000 idle frames.
                Assert.True(Frames(output).Length < 100);
                Assert.DoesNotContain("Upgrade", output);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void StorageFailureWarnsAndTurnsSavingOff()
        {
            // The storage path lies below an ordinary file, so no folder can be created there and
            // choosing the device fails.
            string file = Path.Combine(GameRun.NewStorage(), "not-a-folder");
            File.WriteAllText(file, "");
            // A on the splash, A to close the warning, then two steps down and A to open Options.
            string output = GameRun.Play("*3\n" + Press("A") + "*3\n" + Press("A") + Press("DPadDown", 2) + Press("A") + "*3\n", Path.Combine(file, "saves"));
            Assert.Contains("[Guide] High Scores will not be saved: Error selecting storage device. To select a device and enable saving see the options menu [OK] focus 0", output);
            Assert.Contains("[Guide] chose 0", output);
            // After the failure, the options screen shows saving turned off.
            Assert.Contains("Saving Scores | : OFF", LastFrame(output));
        }

        [Fact]
        public void CrashScreenShowsTheError()
        {
            // The image is moved away so that loading the content fails with a
            // ContentLoadException; the finally block puts it back even when an assert fails.
            string image = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "Images", "Upgraydd.png");
            File.Move(image, image + ".away");
            try
            {
                // A held on "View Error Details" for a tenth of a second does not close the details.
                string output = GameRun.Play("*3\n" + Press("DPadDown") + "A *6\n*120\n" + Press("A") + "*3000\n");
                // Focus starts on Exit to Dashboard; DPadDown moves it to View Error Details.
                Assert.Contains("[Guide] Unexpected Error: The game had an unexpected error and had to shut down. We're sorry for the inconvenience. [Exit to Dashboard | View Error Details] focus 0", output);
                Assert.Contains("[Guide] chose 1", output);
                Assert.Contains("ContentLoadException", output);
                Assert.Contains("ContentLoadException: Error loading \"Images\\Upgraydd\"", output);
                // The details stay on screen for more than one frame, because the held A does not
                // close them.
                Assert.True(Frames(output).Count(f => f.Contains("ContentLoadException")) >= 2);
                // The last A closes the details and the game ends, well before its 3000 idle
                // frames.
                Assert.True(Frames(output).Length < 100);
            }
            finally
            {
                File.Move(image + ".away", image);
            }
        }
    }
}
