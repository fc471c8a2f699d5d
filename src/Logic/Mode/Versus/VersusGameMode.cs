/*
 * Versus rule sets; the last member, Count, equals the number of modes.
 */
using AvatarBump.Logic.Mode.Versus.VersusModes;

namespace AvatarBump.Logic.Mode.Versus
{
  enum VersusGameMode
  {
    Deathmatch,
    Survival,
    Fox,
    Bomb,
    Catcher,
    Tag,
    Loot,
    Rambo,
    Count,
  }
}
