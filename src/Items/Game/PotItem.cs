/*
 * Renders one pot, with its avatar rider and particle effects, from a Pot's events and state. The
 * constructor subscribes to the pot's power, fall, collision and respawn events. It builds a
 * rotated child node holding the avatar, the seat and pot meshes and the power burst emitter, plus
 * unrotated emitters for each power-up status and a speed trail. Each DoUpdate follows the pot's
 * position, eases the shown heading toward the pot's orientation, leaves the hit animation after a
 * delay, and lays out the active status emitters in a row. Dispose removes the event handlers.
 */
using System;
using AvatarBump.Logic;
using Barrage;
using Barrage.ContentPipeline;
using Barrage.Elements;
using Barrage.GameUtils.Meshes.Avatar;
using Barrage.Global;
using Barrage.Items;
using Barrage.Meshes;
using Barrage.Shaders;
using Barrage.Textures;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace AvatarBump.Items.Game
{
    /// <summary>
    /// Magic class that handles pot.
    /// </summary>
    class PotItem : Node
    {
        Mesh potMesh;
        Avatar avatarMesh;
        Item avatarItem;
        Item potItem;
        Node rotatedNode;

        ParticleEmitter frozenParticleEmitter;
        ParticleEmitter extraSpeedEmitter;
        ParticleEmitter extraWeightEmitter;
        ParticleEmitter lifeguardEmitter;
        ParticleEmitter frozenPowerGaugeEmitter;
        ParticleEmitter fastPowerGaugeEmitter;
        ParticleEmitter powerEmitter;
        ParticleEmitter trailEmitter;

        AvatarColladaAnimation standAnim;
        AvatarColladaAnimation loseAnim;
        AvatarColladaAnimation hitAnim;

        Pot pot;

        /// <summary>
        /// Rebuilt each DoUpdate with the currently active status emitters. Capacity 4 is only the
        /// starting size; up to six can be added.
        /// </summary>
        List<ParticleEmitter> emittersTemp = new List<ParticleEmitter>(4);

        /// <summary>
        /// Stage timer TotalTime when the hit animation last started; DoUpdate compares it against
        /// TotalTime plus 1000 in the same units.
        /// </summary>
        long lastPotHitAnimation;
        /// <summary>
        /// World heading of the last power use, computed in OnUsePower with the same axis swap as
        /// PotOrientation so the two angles can be compared.
        /// </summary>
        float powerAngle;
        /// <summary>
        /// Heading actually shown, damped toward PotOrientation each frame. It is seeded at the end
        /// of the constructor so the first frames do not swing in from zero.
        /// </summary>
        float currentAngle;

        public PotItem(Pot p)
        {
            pot = p;
            // These four subscriptions let the pot hold references to this item until Dispose
            // removes them.
            p.OnUsePower += OnUsePower;
            p.OnFall += OnFall;
            p.OnCollision += OnCollision;
            p.OnRespawn += OnRespawn;
            standAnim = new AvatarColladaAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotStand"));
            loseAnim = new AvatarColladaAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotLose"));
            hitAnim = new AvatarColladaAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/TeapotHit"));
            rotatedNode = new Node();
            addElement(rotatedNode);

            avatarMesh = new Avatar(p.PotSelection.Avatar);
            avatarMesh.DebugColor = Color.Yellow;


            // Make avatar unblink
            avatarMesh.StartAnimation(standAnim, true, 0, false);
            // Sets a fixed angry face: both eyebrows, both eyes and the mouth.
            var ex = new Microsoft.Xna.Framework.GamerServices.AvatarExpression();
            ex.LeftEyebrow = ex.RightEyebrow = Microsoft.Xna.Framework.GamerServices.AvatarEyebrow.Angry;
            ex.LeftEye = ex.RightEye = Microsoft.Xna.Framework.GamerServices.AvatarEye.Angry;
            ex.Mouth = Microsoft.Xna.Framework.GamerServices.AvatarMouth.Angry;
            avatarMesh.Expression = ex;
            avatarMesh.FirstMaterial.Ambient = Microsoft.Xna.Framework.Color.White;
            avatarItem = new Item(avatarMesh);
            avatarItem.Motion.Translation = new Vector3(0, 0.05f, 0);
            rotatedNode.addElement(avatarItem);

            potMesh = PotManager.CreateMesh(p.PotSelection.PotModelIndex, p.PotSelection.PotTextureIndex);
            // The seat mesh is shared through MeshManager, while the pot mesh is built from the
            // player's model and texture indices and added to the same item.
            potItem = new Item(MeshManager.Meshes["Seat"]);
            potItem.addMesh(potMesh);
            rotatedNode.addElement(potItem);

            // Status emitters are added to this node, not rotatedNode, so they do not turn with
            // the pot. They start with birthRate 0 and are switched on by DoUpdate.
            frozenParticleEmitter = createParticleEffect("PowerUpParticles/GlobalFreeze");
            addElement(frozenParticleEmitter);

            extraSpeedEmitter = createParticleEffect("PowerUpParticles/ExtraSpeed");
            addElement(extraSpeedEmitter);

            extraWeightEmitter = createParticleEffect("PowerUpParticles/ExtraWeight");
            addElement(extraWeightEmitter);

            lifeguardEmitter = createParticleEffect("PowerUpParticles/Lifeguard");
            addElement(lifeguardEmitter);

            frozenPowerGaugeEmitter = createParticleEffect("PowerUpParticles/GlobalFreezePowerGauge");
            addElement(frozenPowerGaugeEmitter);

            fastPowerGaugeEmitter = createParticleEffect("PowerUpParticles/FastPowerGauge");
            addElement(fastPowerGaugeEmitter);


            // birthRate 0 means this emitter only fires the 32-particle bursts from OnUsePower. As
            // a child of rotatedNode its rotation is corrected in DoUpdate.
            powerEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 64);
            powerEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            powerEmitter.birthRate = 0;
            powerEmitter.baseSpeed = -Vector3.Forward * 7.0f;
            powerEmitter.baseSize = 100;
            powerEmitter.baseColor = p.PotSelection.Color.ToVector3();
            powerEmitter.colorVariation = Vector3.Zero;
            powerEmitter.gravity = Vector3.Zero;
            powerEmitter.lifespan = 0.4f;
            powerEmitter.linearSizeVariation = 60;
            powerEmitter.randomColor = Vector3.Zero;
            powerEmitter.quadraticSizeVariation = 0;
            powerEmitter.randomOrigin = Vector3.Left * 0.125f;
            powerEmitter.randomSize = 0;
            powerEmitter.randomSpeed = new Vector3(1.0f, 0.0f, 3.0f);
            powerEmitter.Motion.Translation = Vector3.Up * 0.4f;
            rotatedNode.addElement(powerEmitter);


            trailEmitter = new ParticleEmitter(TextureManager.Textures["Spark"], 64);
            trailEmitter.birthRate = 0;
            trailEmitter.baseSpeed = Vector3.Zero;
            trailEmitter.baseSize = 10;
            // Blends the player colour 60% toward white; for example, a colour of (1, 0, 0) gives
            // (1, 0.6, 0.6).
            trailEmitter.baseColor = Vector3.Lerp(p.PotSelection.Color.ToVector3(), Vector3.One, 0.6f);
            trailEmitter.colorVariation = new Vector3(-2.2f);
            trailEmitter.gravity = Vector3.Zero;
            trailEmitter.lifespan = 0.35f;
            trailEmitter.linearSizeVariation = 300;
            trailEmitter.randomOrigin = new Vector3(0.18f, 0, 0.18f);
            trailEmitter.randomColor = new Vector3(0.2f);
            trailEmitter.quadraticSizeVariation = 0;
            trailEmitter.randomSize = 10;
            trailEmitter.randomSpeed = Vector3.Zero;
            trailEmitter.WorldTransform = true;
            trailEmitter.Motion.Translation = Vector3.Up * 0.2f;
            // The trail sits on the unrotated node, and its birthRate is switched between 0 and 60
            // by pot speed in DoUpdate.
            addElement(trailEmitter);

            currentAngle = PotOrientation;
        }

        void OnCollision(Pot pot, Pot otherPot)
        {
            // Recording the time lets DoUpdate end the non-looping hit animation after 1000 timer
            // units.
            lastPotHitAnimation = pot.Stage.Timer.TotalTime;
            avatarMesh.StartAnimation(hitAnim, false, 0, false);
        }

        void OnFall(Pot pot)
        {
            // Loops the lose animation until OnRespawn or the hit timeout replaces it.
            avatarMesh.StartAnimation(loseAnim, true, 0, false);
        }

        void OnRespawn(Pot pot)
        {
            avatarMesh.StartAnimation(standAnim, true, 0, false);
        }

        /// <summary>
        /// Shared setup for the status emitters: the texture name is also the texture key, with
        /// capacity 40, no motion, placed 1.8 above the pot. DoUpdate overwrites birthRate, the X
        /// and Z position and baseSize each frame.
        /// </summary>
        private ParticleEmitter createParticleEffect(string texture)
        {
            ParticleEmitter particleEmitter = new ParticleEmitter(TextureManager.Textures[texture], 40);
            particleEmitter.birthRate = 0;
            particleEmitter.baseSpeed = Vector3.Zero;
            particleEmitter.baseSize = 200;
            particleEmitter.baseColor = Vector3.One;
            particleEmitter.colorVariation = Vector3.Zero;
            particleEmitter.gravity = Vector3.Zero;
            particleEmitter.lifespan = 0.5f;
            particleEmitter.linearSizeVariation = 75;
            particleEmitter.randomColor = Vector3.Zero;
            particleEmitter.quadraticSizeVariation = 0;
            particleEmitter.randomOrigin = Vector3.Zero;
            particleEmitter.randomSize = 0;
            particleEmitter.randomSpeed = Vector3.Zero;
            particleEmitter.Mesh.Shader = ShaderManager.Shaders["PowerUpParticle"];
            particleEmitter.Motion.Translation = new Vector3(0, 1.8f, 0);
            return particleEmitter;
        }

        private void OnUsePower(Pot p, Microsoft.Xna.Framework.Vector2 direction)
        {
            // The direction (x, y) is turned into (y, -x) before taking its angle, matching
            // PotOrientation, so powerAngle and currentAngle share one reference.
            powerAngle = GameMath.VectorAngle(new Vector2(direction.Y, -direction.X));
            for (int i = 0; i < 32; i++)
                powerEmitter.Emit();
            // Power use reuses the collision hit animation and its 1000-unit timeout.
            lastPotHitAnimation = pot.Stage.Timer.TotalTime;
            avatarMesh.StartAnimation(hitAnim, false, 0, false);
        }

        private float PotOrientation
        {
            get
            {
                return GameMath.VectorAngle(new Vector2(pot.Orientation.Y, -pot.Orientation.X));
            }
        }

        protected override void DoUpdate()
        {
            // Once more than 1000 timer units have passed since the last hit or power use, the
            // looping animation returns: stand if the pot is alive, lose otherwise.
            if (avatarMesh.CurrentColladaAnimation == hitAnim && pot.Stage.Timer.TotalTime > lastPotHitAnimation + 1000)
            {
                avatarMesh.StartAnimation(pot.IsAlive ? standAnim : loseAnim, true, 0, false);
            }

            motion.Translation = pot.WorldPosition;

            // Moves currentAngle toward the pot's heading with factor 0.1, scaled by the last
            // frame's duration.
            currentAngle = GameMath.AngleDamping(currentAngle, PotOrientation, 0.1f,
                Timer.DefaultTimer.LastIntervalSeconds);

            rotatedNode.Motion.Rotation = Quaternion.CreateFromYawPitchRoll(currentAngle, 0, 0);

            // Because powerEmitter is a child of rotatedNode, which is already rotated by
            // currentAngle, rotating it by powerAngle minus currentAngle gives a net heading of
            // powerAngle. This is only done while burst particles are alive.
            if (powerEmitter.ParticleCount > 0)
            {
                powerEmitter.Motion.Rotation = Quaternion.CreateFromYawPitchRoll(powerAngle - currentAngle, 0, 0);
            }

            avatarMesh.Update();

            // The trail spawns 60 particles only while the pot is alive and moving faster than
            // 2.5; otherwise it stops spawning.
            trailEmitter.birthRate = pot.Speed.Length() > 2.5f && pot.IsAlive ? 60 : 0;

            // The list is refilled in a fixed order: freeze, speed, weight, lifeguard, frozen
            // gauge, fast gauge. That order sets the left-to-right slot of each emitter.
            emittersTemp.Clear();

            if (pot.IsFrozen)
            {
                emittersTemp.Add(frozenParticleEmitter);
            }
            else
            {
                // Emitters for inactive statuses are silenced here, since the loop below only
                // touches active ones.
                frozenParticleEmitter.birthRate = 0;
            }
            if (pot.IsExtraSpeed)
            {
                emittersTemp.Add(extraSpeedEmitter);
            }
            else
            {
                extraSpeedEmitter.birthRate = 0;
            }
            if (pot.IsExtraWeight)
            {
                emittersTemp.Add(extraWeightEmitter);
            }
            else
            {
                extraWeightEmitter.birthRate = 0;
            }
            if (pot.IsLifeGuard)
            {
                emittersTemp.Add(lifeguardEmitter);
            }
            else
            {
                lifeguardEmitter.birthRate = 0;
            }
            if (pot.IsPowerGaugeFrozen)
            {
                emittersTemp.Add(frozenPowerGaugeEmitter);
            }
            else
            {
                frozenPowerGaugeEmitter.birthRate = 0;
            }
            if (pot.IsFastPowerGauge)
            {
                emittersTemp.Add(fastPowerGaugeEmitter);
            }
            else
            {
                fastPowerGaugeEmitter.birthRate = 0;
            }

            for (int i = 0; i < emittersTemp.Count; i++)
            {
                var emitter = emittersTemp[i];
                // With several active emitters, i is spread as a fraction from 0 to 1 across the
                // range -0.2925 to 0.2925. For example, three emitters get fractions 0, 0.5 and 1,
                // so the first and last sit at the two ends. A single emitter is centred at 0. Y
                // is kept and Z is reset to 0.
                if (emittersTemp.Count > 1)
                    emitter.Motion.Translation = new Vector3(
                        GameMath.Interpolate(-0.2925f, 0.2925f, (float)i / (emittersTemp.Count - 1)), emitter.Motion.Translation.Y, 0);
                else
                    emitter.Motion.Translation = new Vector3(0, emitter.Motion.Translation.Y, 0);
                emitter.birthRate = 2;
                // Icons shrink by 30 for each extra active status, down to a minimum of 50. For
                // example, one status gives 180, three give 120, and six would give 30, which is
                // raised to 50.
                emitter.baseSize = Math.Max(50, 180 - 30 * (emittersTemp.Count - 1));
            }
            base.DoUpdate();
        }

        public override void Dispose()
        {
            // The null check and setting pot to null below make a second Dispose skip the
            // unsubscription.
            if (pot != null)
            {
                pot.OnUsePower -= OnUsePower;
                pot.OnFall -= OnFall;
                pot.OnCollision -= OnCollision;
                pot.OnRespawn -= OnRespawn;
            }
            pot = null;
            base.Dispose();
        }
    }
}
