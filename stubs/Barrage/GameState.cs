// Stand-in for the engine's Barrage.GameState: the engine's own section ids (0-4); the game's start
// at 5 (ExtendedGameState). BaseGame keeps the current section's id as its state.
namespace Barrage
{
    public enum GameState
    {
        MainMenu = 0,
        GameExclusive = 1,
        StartingOnlineGame = 2,
        LookingForGame = 3,
        RecoveringGameSession = 4,
    }
}
