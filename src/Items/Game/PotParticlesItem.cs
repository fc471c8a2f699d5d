/*
 * Turns stage and game-mode events into bursts of particles for a scene node. The constructor
 * subscribes to stage events, builds emitters, and hooks extra handlers only for the arcade or
 * versus submode that `GameManager` reports. Every emitter starts with birthRate 0, and each
 * handler adds a fixed number of particles through `Emit`, usually at an entity's world position
 * raised slightly on Y. `DoUpdate` is the one place a birth rate changes: it follows the stage's
 * earthquake flag. `Dispose` removes the same handlers, reading `GameManager.CurrentGame` again to
 * find the mode objects.
 */
using System.Collections.Generic;
using AvatarBump.Logic;
using Barrage.Items;
using Barrage;
using Barrage.Elements;
using Barrage.Graphics;
using Barrage.Global;
using Barrage.Splines;
using Barrage.Textures;
using Barrage.Shaders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Arcade;
using AvatarBump.Logic.Mode.Versus;
using AvatarBump.Logic.Mode.Versus.VersusModes;

namespace AvatarBump.Items.Game {
    class PotParticlesItem : Node {
        /// <summary>
        /// Kept so `DoUpdate` can read the earthquake flag and `Dispose` can unsubscribe; `Dispose`
        /// sets it to null.
        /// </summary>
        private Stage stage;
        private ParticleEmitter collisionEmitter;
        private ParticleEmitter smokeEmitter;
        private ParticleEmitter powerUpSpawnEmitter;
        /// <summary>
        /// Capacity 11 matches the constructor loop, which adds one emitter for each `PowerUpType`
        /// value from 0 to 10.
        /// </summary>
        private Dictionary<PowerUpType, ParticleEmitter> powerUpEmitters = new Dictionary<PowerUpType, ParticleEmitter>(11);
        private ParticleEmitter shockWaveEmitter;
        private ParticleEmitter earthQuakeEmitter;
        /// <summary>
        /// Created only in ArcadeSolo and ArcadeCoop. In every other mode it stays null, and
        /// `OnExtraLife` checks for that.
        /// </summary>
        private ParticleEmitter extraLifeEmitter;
        private ParticleEmitter tagPassedEmitter;
        private ParticleEmitter bombPassedEmitter;
        private ParticleEmitter bombExplodedEmitter;
        /// <summary>
        /// Shared by the Catcher and Loot versus modes. Both assign it and both route their
        /// `OnGetPoints` events to the same handler.
        /// </summary>
        private ParticleEmitter catcherItemPickedUpEmitter;
        private ParticleEmitter pushInwardEmitter;

        /// <summary>
        /// Stage handlers are attached before the emitters exist. Mode handlers are attached right
        /// after their emitter is built, so each handler that runs finds its emitter in place.
        /// `lightColor` is used only to tint the earthquake particles.
        /// </summary>
        public PotParticlesItem(Stage stage, Color lightColor) {
            this.stage = stage;
            stage.OnPotCollision += OnPotCollision;
            stage.OnPotFall += OnPotFall;
            stage.OnPowerUpSpawn += OnPowerUpSpawn;
            stage.OnPowerUpRemove += OnPowerUpRemove;
            stage.OnPowerUp += OnPowerUp;
            stage.OnDummyItemRemoved += OnDummyItemRemoved;
            stage.OnDummyItemAdded += OnDummyItemAdded;

            // Orange sparks for pot collisions. The count argument is 512, while each collision
            // emits 64. No shader is assigned, unlike most emitters below.
            collisionEmitter = new ParticleEmitter(TextureManager.Textures["Spark"], 512);
            collisionEmitter.birthRate = 0;
            collisionEmitter.baseSpeed = Vector3.Zero;
            collisionEmitter.baseSize = 80;
            collisionEmitter.baseColor = new Vector3(1.0f, 0.4f, 0.0f);
            collisionEmitter.randomColor = new Vector3(0.2f, 0.2f, 0.0f);
            collisionEmitter.colorVariation = Vector3.One;
            collisionEmitter.gravity = Vector3.Zero;
            collisionEmitter.lifespan = 0.4f;
            collisionEmitter.linearSizeVariation = -200.0f;
            collisionEmitter.quadraticSizeVariation = 0.0f;
            collisionEmitter.randomOrigin = Vector3.Zero;
            collisionEmitter.randomSize = 0;
            collisionEmitter.randomSpeed = new Vector3(5, 0, 5);
            addElement(collisionEmitter);

            // Smoke for a falling pot. It gets the AlphaParticle shader and a slight upward base
            // speed.
            smokeEmitter = new ParticleEmitter(TextureManager.Textures["Smoke"], 256);
            smokeEmitter.birthRate = 0;
            smokeEmitter.baseSpeed = Vector3.Up * 0.5f;
            smokeEmitter.baseSize = 200;
            smokeEmitter.baseColor = new Vector3(1.0f);
            smokeEmitter.randomColor = new Vector3(0.1f);
            smokeEmitter.gravity = Vector3.Zero;
            smokeEmitter.lifespan = 0.7f;
            smokeEmitter.linearSizeVariation = -150.0f;
            smokeEmitter.randomSize = 20;
            smokeEmitter.randomSpeed = new Vector3(3, 0, 3);
            smokeEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            addElement(smokeEmitter);

            // Stars shared by power-up spawn and removal and by dummy-item add and removal, all
            // routed through `OnEntitySpawn`.
            powerUpSpawnEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 256);
            powerUpSpawnEmitter.birthRate = 0;
            powerUpSpawnEmitter.baseSpeed = Vector3.Zero;
            powerUpSpawnEmitter.baseSize = 80;
            powerUpSpawnEmitter.baseColor = Vector3.One;
            powerUpSpawnEmitter.randomColor = Vector3.Zero;
            powerUpSpawnEmitter.colorVariation = Vector3.Zero;
            powerUpSpawnEmitter.gravity = Vector3.Zero;
            powerUpSpawnEmitter.lifespan = 0.4f;
            powerUpSpawnEmitter.linearSizeVariation = -200;
            powerUpSpawnEmitter.quadraticSizeVariation = 0.0f;
            powerUpSpawnEmitter.randomOrigin = Vector3.Zero;
            powerUpSpawnEmitter.randomSize = 0;
            powerUpSpawnEmitter.randomSpeed = new Vector3(3, 0, 3);
            powerUpSpawnEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            addElement(powerUpSpawnEmitter);

            // Fed only by `DoUpdate`, never by `Emit`. The 5.25 random origin on X and Z spreads
            // particles over the area. Base colour is the light colour scaled by 0.8, so a white
            // light (1,1,1) gives (0.8,0.8,0.8).
            earthQuakeEmitter = new ParticleEmitter(TextureManager.Textures["Splash"], 256);
            earthQuakeEmitter.randomOrigin = new Vector3(5.25f, 0, 5.25f);
            earthQuakeEmitter.baseSize = 100;
            earthQuakeEmitter.birthRate = 0;
            earthQuakeEmitter.baseSpeed = Vector3.Up * 2.5f;
            earthQuakeEmitter.baseColor = lightColor.ToVector3() * 0.8f;
            earthQuakeEmitter.randomColor = new Vector3(0.05f);
            earthQuakeEmitter.colorVariation = new Vector3(-0.75f);
            earthQuakeEmitter.gravity = Vector3.Up * -2.0f;
            earthQuakeEmitter.lifespan = 1;
            earthQuakeEmitter.linearSizeVariation = 550;
            earthQuakeEmitter.randomSize = 0;
            earthQuakeEmitter.randomSpeed = new Vector3(1, 0, 1);
            earthQuakeEmitter.Motion.Translation = 0.2f * Vector3.Up;
            earthQuakeEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            addElement(earthQuakeEmitter);

            // Used for the Shockwave power-up. `WorldTransform` is true and the Motion translation
            // lifts the particles 0.6 up. Its settings match `pushInwardEmitter` except for base
            // colour.
            shockWaveEmitter = new ParticleEmitter(TextureManager.Textures["Splash"], 200);
            shockWaveEmitter.randomOrigin = Vector3.Zero;
            shockWaveEmitter.baseSize = 350;
            shockWaveEmitter.randomSize = 0;
            shockWaveEmitter.linearSizeVariation = 650;
            shockWaveEmitter.birthRate = 0;
            shockWaveEmitter.baseColor = new Vector3(0.15f, 0.25f, 0.55f);
            shockWaveEmitter.colorVariation = new Vector3(0.6f, 0.8f, 1.0f);
            shockWaveEmitter.randomColor = Vector3.Zero;
            shockWaveEmitter.lifespan = 0.4f;
            shockWaveEmitter.baseSpeed = new Vector3(0, 0, 0);
            shockWaveEmitter.randomSpeed = new Vector3(0, 0, 0);
            shockWaveEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            shockWaveEmitter.Motion.Translation = 0.6f * Vector3.Up;
            shockWaveEmitter.WorldTransform = true;
            addElement(shockWaveEmitter);

            // Used for the GlobalPushInward power-up. Its settings match `shockWaveEmitter` except
            // for a purple base colour.
            pushInwardEmitter = new ParticleEmitter(TextureManager.Textures["Splash"], 200);
            pushInwardEmitter.randomOrigin = Vector3.Zero;
            pushInwardEmitter.baseSize = 350;
            pushInwardEmitter.randomSize = 0;
            pushInwardEmitter.linearSizeVariation = 650;
            pushInwardEmitter.birthRate = 0;
            pushInwardEmitter.baseColor = new Vector3(0.8f, 0.05f, 0.9f);
            pushInwardEmitter.colorVariation = new Vector3(0.6f, 0.8f, 1.0f);
            pushInwardEmitter.randomColor = Vector3.Zero;
            pushInwardEmitter.lifespan = 0.4f;
            pushInwardEmitter.baseSpeed = new Vector3(0, 0, 0);
            pushInwardEmitter.randomSpeed = new Vector3(0, 0, 0);
            pushInwardEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
            pushInwardEmitter.Motion.Translation = 0.6f * Vector3.Up;
            pushInwardEmitter.WorldTransform = true;
            addElement(pushInwardEmitter);

            // Casts each index from 0 to 10 to `PowerUpType` and builds the texture key from the
            // enum name. Each of those 11 values therefore needs a texture named
            // "PowerUpParticles/" followed by its name.
            for (int i = 0; i < 11; i++) {
                ParticleEmitter pe = new ParticleEmitter(TextureManager.Textures["PowerUpParticles/" + ((PowerUpType) i).ToString()], 32);
                pe.randomOrigin = Vector3.Zero;
                pe.gravity = new Vector3(0, 0, -1.5f);
                pe.baseSize = 200;
                pe.randomSize = 50;
                pe.linearSizeVariation = 150;
                pe.birthRate = 0;
                pe.baseColor = Vector3.One;
                pe.randomColor = Vector3.Zero;
                pe.lifespan = 0.7f;
                pe.baseSpeed = new Vector3(0, 1, 0);
                pe.randomSpeed = new Vector3(6, 0, 6);
                pe.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                addElement(pe);

                // `Dictionary.Add` throws on a duplicate key, but indices 0 to 10 give distinct
                // keys here.
                powerUpEmitters.Add((PowerUpType) i, pe);
            }
            // Modes not listed here create no mode-specific emitters and attach no mode handlers,
            // so those fields stay null.
            switch (GameManager.GameMode) {
                case GameMode.ArcadeSolo:
                case GameMode.ArcadeCoop:
                    extraLifeEmitter = new ParticleEmitter(TextureManager.Textures["PowerUpParticles/ExtraLife"], 32);
                    extraLifeEmitter.randomOrigin = Vector3.Zero;
                    extraLifeEmitter.gravity = new Vector3(0, 0, -1.5f);
                    extraLifeEmitter.baseSize = 200;
                    extraLifeEmitter.randomSize = 50;
                    extraLifeEmitter.linearSizeVariation = 150;
                    extraLifeEmitter.birthRate = 0;
                    extraLifeEmitter.baseColor = Vector3.One;
                    extraLifeEmitter.randomColor = Vector3.Zero;
                    extraLifeEmitter.lifespan = 0.7f;
                    extraLifeEmitter.baseSpeed = new Vector3(0, 1, 0);
                    extraLifeEmitter.randomSpeed = new Vector3(6, 0, 6);
                    extraLifeEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                    addElement(extraLifeEmitter);

                    // Direct cast. If the current game is not an `ArcadeGameData`, it throws
                    // `InvalidCastException` instead of skipping the subscription.
                    ArcadeGameData arcadeData = (ArcadeGameData) GameManager.CurrentGame;
                    arcadeData.OnExtraLife += OnExtraLife;
                    break;
                case GameMode.Versus:
                    VersusGameData dataV = (VersusGameData) GameManager.CurrentGame;
                    // A versus submode not listed below creates nothing. The outer break still
                    // ends the mode switch.
                    switch(dataV.VersusMode) {
                        case VersusGameMode.Tag:
                            // White stars with a 0.8 lifespan. `OnPassTag` overwrites their base
                            // colour with the receiving pot's colour on every pass.
                            tagPassedEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 32);
                            tagPassedEmitter.randomOrigin = Vector3.Zero;
                            tagPassedEmitter.gravity = new Vector3(0, 0, -1.5f);
                            tagPassedEmitter.baseSize = 200;
                            tagPassedEmitter.randomSize = 50;
                            tagPassedEmitter.linearSizeVariation = 150;
                            tagPassedEmitter.birthRate = 0;
                            tagPassedEmitter.baseColor = Vector3.One;
                            tagPassedEmitter.randomColor = Vector3.Zero;
                            tagPassedEmitter.lifespan = 0.8f;
                            tagPassedEmitter.baseSpeed = new Vector3(0, 1, 0);
                            tagPassedEmitter.randomSpeed = new Vector3(6, 0, 6);
                            tagPassedEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                            addElement(tagPassedEmitter);

                            TagVersusMode tagData = (TagVersusMode) dataV.ModeData;
                            tagData.OnPassTag += OnPassTag;
                            break;
                        case VersusGameMode.Catcher:
                            catcherItemPickedUpEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 32);
                            catcherItemPickedUpEmitter.randomOrigin = Vector3.Zero;
                            catcherItemPickedUpEmitter.gravity = new Vector3(0, 0, -1.5f);
                            catcherItemPickedUpEmitter.baseSize = 200;
                            catcherItemPickedUpEmitter.randomSize = 50;
                            catcherItemPickedUpEmitter.linearSizeVariation = 150;
                            catcherItemPickedUpEmitter.birthRate = 0;
                            catcherItemPickedUpEmitter.baseColor = Vector3.One;
                            catcherItemPickedUpEmitter.randomColor = Vector3.Zero;
                            catcherItemPickedUpEmitter.lifespan = 0.8f;
                            catcherItemPickedUpEmitter.baseSpeed = new Vector3(0, 1, 0);
                            catcherItemPickedUpEmitter.randomSpeed = new Vector3(6, 0, 6);
                            catcherItemPickedUpEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                            addElement(catcherItemPickedUpEmitter);

                            // The direct cast assumes `ModeData` is a `CatcherVersusMode` whenever
                            // `VersusMode` is Catcher.
                            CatcherVersusMode catcherData = (CatcherVersusMode) dataV.ModeData;
                            catcherData.OnGetPoints += OnGetPoints;
                            break;
                        case VersusGameMode.Loot:
                            // Loot builds the same emitter as Catcher into the same field, so
                            // `OnGetPoints` serves both modes unchanged.
                            catcherItemPickedUpEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 32);
                            catcherItemPickedUpEmitter.randomOrigin = Vector3.Zero;
                            catcherItemPickedUpEmitter.gravity = new Vector3(0, 0, -1.5f);
                            catcherItemPickedUpEmitter.baseSize = 200;
                            catcherItemPickedUpEmitter.randomSize = 50;
                            catcherItemPickedUpEmitter.linearSizeVariation = 150;
                            catcherItemPickedUpEmitter.birthRate = 0;
                            catcherItemPickedUpEmitter.baseColor = Vector3.One;
                            catcherItemPickedUpEmitter.randomColor = Vector3.Zero;
                            catcherItemPickedUpEmitter.lifespan = 0.8f;
                            catcherItemPickedUpEmitter.baseSpeed = new Vector3(0, 1, 0);
                            catcherItemPickedUpEmitter.randomSpeed = new Vector3(6, 0, 6);
                            catcherItemPickedUpEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                            addElement(catcherItemPickedUpEmitter);

                            LootVersusMode lootData = (LootVersusMode) dataV.ModeData;
                            lootData.OnGetPoints += OnGetPoints;
                            break;
                        case VersusGameMode.Bomb:
                            // Base colour is zero, and `OnPassBomb` never recolours it, so these
                            // stars stay black, unlike the tag and catcher stars.
                            bombPassedEmitter = new ParticleEmitter(TextureManager.Textures["Star"], 32);
                            bombPassedEmitter.randomOrigin = Vector3.Zero;
                            bombPassedEmitter.gravity = new Vector3(0, 0, -1.5f);
                            bombPassedEmitter.baseSize = 200;
                            bombPassedEmitter.randomSize = 50;
                            bombPassedEmitter.linearSizeVariation = 150;
                            bombPassedEmitter.birthRate = 0;
                            bombPassedEmitter.baseColor = Vector3.Zero;
                            bombPassedEmitter.randomColor = Vector3.Zero;
                            bombPassedEmitter.lifespan = 0.8f;
                            bombPassedEmitter.baseSpeed = new Vector3(0, 1, 0);
                            bombPassedEmitter.randomSpeed = new Vector3(6, 0, 6);
                            bombPassedEmitter.Mesh.Shader = ShaderManager.Shaders["AlphaParticle"];
                            addElement(bombPassedEmitter);

                            // Fire for the explosion. Its colour variation is negative, and no
                            // shader is assigned.
                            bombExplodedEmitter = new ParticleEmitter(TextureManager.Textures["Fire"], 256);
                            bombExplodedEmitter.birthRate = 0;
                            bombExplodedEmitter.baseSpeed = 0.5f * Vector3.Up;
                            bombExplodedEmitter.baseSize = 300;
                            bombExplodedEmitter.baseColor = Vector3.One;
                            bombExplodedEmitter.randomColor = new Vector3(0.1f);
                            bombExplodedEmitter.colorVariation = new Vector3(-1.25f);
                            bombExplodedEmitter.gravity = Vector3.Zero;
                            bombExplodedEmitter.lifespan = 0.8f;
                            bombExplodedEmitter.linearSizeVariation = 175;
                            bombExplodedEmitter.randomSize = 50;
                            bombExplodedEmitter.randomSpeed = new Vector3(3, 1, 3);
                            addElement(bombExplodedEmitter);

                            // Two handlers are attached here, and `Dispose` removes both.
                            BombVersusMode bombData = (BombVersusMode) dataV.ModeData;
                            bombData.OnPassBomb += OnPassBomb;
                            bombData.OnBombExploded += OnExplodeBomb;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Emits 32 fire particles just above the exploding pot. It is attached only in Bomb mode,
        /// where `bombExplodedEmitter` has been built.
        /// </summary>
        private void OnExplodeBomb(Pot pot) {
            for(int i = 0; i < 32; i++) {
                bombExplodedEmitter.Emit(pot.WorldPosition + new Vector3(0, 0.1f, 0));
            }
        }

        /// <summary>
        /// Particles appear at the picked-up item's position, not the pot's. The pot argument is
        /// unused.
        /// </summary>
        private void OnExtraLife(Pot pot, DummyItem item) {
            if(extraLifeEmitter != null) {
                for(int i = 0; i < 8; i++) {
                    extraLifeEmitter.Emit(item.WorldPosition + new Vector3(0, 0.2f, 0));
                }
            }
        }

        /// <summary>
        /// Sets the shared emitter's base colour to the scoring pot's selection colour before
        /// emitting 16 particles. The colour then stays set until the next call.
        /// </summary>
        private void OnGetPoints(Pot pot) {
            if(catcherItemPickedUpEmitter != null) {
                catcherItemPickedUpEmitter.baseColor = pot.PotSelection.Color.ToVector3();
                for(int i = 0; i < 16; i++) {
                    catcherItemPickedUpEmitter.Emit(pot.WorldPosition + new Vector3(0, 0.2f, 0));
                }
            }
        }

        /// <summary>
        /// Same pattern as `OnGetPoints`: tint with the new tagged pot's colour, then emit 16 stars
        /// above it.
        /// </summary>
        private void OnPassTag(Pot pot) {
            if(tagPassedEmitter != null) {
                tagPassedEmitter.baseColor = pot.PotSelection.Color.ToVector3();
                for(int i = 0; i < 16; i++) {
                    tagPassedEmitter.Emit(pot.WorldPosition + new Vector3(0, 0.2f, 0));
                }
            }
        }

        /// <summary>
        /// Emits 16 black stars above the pot that now holds the bomb. It does not change colour.
        /// </summary>
        private void OnPassBomb(Pot pot) {
            if(bombPassedEmitter != null) {
                for(int i = 0; i < 16; i++) {
                    bombPassedEmitter.Emit(pot.WorldPosition + new Vector3(0, 0.2f, 0));
                }
            }
        }

        /// <summary>
        /// Adding a dummy item gives the same star burst as a power-up spawn.
        /// </summary>
        void OnDummyItemAdded(Stage s, DummyItem di) {
            OnEntitySpawn(s, di);
        }

        /// <summary>
        /// Removal uses the same burst as adding, whether or not the item was picked up. The flag
        /// is ignored.
        /// </summary>
        void OnDummyItemRemoved(Stage s, DummyItem di, bool pickedUp) {
            OnEntitySpawn(s, di);
        }

        /// <summary>
        /// `TryGetValue` makes the icon burst optional: a type with no emitter skips it and still
        /// goes through the switch below. The icon burst is placed at the power-up, while the
        /// shockwave rings are centred on the pot.
        /// </summary>
        void OnPowerUp(Stage s, Pot pot, PowerUp p, PowerUpType type) {
            ParticleEmitter emitter;
            if(powerUpEmitters.TryGetValue(type, out emitter)) {
                for(int i = 0; i < 8; i++) {
                    emitter.Emit(p.WorldPosition + new Vector3(0, 0.2f, 0));
                }
            }
            // Shockwave emits three rings of 48 points each, 144 particles in all. The inner ring
            // starts at the current time, the middle one 0.2 later and the outer one 0.4 later, so
            // the wave appears to spread. Radii alternate by index parity, giving a jagged edge:
            // 1.575 or 2.025, then 2.7 or 3.15, then 3.825 or 4.275.
            switch (type) {
                case PowerUpType.Shockwave: {
                    // The timer is read once so all three rings share one base time. The
                    // two-argument `Emit` overload takes that start time.
                    float time = Timer.DefaultTimer.TotalTimeSeconds;
                    Vector3 pos = pot.WorldPosition;
                    for (int i = 0; i < 48; i++) {
                        // `vel` holds a position offset on the XZ plane, not a velocity. For
                        // example, i = 1 gives an angle of 2π/48 (7.5°) and radius 4.5 × 0.45 =
                        // 2.025.
                        Vector2 vel = GameMath.VectorFromAngle(i * MathHelper.TwoPi / 48, 4.5f * (i % 2 == 0 ? 0.35f : 0.45f));
                        shockWaveEmitter.Emit(time, pos + new Vector3(vel.X, 0, vel.Y));
                        // The middle ring is rotated half a step, by (i + 0.5) × 2π/48, so its
                        // points sit between the inner ring's points. For i = 1 the angle is
                        // 11.25° and the radius is 3.15.
                        vel = GameMath.VectorFromAngle((i + 0.5f) * MathHelper.TwoPi / 48, 4.5f * (i % 2 == 0 ? 0.6f : 0.7f));
                        shockWaveEmitter.Emit(time + 0.2f, pos + new Vector3(vel.X, 0, vel.Y));
                        vel = GameMath.VectorFromAngle(i * MathHelper.TwoPi / 48, 4.5f * (i % 2 == 0 ? 0.85f : 0.95f));
                        shockWaveEmitter.Emit(time + 0.4f, pos + new Vector3(vel.X, 0, vel.Y));
                    }
                    break;
                }
                // Twelve spokes of 8 points give 96 particles. They are placed around the
                // coordinate origin with no pot or stage position added.
                case PowerUpType.GlobalPushInward: {
                    float time = Timer.DefaultTimer.TotalTimeSeconds;
                    for (int i = 0; i < 12; i++) {
                        for (int j = 0; j < 8; j++) {
                            // The radius grows with j: j = 0 gives 4.2 × 1/8 = 0.525 and j = 7
                            // gives 4.2.
                            Vector2 vel = GameMath.VectorFromAngle(i * MathHelper.TwoPi / 12, 4.2f * (j + 1) / 8);
                            // The delay 0.075 × (8 − j) is largest for inner points: j = 0 waits
                            // 0.6 while j = 7 waits 0.075. Outer points appear first, so the
                            // pattern moves inward.
                            pushInwardEmitter.Emit(time + 0.075f * (8 - j), new Vector3(vel.X, 0, vel.Y));
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Takes `Entity` so power-ups and dummy items can share the burst. It emits 64 stars 0.1
        /// above the entity. The stage argument is unused.
        /// </summary>
        void OnEntitySpawn(Stage s, Entity e) {
            for(int i = 0; i < 64; i++) {
                powerUpSpawnEmitter.Emit(e.WorldPosition + new Vector3(0, 0.1f, 0));
            }
        }

        /// <summary>
        /// A spawn and a removal both call this, so one star burst marks each.
        /// </summary>
        void OnPowerUpSpawn(Stage s, PowerUp p) {
            OnEntitySpawn(s, p);
        }

        void OnPowerUpRemove(Stage s, PowerUp p, bool pickedUp) {
            OnEntitySpawn(s, p);
        }

        /// <summary>
        /// Emits 64 smoke particles 0.1 above where the pot is when the fall event fires.
        /// </summary>
        void OnPotFall(Stage s, Pot p) {
            for(int i = 0; i < 64; i++) {
                smokeEmitter.Emit(p.WorldPosition + new Vector3(0, 0.1f, 0));
            }
        }

        /// <summary>
        /// The sparks are centred between the two pots. For example, pots at (0,0,0) and (2,0,0)
        /// give (1, 0.1, 0).
        /// </summary>
        void OnPotCollision(Stage s, Pot p1, Pot p2) {
            for(int i = 0; i < 64; i++) {
                collisionEmitter.Emit((p1.WorldPosition + p2.WorldPosition) * 0.5f + new Vector3(0, 0.1f, 0));
            }
        }

        protected override void DoUpdate() {
            // Set on every update rather than once, so emission starts and stops with the stage
            // flag: 250 during an earthquake, 0 otherwise. It is set before the base update runs.
            earthQuakeEmitter.birthRate = stage.IsEarthQuakeGoingOn ? 250 : 0;
            base.DoUpdate();
        }

        public override void Dispose() {
            // Clearing `stage` at the end of this block makes a second `Dispose` call skip the
            // stage unsubscriptions.
            if (stage != null) {
                stage.OnPotCollision -= OnPotCollision;
                stage.OnPotFall -= OnPotFall;
                stage.OnPowerUpSpawn -= OnPowerUpSpawn;
                stage.OnPowerUpRemove -= OnPowerUpRemove;
                stage.OnPowerUp -= OnPowerUp;
                stage.OnDummyItemRemoved -= OnDummyItemRemoved;
                stage.OnDummyItemAdded -= OnDummyItemAdded;
                stage = null;
            }
            // The "as" casts give null outside the modes that subscribed, so each unsubscription
            // only happens when its subscription could have been made.
            ArcadeGameData arcadeData = GameManager.CurrentGame as ArcadeGameData;
            if(arcadeData != null) {
                arcadeData.OnExtraLife -= OnExtraLife;
            }
            VersusGameData dataV = GameManager.CurrentGame as VersusGameData;
            if(dataV != null) {
                // Each mode type is checked on its own. At most one `as` cast matches, because
                // `ModeData` is a single object.
                TagVersusMode tagData = dataV.ModeData as TagVersusMode;
                if(tagData != null) tagData.OnPassTag -= OnPassTag;
                CatcherVersusMode catcherData = dataV.ModeData as CatcherVersusMode;
                if(catcherData != null) catcherData.OnGetPoints -= OnGetPoints;
                LootVersusMode lootData = dataV.ModeData as LootVersusMode;
                if(lootData != null) lootData.OnGetPoints -= OnGetPoints;
                BombVersusMode bombData = dataV.ModeData as BombVersusMode;
                if(bombData != null) {
                    bombData.OnPassBomb -= OnPassBomb;
                    bombData.OnBombExploded -= OnExplodeBomb;
                }
            }
            // The base `Dispose` runs last, after every handler has been removed.
            base.Dispose();
        }
    }
}
