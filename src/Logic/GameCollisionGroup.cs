/*
 * Collision groups use distinct bit values 1, 2 and 4, so they can be OR-ed into one mask.
 */
using Barrage.Controllers;
using Barrage.Collisions;
using Barrage.Items;
using AvatarBump.Logic.Mode;
using Barrage;
using AvatarBump.Logic.Mode.Arcade;

namespace AvatarBump.Logic
{
  public enum GameCollisionGroup
  {
    Pots = 1,
    StageBounds = 2,
    PowerUps = 4,
  }
}
