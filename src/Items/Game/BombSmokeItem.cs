/*
 * Smoke emitter that follows the bomb in the Bomb versus mode. In that mode, each update stops new
 * particles when BombPot is null. Otherwise it shows the emitter, emits 50 particles and moves to
 * 0.75 units above the bomb pot. The base update runs after that choice.
 */
using Barrage;
using Barrage.Items;
using Microsoft.Xna.Framework;
using Barrage.Shaders;
using Barrage.Textures;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using AvatarBump.Logic;

namespace AvatarBump.Items.Game
{
  class BombSmokeItem: ParticleEmitter
  {
    public BombSmokeItem(): base(TextureManager.Textures["Smoke"], 100)
    {
      Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
      // The emitter starts silent, and only DoUpdate turns emission on.
      birthRate = 0;
      baseSpeed = Vector3.Up*2;
      baseColor = new Vector3(0.5f);
      colorVariation = new Vector3(0.1f);
      gravity = Vector3.Zero;
      lifespan = 0.7f;
      linearSizeVariation = 50;
      baseSize = 200;
      randomColor = Vector3.Zero;
      quadraticSizeVariation = 0;
      randomOrigin = new Vector3(0.225f, 0, 0.225f);
      randomSize = 50;
      randomSpeed = Vector3.Zero;

      WorldTransform = true;
    }

    protected override void DoUpdate()
    {
      if (GameManager.GameMode == GameMode.Versus)
      {
        VersusGameData data = GameManager.CurrentGame as VersusGameData;

        if (data.VersusMode == VersusGameMode.Bomb)
        {
          BombVersusMode mode = data.ModeData as BombVersusMode;
          Pot pot = mode.BombPot;
          if (pot == null)
            birthRate = 0; //disable particles
          else
          {
            Visible = true;
            birthRate = 50;
            // The emitter is moved every frame, so the smoke stays on whichever pot currently has
            // the bomb.
            Motion.Translation = pot.WorldPosition + new Vector3(0, 0.75f, 0);
          }
        }
      }

      base.DoUpdate();
    }
  }
}
