/*
 * Numeric screen ids, starting at 5. The credits screen returns Credits as its Id and, when
 * backing out, sets Extras as the next section id.
 */
using AvatarBump.Logic.Mode;
using Barrage.Controllers;

namespace AvatarBump
{
  static class ExtendedGameState
  {
    public const int Playing = 5;
    public const int Loading = 6;
    public const int Settings = 7;
    public const int Extras = 8;
    public const int HowToPlay = 9;
    public const int OtherGames = 10;
    public const int HighScores = 11;
    public const int Credits = 12;
    public const int PlayerSelect = 13;
    public const int ConfigureVersus = 14;
    public const int VersusResults = 15;
  }
}
