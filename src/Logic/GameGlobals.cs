/*
 * Holds the game's tuning constants: pot physics, arena radii, power-up timing, arcade scoring and
 * lives, versus mode values, power-up effect durations and round-length settings. It also computes
 * each player's spawn point on a circle of radius PotSpawnRadius. A further property returns an
 * extra-life interval that is far longer in trial mode. Values written as n * 1000 follow the
 * existing comments in reading as n seconds in milliseconds.
 */
using System;
using Barrage.GameUtils.Logic;
using Barrage.GameUtils.Visuals;
using Barrage.GameUtils.Visuals.Buffs;
using Barrage.Global;
using Barrage.Meshes;
using Barrage.Meshes.Font;
using Barrage.Physics;

using Barrage.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarBump.Logic
{
    static class GameGlobals
    {
        public const float PotRadius = 0.45f;
        public const float PotRestitution = 1.0f;
        public const float PotMass = 10.0f;
        public const float PotDrag = 10f; //10
        public const float PotAcceleration = 80f;
        public const float PotBrake = 40f;
        public const float PowerSpeed = 10f;
        public const float RespawnReturnSpeed = 8f;
        public const int HurryUpTime = 10; // sec
        public const int MaxSimultaneousPowerUps = 2;
        public const uint TRIAL_MAX_LEVEL = 6;
        public const float PotMaxSpeed = 15f;

        /// <summary>
        /// The radii are ordered from largest to smallest: arena 6, fall 5.75, random 5.25, player
        /// spawn 4.2, pot spawn 4 and item spawn 3.75.
        /// </summary>
        public const float ArenaRadius = 6.0f;
        public const float ArenaFallRadius = 5.75f;
        public const float ArenaPlayerSpawnRadius = 4.2f;
        public const float ArenaItemSpawnDistance = 3.75f;
        public const float PotSpawnRadius = 4f;
        public const int PowerUpSpawnPeriod = 5000;
        public const int PowerUp_Lifespan = 15000;
        public const float IA_DifficultyFactorInterval = 90f;
        public const float ArenaRandomRadius = 5.25f;
        public const float DummyRadius = 0.35f;
        public const float DummyMass = 1f;
        public const float PowerUpRadius = 0.35f;
        public const float PowerUpMass = 1f;
        /// <summary>
        /// Angles are π/2 × dir - π/4: One gets 3π/4, Two π/4, Three -3π/4 and Four -π/4. The
        /// players therefore sit a quarter turn apart on the diagonals, 4 units from the centre.
        /// Any other index keeps dir 0 and shares Four's spot.
        /// </summary>
        public static Vector2 PlayerSpawnPosition(PlayerIndex player)
        {
            int dir = 0;
            switch (player)
            {
                case PlayerIndex.One :dir = 2;break;
                case PlayerIndex.Two :dir = 1;break;
                case PlayerIndex.Three :dir = -1;break;
                case PlayerIndex.Four :dir = 0;break;
            }
            // (Player 1 must be on bottom)
            return GameMath.VectorFromAngle( (float)Math.PI*0.5f*dir - MathHelper.PiOver4, PotSpawnRadius );
        }

        public const int Arcade_MaxIAPots = 6;
        public const uint Arcade_InitialLivesLeft = 4;
        public const uint Arcade_ExtraLivesPerPlayer = 2;

        public static uint Arcade_ExtraLifeInterval
        {
            // In trial mode this is 7,200,000, which is 120 minutes in milliseconds; otherwise it
            // is 30,000. The product stays well within uint range.
            get{ return Guide.IsTrialMode ? (60u * 1000 /* 1 minute*/ * 120) : (30u * 1000); }
        }
        public static uint Arcade_ExtraLifeIntervalPerPlayer
        {
            get { return 5 * 1000; }
        }
        public const uint Arcade_IAKillScore = 1000;
        public const uint Arcade_IAFallScore = 100;
        public const uint Arcade_SurviveInterval = 200;
        public const uint Arcade_IAPotSpawnInterval = 45 * 1000; //45 seconds
        public const uint Arcade_SurviveScore = 10;

        public const int Loot_StartingPoints = 10;

        public const int Rambo_RamboFragScore = 4;

        /// <summary>
        /// Bomb explode times span 4,000 to 10,000, with new bombs appearing at a 2,000 interval.
        /// </summary>
        public const int BombMinExplodeTime = 4 * 1000; //seconds
        public const int BombMaxExplodeTime = 10 * 1000;
        public const int BombAppearanceInterval = 2 * 1000;

        /// <summary>
        /// Bomb and shockwave impulses are given as a maximum and a minimum, alongside an effect
        /// radius.
        /// </summary>
        public const float Bomb_ExplodeRadius = 3.5f;
        public const float Bomb_ExplodeMaxImpulse = 12.0f;
        public const float Bomb_ExplodeMinImpulse = 5.0f;

        public const float Shockwave_Radius = 4.5f;
        public const float Shockwave_MaxImpulse = 12.0f;
        public const float Shockwave_MinImpulse = 6.0f;

        public const float PushInward_Impulse = 8.0f;

        public const long  SpeedUp_Duration= 10 * 1000;
        public const float SpeedUp_Effect = 1.5f;
        public const float SpeedUp_BrakeEffect = 2f;

        //Freeze
        public const long Freeze_Duration = 3500;
        public const long FreezePowerGauge_Duration = 12 * 1000;

        //Extra Weight
        public const long ExtraWeight_Duration = (long)(10.0f * 1000);
        public const float ExtraWeight_Effect = 2.5f;

        //Life Guard
        public const long LifeGuard_Duration = 10 * 1000;
        public const float LifeGuard_ReturnExtraEffect = 1.25f;

        //Earthquake
        public const float Earthquake_Interval = 400.0f;
        public const float Earthquake_Impulse = 35f;
        public const long Earthquake_Duration = 2 * 1000;


        public const long FastPowerGauge_Duration = 10 * 1000;
        public const float FastPowerGauge_Effect = 2.5f;

        public const float BeltTurnSpeed = 0.4f;
        public const float RespawnTime = 3500;
        public const long MaxTouchTime = 1500;
        public const uint PowerGaugeRefillTime = 4000;


        /// <summary>
        /// These are static fields, not constants, so they can be changed at run time. The 30,000
        /// step fits five values between 60,000 and 180,000: 60,000, 90,000, 120,000, 150,000 and
        /// 180,000.
        /// </summary>
        public static int RoundDuration_Min = 60 * 1000, RoundDuration_Max = 180*1000, RoundDuration_Interval = 30*1000;

    }
}
