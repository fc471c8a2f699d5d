/*
 * Builds and drives the 3D scene for one match on a Stage: it sets up the game camera and an
 * inverted camera wrapped around it, a light and background taken from a randomly chosen
 * BackgroundData, ground, belt, shadow and gauge items, one PotItem per pot, and the items and
 * sounds for the active game mode. The constructor does all setup and subscribes handlers to
 * stage, versus-mode and arcade events. Nearly every handler only restarts one audio object, so
 * each audio field must be created before its event can fire. Render then hides the ground-level
 * items whenever the inverted camera is the active one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BarrageGameUtils;
using Barrage;
using Barrage.Elements;
using Barrage.Meshes;
using AvatarBump.Items.Game;
using AvatarBump.Logic.Mode.Arcade;
using AvatarBump.Logic;
using Barrage.Global;
using Barrage.Shaders;
using Barrage.Swizzle;
using Barrage.Fonts;
using Barrage.Textures;
using Barrage.Audios;
using AvatarBump.Logic.Mode.Versus.VersusModes;
using AvatarBump.Logic.Mode;
using AvatarBump.Logic.Mode.Versus;

namespace AvatarBump.Scenes
{
    /// <summary>
    /// Scene whose items render a Stage, which it does not own or update itself; events raised by
    /// the stage and the mode logic reach it through the handlers subscribed in the constructor.
    /// </summary>
    class StageScene : Barrage.Scene
    {
        /// <summary>
        /// Cleared in Dispose; nothing else in this class reads it after the constructor.
        /// </summary>
        Stage stage;

        Light light;

        /// <summary>
        /// Built from gameCamera in the constructor; Render compares the active Camera to this
        /// instance to decide which items are visible.
        /// </summary>
        Barrage.Elements.Camera invertedCamera;
        Barrage.Elements.Camera gameCamera;

        GroundReflectionItem reflection;
        ShadowItem shadows;

        Item backgroundItem;

        Item beltItem;

        Item gaugesItem;

        Item groundMarkersItem;

        BackgroundData bgData;

        public Barrage.Elements.Camera InvertedCamera
        {
            get { return invertedCamera; }
        }

        public Barrage.Elements.Camera GameCamera
        {
            get { return gameCamera; }
        }

        public BackgroundData BackgroundData
        {
            get { return bgData; }
        }

        /// <summary>
        /// Write-only and forwarded to the reflection item, so it can only be set after the
        /// constructor has created that item.
        /// </summary>
        public Texture2D Reflection
        {
            set { reflection.Texture = value; }
        }

        /// <summary>
        /// The first HSV component cycles with the level: level % 20 gives 0..19, divided by 19
        /// gives 0..1. Level 25 gives 5/19, about 0.263; level 19 gives exactly 1.0 and level 20
        /// wraps back to 0. Saturation 0.2 and value 1.0 keep the resulting color close to white.
        /// </summary>
        public static void GetLightingConditions(uint level, out Vector3 desiredColor)
        {
            desiredColor = GameMath.HSVtoRGB(new Vector3((level % 20) / 19.0f, 0.2f, 1.0f)).ToVector3();
        }

        public StageScene(Stage stage)
        {
            this.stage = stage;

            // The game camera must exist before the inverted camera, because the inverted one is
            // constructed from it; it is also made the active Camera.
            gameCamera = new GameCamera(stage);
            this.Camera = gameCamera;
            this.Add(gameCamera);
            invertedCamera = new Barrage.Elements.Cameras.InvertedCamera(gameCamera);
            this.Add(invertedCamera);

            // Picked before the light and meshes, since the light color, light direction, model
            // path, lightmap and normal-map folder all come from it.
            bgData = BackgroundManager.RandomBG;

            Color c = bgData.LightColor;
            light = new Light(c);
            // Ambient is 40% of the light color, e.g. a color vector of (1.0, 0.5, 0.5) gives
            // (0.4, 0.2, 0.2), while specular uses the full color.
            light.Ambient = new Color(c.ToVector3() * 0.4f);
            light.Specular = c;
            // The light sits 100000 units out along the reverse of LightDirection. Its rotation
            // comes from a world matrix at the origin whose forward vector is that position, with
            // UnitY as up.
            light.Motion.Translation = -bgData.LightDirection * 100000.0f;
            light.Motion.Rotation = Quaternion.CreateFromRotationMatrix(Matrix.CreateWorld(Vector3.Zero, light.Motion.Translation, Vector3.UnitY));
            // The light is both added as an element and registered with addLight; the two calls
            // are separate steps.
            this.Add(light);
            this.addLight(light);

            beltItem = new BeltItem(stage, bgData);
            this.Add(beltItem);

            // Every mesh gets the "Background" shader. Every material gets fixed white ambient and
            // diffuse colors plus two extra textures: the shared lightmap and a normal map named
            // ModelFolder + "N_" + index. The index restarts at 0 for each mesh, so the first
            // material of every mesh loads N_0, the second N_1, and so on.
            List<XMesh> meshes = XMesh.LoadMeshes(bgData.ModelPath);
            backgroundItem = new Item();
            foreach (XMesh m in meshes)
            {
                m.Shader = Barrage.Shaders.ShaderManager.Shaders["Background"];
                int normalMapIndex = 0;
                foreach (Material mat in m.Materials)
                {
                    mat.Ambient = Color.White;
                    mat.Diffuse = Color.White;
                    mat.Specular = new Color(160, 160, 160);
                    mat.Shininess = 25.0f;
                    mat.Textures.Add(TextureManager.LoadTexture(bgData.LightmapPath, true));
                    mat.Textures.Add(TextureManager.LoadTexture(bgData.ModelFolder + "N_" + GameMath.IntToString(normalMapIndex++), true));
                }
                backgroundItem.addMesh(m);
            }
            this.Add(backgroundItem);

            groundMarkersItem = new GroundMarkersItem();
            this.Add(groundMarkersItem);

            reflection = new GroundReflectionItem();
            this.Add(reflection);

            // Only Fox, Bomb, Tag and Rambo get a marker item here; Catcher, Loot and every
            // non-versus mode add nothing in this switch.
            switch (GameManager.GameMode)
            {
                case GameMode.Versus:
                    // In Versus mode CurrentGame is expected to be a VersusGameData; the `as` cast
                    // yields null otherwise, and reading VersusMode on null throws.
                    VersusGameData vgd = GameManager.CurrentGame as VersusGameData;
                    switch (vgd.VersusMode)
                    {
                        case VersusGameMode.Fox:
                            this.Add(new FoxMarkerItem());
                            break;
                        case VersusGameMode.Bomb:
                            this.Add(new BombMarkerItem());
                            break;
                        case VersusGameMode.Tag:
                            this.Add(new TagMarkerItem());
                            break;
                        case VersusGameMode.Rambo:
                            this.Add(new RamboMarkerItem());
                            break;
                    }
                    break;
            }

            shadows = new ShadowItem(stage);
            this.Add(shadows);

            gaugesItem = new PowerGaugesItem(stage);
            this.Add(gaugesItem);

            // Covers only the pots present now; pots added later get their PotItem through
            // OnPotAdded, subscribed just below.
            foreach (Pot p in stage.Pots)
            {
                this.Add(new PotItem(p));
            }

            this.Add(new PowerUpItem(stage));

            stage.OnPotAdded += new Stage.PotHandler(OnPotAdded);

            // Creates the mode-specific items and sounds and subscribes the mode's events. Audio
            // fields for the other modes stay null, which is harmless only because their handlers
            // are never subscribed. ModeData is expected to be the class matching VersusMode, or
            // the cast gives null and the subscription throws.
            switch (GameManager.GameMode)
            {
                case GameMode.Versus:
                    VersusGameData versusData = GameManager.CurrentGame as VersusGameData;
                    switch (versusData.VersusMode)
                    {
                        case VersusGameMode.Fox:
                            FoxVersusMode foxMode = versusData.ModeData as FoxVersusMode;
                            this.Add(new FoxItem(foxMode.FoxItem));
                            foxTakeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["CrowdCheer"]);
                            foxLoseAudio = new SimpleAudio(SoundEffectManager.SoundEffects["CrowdOh"]);
                            foxMode.OnPassFox += new FoxVersusMode.PassFoxHandler(foxMode_OnPassFox);
                            foxMode.OnFoxLost += new FoxVersusMode.PassFoxHandler(foxMode_OnFoxLost);
                            break;
                        case VersusGameMode.Bomb:
                            BombVersusMode bombMode = versusData.ModeData as BombVersusMode;
                            this.Add(new BombSmokeItem());
                            bombHissAudio = new SimpleAudio(SoundEffectManager.SoundEffects["BombHiss"]);
                            bombSplodeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["BombSplode"]);
                            bombMode.OnPassBomb += new BombVersusMode.PassBombHandler(bombMode_OnPassBomb);
                            bombMode.OnBombExploded += new BombVersusMode.PassBombHandler(bombMode_OnBombExploded);
                            break;
                        case VersusGameMode.Catcher:
                            CatcherVersusMode catcherMode = versusData.ModeData as CatcherVersusMode;
                            this.Add(new CatcherItem(catcherMode.CatcherItem));
                            catcherAudio = new PooledAudio(SoundEffectManager.SoundEffects["Coin"], 2);
                            catcherLoseAudio = new PooledAudio(SoundEffectManager.SoundEffects["CoinLost"], 2);
                            catcherMode.OnGetPoints += new CatcherVersusMode.CatcherHandler(catcherMode_OnGetPoints);
                            catcherMode.OnLosePoints += new CatcherVersusMode.CatcherHandler(catcherMode_OnLosePoints);
                            break;
                        case VersusGameMode.Tag:
                            TagVersusMode tagMode = versusData.ModeData as TagVersusMode;
                            tagAudio = new SimpleAudio(SoundEffectManager.SoundEffects["Tag"]);
                            tagMode.OnPassTag += new TagVersusMode.PassTagHandler(tagMode_OnPassTag);
                            break;
                        case VersusGameMode.Rambo:
                            RamboVersusMode ramboMode = versusData.ModeData as RamboVersusMode;
                            // Rambo reuses the tag sound and the tag handler, which works because
                            // PassRamboHandler is accepted with the same single Pot parameter.
                            tagAudio = new SimpleAudio(SoundEffectManager.SoundEffects["Tag"]);
                            ramboMode.OnPassRambo += new RamboVersusMode.PassRamboHandler(tagMode_OnPassTag);
                            break;
                        case VersusGameMode.Loot:
                            // Loot reuses the catcher coin sounds and the catcher handlers for its
                            // gain and loss events.
                            LootVersusMode lootMode = versusData.ModeData as LootVersusMode;
                            this.Add(new LootItem(stage));
                            catcherAudio = new PooledAudio(SoundEffectManager.SoundEffects["Coin"], 2);
                            catcherLoseAudio = new PooledAudio(SoundEffectManager.SoundEffects["CoinLost"], 2);
                            lootMode.OnGetPoints += new LootVersusMode.LootHandler(catcherMode_OnGetPoints);
                            lootMode.OnLosePoints += new LootVersusMode.LootHandler(catcherMode_OnLosePoints);
                            break;
                    }
                    break;
                case GameMode.ArcadeSolo:
                case GameMode.ArcadeCoop:
                    ArcadeGameData arcadeData = GameManager.CurrentGame as ArcadeGameData;
                    arcadeData.OnExtraLife += new ArcadeGameData.ExtraLifeHandler(arcadeData_OnExtraLife);
                    // Arcade solo and coop share the same extra-life subscription and item;
                    // extraLifeAudio, which the handler plays, is only created further down,
                    // before any frame runs.
                    this.Add(new ArcadeExtraLifeItem(arcadeData.ExtraLifeItem));
                    break;
            }

            this.Add(new PotParticlesItem(stage, bgData.LightColor));

            // Sounds used by every mode. All of them are created before the stage events below are
            // subscribed, so these handlers never see a null field.
            potCollisionAudio = new GroupedAudio();
            potCollisionAudio.AddAudio(SoundEffectManager.SoundEffects["PotHit1"]);
            potCollisionAudio.AddAudio(SoundEffectManager.SoundEffects["PotHit2"]);
            potCollisionAudio.AddAudio(SoundEffectManager.SoundEffects["PotHit3"]);
            potCollisionAudio.AddAudio(SoundEffectManager.SoundEffects["PotHit4"]);
            potFallAudio = new GroupedAudio();
            potFallAudio.AddAudio(SoundEffectManager.SoundEffects["PotInBelt"]);
            potFallAudio.AddAudio(SoundEffectManager.SoundEffects["PotInBelt2"]);
            potSlideAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PotSlide"]);
            powerUpEarthquakeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupEarthquake"]);
            powerUpExtraSpeedAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerUpExtraSpeed"]);
            powerUpExtraWeightAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupExtraWeight"]);
            powerUpFillPowerGaugeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupFillPowerGauge"]);
            powerUpFreezePowerGaugeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupFreezePowerGauge"]);
            powerUpGlobalPushInwardAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupGlobalPushInward"]);
            powerUpLifeguard = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupLifeguard"]);
            powerUpFreezeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupFreeze"]);
            powerUpShockwaveAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupShockwave"]);
            powerUpAppearAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupAppear"]);
            powerUpFadeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["PowerupFade"]);
            extraLifeAudio = new SimpleAudio(SoundEffectManager.SoundEffects["ExtraLife"]);
            stage.OnPotUsePower += new Stage.PotPowerHandler(stage_OnPotUsePower);
            stage.OnPotCollision += new Stage.PotCollisionHandler(stage_OnPotCollision);
            stage.OnPotFall += new Stage.PotHandler(stage_OnPotFall);
            stage.OnPotLifeguardUsed += new Stage.PotHandler(stage_OnPotLifeguardUsed);
            stage.OnPowerUp += new Stage.PowerUpHandler(stage_OnPowerUp);
            stage.OnPowerUpSpawn += new Stage.PowerUpSpawnHandler(stage_OnPowerUpSpawn);
            stage.OnPowerUpRemove += new Stage.PowerUpRemoveHandler(stage_OnPowerUpRemove);
            stage.OnDummyItemAdded += new Stage.DummyItemHandler(stage_OnDummyItemAdded);
            stage.OnDummyItemRemoved += new Stage.DummyItemRemoveHandler(stage_OnDummyItemRemoved);
        }

        PooledAudio catcherAudio;
        PooledAudio catcherLoseAudio;
        void catcherMode_OnGetPoints(Pot pot)
        {
            catcherAudio.Start();
        }

        /// <summary>
        /// Stop is called before Start here and in several handlers below, so repeated events
        /// restart the sound from the beginning; handlers that only call Start skip that step.
        /// </summary>
        void catcherMode_OnLosePoints(Pot pot)
        {
            catcherLoseAudio.Stop();
            catcherLoseAudio.Start();
        }

        SimpleAudio foxTakeAudio;
        SimpleAudio foxLoseAudio;

        void foxMode_OnPassFox(Pot newFox)
        {
            foxTakeAudio.Start();
        }

        void foxMode_OnFoxLost(Pot newFox)
        {
            foxLoseAudio.Start();
        }

        SimpleAudio bombHissAudio;
        SimpleAudio bombSplodeAudio;

        void bombMode_OnBombExploded(Pot newTag)
        {
            bombSplodeAudio.Stop();
            bombSplodeAudio.Start();
        }

        void bombMode_OnPassBomb(Pot newTag)
        {
            bombHissAudio.Stop();
            bombHissAudio.Start();
        }

        SimpleAudio tagAudio;

        void tagMode_OnPassTag(Pot newTag)
        {
            tagAudio.Start();
        }

        void arcadeData_OnExtraLife(Pot pot, DummyItem dummy)
        {
            extraLifeAudio.Start();
        }

        SimpleAudio powerUpAppearAudio;
        SimpleAudio powerUpFadeAudio;

        /// <summary>
        /// A dummy item that fades away unpicked plays the fade sound. A pickup plays nothing here;
        /// the arcade extra-life pickup has its own sound through arcadeData_OnExtraLife.
        /// </summary>
        void stage_OnDummyItemRemoved(Stage s, DummyItem di, bool pickedUp)
        {
            if (!pickedUp)
            {
                powerUpFadeAudio.Start();
            }
        }

        void stage_OnDummyItemAdded(Stage s, DummyItem di)
        {
            powerUpAppearAudio.Start();
        }

        /// <summary>
        /// Same rule as for dummy items: only power-ups that disappear without being picked up play
        /// the fade sound. Pickups are voiced by stage_OnPowerUp according to their type.
        /// </summary>
        void stage_OnPowerUpRemove(Stage s, PowerUp p, bool pickedUp)
        {
            if (!pickedUp)
            {
                powerUpFadeAudio.Start();
            }
        }

        void stage_OnPowerUpSpawn(Stage s, PowerUp p)
        {
            powerUpAppearAudio.Start();
        }

        SimpleAudio powerUpEarthquakeAudio;
        SimpleAudio powerUpExtraSpeedAudio;
        SimpleAudio powerUpExtraWeightAudio;
        SimpleAudio powerUpFillPowerGaugeAudio;
        SimpleAudio powerUpFreezePowerGaugeAudio;
        SimpleAudio powerUpGlobalPushInwardAudio;
        SimpleAudio powerUpLifeguard;
        SimpleAudio powerUpFreezeAudio;
        SimpleAudio powerUpShockwaveAudio;

        /// <summary>
        /// Speed is 1.0 plus a random offset: NextFloat of 0.0 gives 0.75, 0.2 gives 0.85 and 1.0
        /// gives 1.25. Repeated slides therefore do not all sound at the same pitch. The fall and
        /// collision handlers use the same formula.
        /// </summary>
        void stage_OnPotUsePower(Stage s, Pot p, Vector2 direction)
        {
            potSlideAudio.Speed = 1.0f + (GameMath.Random.NextFloat() * 0.5f - 0.25f);
            potSlideAudio.Start();
        }

        SimpleAudio extraLifeAudio;

        /// <summary>
        /// Maps each power-up type to one sound. FillPowerGauge and FastPowerGauge share a sound,
        /// as do Freeze and GlobalFreeze. Any type not listed plays nothing.
        /// </summary>
        void stage_OnPowerUp(Stage s, Pot pot, PowerUp p, PowerUpType type)
        {
            switch (type)
            {
                case PowerUpType.Earthquake:
                    powerUpEarthquakeAudio.Stop();
                    powerUpEarthquakeAudio.Start();
                    break;
                case PowerUpType.ExtraSpeed:
                    powerUpExtraSpeedAudio.Stop();
                    powerUpExtraSpeedAudio.Start();
                    break;
                case PowerUpType.ExtraWeight:
                    powerUpExtraWeightAudio.Stop();
                    powerUpExtraWeightAudio.Start();
                    break;
                case PowerUpType.FillPowerGauge:
                case PowerUpType.FastPowerGauge:
                    powerUpFillPowerGaugeAudio.Stop();
                    powerUpFillPowerGaugeAudio.Start();
                    break;
                case PowerUpType.Freeze:
                case PowerUpType.GlobalFreeze:
                    powerUpFreezeAudio.Stop();
                    powerUpFreezeAudio.Start();
                    break;
                case PowerUpType.GlobalFreezePowerGauge:
                    powerUpFreezePowerGaugeAudio.Stop();
                    powerUpFreezePowerGaugeAudio.Start();
                    break;
                case PowerUpType.GlobalPushInward:
                    powerUpGlobalPushInwardAudio.Stop();
                    powerUpGlobalPushInwardAudio.Start();
                    break;
                case PowerUpType.Lifeguard:
                    powerUpLifeguard.Stop();
                    powerUpLifeguard.Start();
                    break;
                case PowerUpType.Shockwave:
                    powerUpShockwaveAudio.Stop();
                    powerUpShockwaveAudio.Start();
                    break;
            }
        }

        void stage_OnPotFall(Stage s, Pot p)
        {
            potFallAudio.Speed = 1.0f + (GameMath.Random.NextFloat() * 0.5f - 0.25f);
            potFallAudio.Start();
        }

        /// <summary>
        /// Using a lifeguard reuses the push-inward power-up sound, started without a Stop first.
        /// </summary>
        void stage_OnPotLifeguardUsed(Stage s, Pot p)
        {
            powerUpGlobalPushInwardAudio.Start();
        }

        GroupedAudio potCollisionAudio;

        /// <summary>
        /// Called for every pot collision the stage reports, independent of the tag-passing logic
        /// that listens to the same event.
        /// </summary>
        void stage_OnPotCollision(Stage s, Pot p1, Pot p2)
        {
            potCollisionAudio.Speed = 1.0f + (GameMath.Random.NextFloat() * 0.5f - 0.25f);
            potCollisionAudio.Start();
        }

        GroupedAudio potFallAudio;
        SimpleAudio potSlideAudio;

        /// <summary>
        /// Keeps the scene in sync with pots the stage adds after construction.
        /// </summary>
        void OnPotAdded(Stage s, Pot p)
        {
            this.Add(new PotItem(p));
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Visibility is recomputed on every render call, before base.Render draws. While the
        /// inverted camera is active, the reflection, shadows, background, belt, gauges and ground
        /// markers are hidden; with any other camera they are shown again. Items not listed here,
        /// such as pots and mode items, render for both cameras.
        /// </summary>
        public override void Render()
        {
            reflection.Visible = Camera != invertedCamera;
            shadows.Visible = Camera != invertedCamera;
            backgroundItem.Visible = Camera != invertedCamera;
            beltItem.Visible = Camera != invertedCamera;
            gaugesItem.Visible = Camera != invertedCamera;
            groundMarkersItem.Visible = Camera != invertedCamera;

            base.Render();
        }

        /// <summary>
        /// The stage reference is dropped before the base scene disposes its elements.
        /// </summary>
        public override void Dispose()
        {
            stage = null;
            base.Dispose();
        }
    }
}
