/*
 * Match types: arcade alone or cooperative, and versus play.
 */
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic.Mode
{
  public enum GameMode
  {
    ArcadeSolo,
    ArcadeCoop,
    Versus,
  }
}
