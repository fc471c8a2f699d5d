/*
 * Entry point: creates the engine at 1280×720 with three boolean options and runs the game.
 */
using Barrage;
using Barrage.Global;

namespace AvatarBump
{
  static class Program
  {
    static void Main(string[] args)
    {
      Engine engine = new Engine(1280, 720, true
        , true, true
        );
      engine.Run(new AvatarBumpGame());
    }
  }
}
