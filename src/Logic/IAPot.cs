/*
 * Steers a computer-driven pot on each update while the stage is playable. It picks the nearest
 * living pot that is not another IAPot and heads toward it or away from it depending on approach
 * speed. It pushes back from the arena edge, and its strength scales with time spent since it was
 * placed on a stage. The heading goes to Move, and to UsePower when the conditions hold, and then
 * the base update runs.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Barrage;
using Barrage.Global;
using Barrage.GUI.Controls.GroupControls;

namespace AvatarBump.Logic
{
    class IAPot : Pot
    {
        /// <summary>
        /// The stage timer value when SetStage was last called. The update divides the difference
        /// from it by 1000 to get seconds on stage.
        /// </summary>
        long spawnTime;

        public IAPot(IAPotSelection ips) : base(ips){}
        
        public override void SetStage(Stage stage)
        {
            base.SetStage(stage);
            spawnTime = stage.Timer.TotalTime;
        }

        public override void Update()
        {
            if (Stage.IsInPlayableState)
            {
                // direction collects the wanted heading. speed is a copy of Speed that gets
                // normalized below, while spdLength keeps its magnitude.
                Vector2 direction = Vector2.Zero

                    , speed = this.Speed;

                float spdLength = speed.Length();

                if(spdLength > 0)
                    speed.Normalize();

                Pot closestPot = null;
                float closestPotDistance = 0;

                foreach (Pot pot in Stage.Pots)
                {
                    // Skips itself, pots that are not alive and every other IAPot, so AI pots
                    // never target each other.
                    if (ReferenceEquals(pot, this) == false && pot.State == PotState.Alive && !(pot is IAPot))
                    {
                        Vector2 dist = pot.Position - this.Position;
                        // Squared distance is enough to rank which pot is nearest.
                        float length = dist.LengthSquared();

                        if ( closestPot == null || length < closestPotDistance )
                        {
                            closestPot = pot;
                            closestPotDistance = length;
                        }
                    }
                }

                Vector2 toClosestPot = closestPot != null ? closestPot.Position - this.Position: Vector2.Zero 
                ;

                if (closestPot != null)
                {
                    float length = toClosestPot.Length();
                    Vector2.Normalize(ref toClosestPot, out toClosestPot);

                    // Within 3 units the pot compares its closing speed toward the target, d times
                    // spdLength, with f times PotMaxSpeed. f comes from Interpolate between 0.5
                    // and 0 by length/3. If that is linear, at distance 1.5 f is 0.25, so the pot
                    // backs away unless it is closing faster than a quarter of PotMaxSpeed.
                    if (length < 3)
                    {
                        float d, f;
                        Vector2.Dot(ref speed, ref toClosestPot, out d);

                        f= GameMath.Interpolate(0.5f, 0, (length/ 3.0f) );

                        if(d * spdLength < f* GameGlobals.PotMaxSpeed)
                            toClosestPot *= -1;
                        else
                            toClosestPot *= 1;
                    }

                    // Adds a braking term against the current velocity, with weight 0.75 at full
                    // PotMaxSpeed, to the unit vector toward (or away from) the target.
                    Vector2 cur = -speed* 0.75f* (spdLength/ GameGlobals.PotMaxSpeed) + toClosestPot;

                    if (length > 0)
                    {
                        GameMath.VectorSetLength(cur, 1);
                        direction += cur;
                    }
                }

                if(direction.LengthSquared() > 0)
                    direction.Normalize();


                // Edge avoidance treats the origin as the arena centre, so outward is the unit
                // vector from the centre to the pot. At the exact centre outward stays zero.
                Vector2 outward = this.Position;
                float l = outward.Length();

                if (l > 0)
                {
                    outward.Normalize();
                    float distanceToEdge= GameGlobals.ArenaFallRadius- l;

                    // Since distanceToEdge/R equals 1 - l/R, the factor reduces to (l/R - 0.35)
                    // times 2.5, clamped to 0..2. It is zero inside 0.35R; at l = 0.8R it is
                    // 1.125.
                    direction -= outward* GameMath.Clamp(0, 2, ( 1- distanceToEdge / GameGlobals.ArenaFallRadius- .35f)* 2.5f );
                }

                if (direction.LengthSquared() > 0)
                    direction.Normalize();

                // Seconds on stage divided by IA_DifficultyFactorInterval, floored at 0. Reaching
                // 1 unlocks the power, and the value also sets power strength and move length.
                float alphaTimeAlive =  Math.Max(0, ( Stage.Timer.TotalTime - spawnTime) / 1000f/ GameGlobals.IA_DifficultyFactorInterval);
                // The power is used only while the heading has an inward component. At the centre
                // the dot product is 0, so the power is not used there.
                if (CanUsePower && alphaTimeAlive >= 1 && Vector2.Dot(direction, outward) < 0)
	            {
	                if (closestPot == null || closestPot.TimeAlive > 500/*You must separate both pots at least 0.5 second*/)
	                    UsePower(direction, GameMath.Clamp(0.2f, 0.6f, alphaTimeAlive));
	            }

                // The move length grows with time alive, through Interpolate from 0.2 to 0.4.
                direction = GameMath.VectorSetLength(direction, GameMath.Interpolate(0.2f, 0.4f, alphaTimeAlive));
                Move(direction);
            }

            // The base update runs on every call, even when the stage is not playable.
            base.Update();
        }
    }
}
