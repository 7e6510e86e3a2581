/// <summary>
/// Holds the program's fixed text as constants grouped by use: on-screen labels and messages, sound
/// cue names, particle effect names, and menu and help text. Changing a cue or effect value only
/// works if it still matches a name known to the sound bank or particle system that receives it.
/// </summary>
public class StaticStrings
{
    #region SpriteFont Strings
    public const string ss_Lives = ": ";
    public const string ss_LevelColon = "Level: ";
    public const string ss_Multipier = "X";

    public const string ss_BOOM = "BOOM!";
    public const string ss_PowerUp = "Power Up!";
    public const string ss_ExtraLife = "Extra Life!";
    public const string ss_ExtraBomb = "Extra Bomb!";
    public const string ss_WideBeam = "Wide Beam!";
    public const string ss_WBLocked = "Wide Beam Locked In!";
    public const string ss_MultiUp = "Multiplier Up!";

    public const string ss_Player1 = "Player 1";
    public const string ss_Player2 = "Player 2";
    public const string ss_Player3 = "Player 3";
    public const string ss_Player4 = "Player 4";
    public const string ss_Guest = "Guest";
    /// <summary>
    /// These are the same pieces RoidManager.SpawnLevel appends around the level number, so "Level
    /// " + 3 + "!" reads "Level 3!".
    /// </summary>
    public const string ss_LevelSpace = "Level ";
    public const string ss_Exclamation = "!";

    public const string ss_PressToStart = "PRESS A TO START";
    public const string ss_GameOver = "GAME OVER!";
    public const string ss_Paused = "PAUSED";
    public const string ss_ColonSpacer = ":     ";

    public const string ss_CWar = "Currency Blaster";
    public const string ss_ARoid = "Alpha Roids";
    public const string ss_PressToJoin = "Press A To Join";
    public const string ss_PressStart = "Press Start";

    #endregion
    #region Sound Effect Cues
    public const string sfx_MenuChange = "MenuChange";
    public const string sfx_GoForward = "GoForward";
    public const string sfx_GoBack = "GoBack";
    public const string sfx_Bomb = "Bomb";
    public const string sfx_Shoot = "Shoot";
    public const string sfx_BadPop = "BadPop";
    public const string sfx_Death = "Death";
    /// <summary>
    /// Same value as the literal cue RoidManager plays when a UFO spawns in normal mode.
    /// </summary>
    public const string sfx_Spawn = "Spawn";
    #endregion
    #region Particle Effect Cues
    public const string pe_Splosion = "Splosion";
    public const string pe_Engine = "Engine";
    public const string pe_BadSplosion1 = "BadSplosion1";
    public const string pe_BadSplosion2 = "BadSplosion2";
    public const string pe_SmallBadSplosion = "SmallBadSplosion";
    #endregion

    #region Menu Items
    public const string mu_OnePlayer = "One Player";
    public const string mu_TwoPlayer = "Two Players";

    public const string mu_ALPHAROIDS = "ALPHA ROIDS";
    public const string mu_CURRENCYWARS = "CURRENCY WARS";

    public const string ss_SureToQuit = "Press Back Button To Quit. Scores Will Not Be Saved.";


    public const string ss_Message = "Error selecting storage device. To select a device and enable saving see the options menu";
    public const string ss_MessageTitle = "High Scores will not be saved";

    public const string mu_Acceleration = "Roids Acceleration";
    /// <summary>
    /// Each ht_ help line pairs with the mu_ label just above it.
    /// </summary>
    public const string ht_Acceleration = "This Trigger Makes You Go In Roids";
    public const string mu_SnapDirection = "Snap To Stick Direction";
    public const string ht_snapDirection = "Rotate with L/R or Snap To Stick in Roids";

    #endregion
}
