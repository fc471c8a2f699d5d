/*
 * Spawns random power-ups on a stage at randomized intervals. Each Update compares the stage timer
 * with the next scheduled time and checks that the stage holds fewer power-ups than the cap. When
 * both checks pass, it spawns one power-up of a random type and schedules the next one from that
 * moment.
 */
using System;
using Barrage.GameUtils.Logic;
using Barrage.Global;
using Barrage.Meshes.Instanced;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Barrage.Content;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Textures;

using Barrage.Shaders;
using Barrage.Meshes.Utils;


  
namespace AvatarBump.Logic
{
   class PowerUpManager
    {
       private Stage stage;
       private long lastAppearance, nextAppearance;



       public PowerUpManager(Stage stage)
       {
           this.stage = stage;
           CalcNextAppearance();
       }
       private void CalcNextAppearance()
       {
           // The next spawn comes 0.75 to 1.5 times PowerUpSpawnPeriod after the last one, that is
           // 3,750 to 7,500. Because lastAppearance starts at 0, the first spawn is due 3,750 to
           // 7,500 into the stage.
           nextAppearance = lastAppearance + (long)(GameMath.Random.NextFloat(0.75f, 1.5f) * GameGlobals.PowerUpSpawnPeriod);
       }

       public void Update()
       {
           // While the cap of 2 is reached, the due time stays in the past, so a spawn follows on
           // the first update after a power-up leaves.
           if ( stage.Timer.TotalTime > nextAppearance && stage.PowerUps.Count < GameGlobals.MaxSimultaneousPowerUps)
           { 
               lastAppearance = stage.Timer.TotalTime;
               // Next(Count) yields a type index from 0 to Count - 1.
               stage.SpawnPowerUp((PowerUpType)GameMath.Random.Next((int)PowerUpType.Count));
               CalcNextAppearance();
           }
       }

    }
}
