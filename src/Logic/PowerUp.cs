using System;
using Barrage;
using Barrage.Global;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic
{
    /// <summary>
    /// Class that represents a power-up in the arena, and its possible effects when one Pot picks it.
    /// </summary>
    class PowerUp : ReusableEntity
    {
        /// <summary>
        /// Type of power-up (what will happen when it is picked by a pot).
        /// </summary>
        PowerUpType powerUpType;
        /// <summary>
        /// Fixed at Init; when it is Random, the effect actually applied is chosen anew on each
        /// ApplyPowerUp call.
        /// </summary>
        public PowerUpType PowerUpType { get { return powerUpType; } }

        /// <summary>
        /// Floating time offset.
        /// </summary>
        float timeOffset;
        /// <summary>
        /// Random value in [0, Pi) picked at each Init, so power-ups spawned together do not float
        /// in step.
        /// </summary>
        public float TimeOffset { get { return timeOffset; } }

        /// <summary>
        /// Time at which this power-up spawned.
        /// </summary>
        long spawnTime;
        /// <summary>
        /// Stage timer total time at spawn, so an age can be taken from stage.Timer.TotalTime.
        /// </summary>
        public long SpawnTime { get { return spawnTime; } }
        
        /// <summary>
        /// Constructor. It cannot do anything else because it is a reusable entity.
        /// </summary>
        public PowerUp()
            : base(GameGlobals.PowerUpRadius, GameGlobals.PowerUpMass)
        {
        }

        /// <summary>
        /// Places the power-up in the stage and prepares it for use.
        /// </summary>
        /// <param name="stage">Stage the power-up belongs to.</param>
        /// <param name="powerUpType">Type of power-up.</param>
        /// <returns>False if no vacant place could be found for it.</returns>
        public bool Init(Stage stage, PowerUpType powerUpType)
        {
            // The type is stored before placement, so it is already overwritten even when Init
            // returns false.
            this.powerUpType = powerUpType;

            // Set position randomly and stop if we couldn't find a vacant place for it.
            if (!stage.SetItemRandomPosition(this, true))
            {
                // Returning here skips base.Init, so timeOffset and spawnTime still hold values
                // from the previous use of this reusable entity.
                return false;
            }

            // Calculate a random (yet consistent) time offset.
            timeOffset = GameMath.Random.NextFloat(0, MathHelper.Pi);

            // Store the current time.
            spawnTime = stage.Timer.TotalTime;

            // Call common init.
            base.Init(stage, Position);

            // Base init runs last, with the Position that SetItemRandomPosition has just chosen.
            return true;
        }

        /// <summary>
        /// Sets up a static body that only detects collisions with pots.
        /// </summary>
        protected override void InitPhysics(float radius, float mass)
        {
            // The base creates entityBody and entityGeom, so it has to run before they are changed
            // here.
            base.InitPhysics(radius, mass);

            // Static so that pots touching it are never moved or slowed by it.
            entityBody.IsStatic = true;

            // Contacts are still reported but give no physical response, so a pot passes through
            // while pickup is detected.
            entityGeom.CollisionResponseEnabled = false;
            entityGeom.CollisionCategories = Barrage.FarseerPhysics.CollisionCategory.Cat3;
            // Only Cat1 can trigger it; the summary takes Cat1 to be the pots' category.
            entityGeom.CollidesWith = Barrage.FarseerPhysics.CollisionCategory.Cat1;
        }

        /// <summary>
        /// Performs the required effect associated with this power-up for the given pot.
        /// </summary>
        /// <param name="pot">Pot that picked the power-up.</param>
        /// <returns>The power-up type actually applied.</returns>
        public PowerUpType ApplyPowerUp(Pot pot)
        {
            // Determine effect if it is random.
            PowerUpType finalType = powerUpType;

            // Process final effect.
            if (finalType == PowerUpType.Random)
            {
                // Pick any random power-up.
                finalType = (PowerUpType)GameMath.Random.Next((int)PowerUpType.Random);
            }

            // Actually perform logic for each effect.
            switch (finalType)
            {
                // Next(11) gives 0 to 10, so a Random pick only hits a case when it lands on one
                // of these eleven values; any other value applies nothing and is still returned.
                case PowerUpType.Shockwave:
                    Stage.PerformShockwave(pot);
                    break;
                case PowerUpType.ExtraSpeed:
                    Stage.PerformExtraSpeed(pot);
                    break;
                case PowerUpType.Freeze:
                    Stage.PerformFreeze(pot);
                    break;
                case PowerUpType.GlobalFreeze:
                    Stage.PerformGlobalFreeze(pot);
                    break;
                case PowerUpType.FastPowerGauge:
                    Stage.PerformFastPowerGauge(pot);
                    break;
                case PowerUpType.ExtraWeight:
                    Stage.PerformSetExtraWeight(pot);
                    break;
                case PowerUpType.Lifeguard:
                    Stage.PerformSetLifeguard(pot);
                    break;
                case PowerUpType.Earthquake:
                    Stage.PerformEarthquake(pot);
                    break;
                // Instant special power-ups after this delimiter (there are just 3 of them).
                case PowerUpType.FillPowerGauge:
                    Stage.PerformFillPowerGauge(pot);
                    break;
                case PowerUpType.GlobalFreezePowerGauge:
                    Stage.PerformGlobalFreezePowerGauge(pot);
                    break;
                case PowerUpType.GlobalPushInward:
                    Stage.PerformGlobalPushInward(pot);
                    break;
            }
            
            // Return the selected power-up (the OUTPUT type, not necessarily the INPUT type).
            return finalType;
        }
    }
}
