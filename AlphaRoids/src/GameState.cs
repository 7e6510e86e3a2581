/*
 * States the game can be in; each mode keeps its states in its own block of tens (10s, 20s, 30s,
 * 40s), with shared screens at 0 to 3, 55 to 58 and 99.
 */
namespace AlphaRoids
{
    public enum GameState
    {
        Splash = 0,
        MainMenu = 1,
        Options = 2,
        ControlSetup = 3,
        CurrencyWars = 10,
        CWPaused = 11,
        CWAwaitJoin = 12,
        CWMultiSelect = 13,
        AlphaRoids = 20,
        ARPaused = 21,
        ARAwaitJoin = 22,
        ARMultiSelect = 23,
        ARLevelEnd = 24,
        AlphaWars = 30,
        AWPaused = 31,
        AWLevelEnd = 32,
        AlphaVaders = 40,
        AVPaused = 41,
        AVLevelEnd = 42,
        HighScore = 55,
        Help = 56,
        Trial = 57,
        BuyGame = 58,
        GameOver = 99
    }
}
