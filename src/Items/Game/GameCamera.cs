/*
 * Gameplay camera, reachable through a static instance that is set on construction and cleared on
 * dispose. While the stage is neither playable nor starting, it orbits the arena. Otherwise it
 * frames a bounding box around pots, dummy items and power-ups, easing its distance and look-at
 * point toward that box. It shakes during earthquakes or just after a bomb explodes. In bomb
 * versus games it listens to the mode's explosion event to time that shake and unsubscribes on
 * dispose. It can also map player pots into a GUI camera's space to test them against a screen
 * box.
 */
using System;
using Barrage.Elements;
using Barrage.Global;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBump.Items.Game {
    class GameCamera : Camera {
        /// <summary>
        /// Length of the post-explosion shake, in stage timer units.
        /// </summary>
        private const int BOMB_EXPLODE_TIME = 500;
        /// <summary>
        /// Length of the random shake offset; the same 0.15 also serves as the look-at damping
        /// factor.
        /// </summary>
        private const float EARTHQUAKE_RADIUS = 0.15f;
        private static GameCamera instance;
        public static GameCamera Instance { get { return instance; } }

        AvatarBump.Logic.Stage stage;
        Vector3 position;
        Vector3 currentLookAtPoint;
        float currentDistance;

        public void SetViewportSize(float aspectRatio) {
            float fov = MathHelper.PiOver4;
            // 45-degree vertical field of view, with the near plane at 0.1 and the far plane at
            // 10000.
            projection = Matrix.CreatePerspectiveFieldOfView(fov, aspectRatio, 0.1f, 10000);
        }

        /// <summary>
        /// Starts one shake length in the past, so at time zero the test bombExplodedTime + 500
        /// &gt; 0 is false and no shake plays.
        /// </summary>
        private long bombExplodedTime = -BOMB_EXPLODE_TIME;

        public GameCamera(AvatarBump.Logic.Stage stage) {
            instance = this;
            this.stage = stage;

            SetViewportSize(Engine.AspectRatio);
            // Only the bomb versus mode is hooked; in other modes bombExplodedTime keeps its
            // initial value.
            switch (Logic.Mode.GameManager.GameMode) {
                case Logic.Mode.GameMode.Versus:
                    Logic.Mode.Versus.VersusGameData versusData = (AvatarBump.Logic.Mode.Versus.VersusGameData)Logic.Mode.GameManager.CurrentGame;
                    switch (versusData.VersusMode) {
                        case Logic.Mode.Versus.VersusGameMode.Bomb:
                            Logic.Mode.Versus.VersusModes.BombVersusMode bombMode = (Logic.Mode.Versus.VersusModes.BombVersusMode)versusData.ModeData;
                            bombMode.OnBombExploded += OnBombExploded;
                            break;
                    }
                    break;
            }
        }

        private void OnBombExploded(Logic.Pot newTag) {
            bombExplodedTime = stage.Timer.TotalTime;
        }

        public override Vector3 Position {
            get { return position; }
        }

        protected override void DoUpdate() {
            if (!stage.IsInPlayableState && stage.StageState != Logic.StageState.Starting) {
                // Orbit view: the angle grows by 0.25 per second and 18 is passed as the orbit
                // length. The camera sits 6 units above the orbit point and looks at the point one
                // fifth of the way from the origin to it.
                Vector2 cameraPosition = GameMath.VectorFromAngle(Timer.DefaultTimer.TotalTimeSeconds * 0.25f, 18.0f);
                position = stage.WorldPosition(cameraPosition);
                motion.Matrix = Matrix.CreateLookAt(position + new Vector3(0, 6, 0), position * 0.2f, Vector3.Up);
            } else if (stage.Pots.Count > 0 || stage.DummyItems.Count > 0) {
                Vector3 min = Vector3.Zero;
                Vector3 max = Vector3.Zero;
                // The box is seeded from the first position found; seeding min and max with zero
                // would drag the box toward the origin.
                bool hasBounds = false;
                for (int i = 0; i < stage.Pots.Count; i++) {
                    Logic.Pot current = stage.Pots[i];
                    Vector3 pos = current.WorldPosition;
                    if (!hasBounds) {
                        hasBounds = true;
                        min = max = pos;
                    } else {
                        min = Vector3.Min(min, pos);
                        max = Vector3.Max(max, pos);
                    }
                }
                for (int i = 0; i < stage.DummyItems.Count; i++) {
                    Logic.DummyItem current = stage.DummyItems[i];
                    Vector3 pos = current.WorldPosition;
                    if (!hasBounds) {
                        hasBounds = true;
                        min = max = pos;
                    } else {
                        min = Vector3.Min(min, pos);
                        max = Vector3.Max(max, pos);
                    }
                }
                // Power-ups widen the box, but because of the branch condition, framing runs only
                // when at least one pot or dummy item exists.
                for (int i = 0; i < stage.PowerUps.Count; i++) {
                    Logic.PowerUp current = stage.PowerUps[i];
                    Vector3 pos = current.WorldPosition;
                    if (!hasBounds) {
                        hasBounds = true;
                        min = max = pos;
                    } else {
                        min = Vector3.Min(min, pos);
                        max = Vector3.Max(max, pos);
                    }
                }
                Vector3 center = (min + max) * 0.5f;
                // The center is pushed along Z by 5% of the current distance.
                center += new Vector3(0, 0, currentDistance * 0.05f);
                float movementLength = (max - min).Length();
                // Wider spreads pull the camera back, with 7 and 13 as the bounds: a box diagonal
                // of 8 gives 10.
                float moveDistance = GameMath.Clamp(7.0f, 13.0f, movementLength * 1.25f);
                // currentDistance is zero only before the first framed update, so the camera snaps
                // to its target once instead of easing out from zero.
                if (currentDistance == 0) {
                    currentDistance = moveDistance;
                    currentLookAtPoint = center;
                } else {
                    // Moving out (the target is farther away) uses a damping factor of 0.075, and
                    // moving in uses 0.2.
                    if (currentDistance < moveDistance)
                        currentDistance = GameMath.Damping(currentDistance, moveDistance, 0.075f, Timer.DefaultTimer.LastIntervalSeconds);
                    else
                        currentDistance = GameMath.Damping(currentDistance, moveDistance, 0.2f, Timer.DefaultTimer.LastIntervalSeconds);
                    currentLookAtPoint = GameMath.Damping(currentLookAtPoint, center, EARTHQUAKE_RADIUS, Timer.DefaultTimer.LastIntervalSeconds);
                }
                // Worked example: a look-at point of (4, 0, 0) and a distance of 10 give a camera
                // at (9, 10, 5).
                position = currentLookAtPoint + new Vector3(currentLookAtPoint.X * 0.25f,
                    currentDistance,
                    currentDistance * 0.5f);
                // The shake plays while an earthquake runs, or for 500 units after the last
                // explosion: an explosion at time 2000 shakes until 2500.
                if (stage.IsEarthQuakeGoingOn || (bombExplodedTime + BOMB_EXPLODE_TIME) > stage.Timer.TotalTime) {
                    position += GameMath.RandomVector3() * EARTHQUAKE_RADIUS;
                }
                motion.Matrix = Matrix.CreateLookAt(position,
                    currentLookAtPoint, Vector3.Up);
            }
            base.DoUpdate();
        }

        /// <summary>
        /// Projects each player pot with this camera, divides by W, unprojects the result through
        /// the GUI camera, divides again and tests it against the box. Returns true on the first
        /// pot inside; returns false at once if either W is near zero, without checking the
        /// remaining pots.
        /// </summary>
        public bool CheckGUICollision(Vector2 center, Vector2 size, Camera guiCamera) {
            foreach (Logic.Pot player in stage.Pots) {
                if (player is Logic.PlayerPot) {
                    Vector4 v1 = ProjectPoint(player.WorldPosition);
                    Vector3 v2 = new Vector3(v1.X, v1.Y, v1.Z);
                    if (Math.Abs(v1.W) <= 0.00001f)
                        return false;
                    v2 /= v1.W;
                    Vector4 v3 = guiCamera.UnprojectPoint(v2);
                    if (Math.Abs(v3.W) <= 0.00001f)
                        return false;
                    Vector3 v4 = new Vector3(v3.X, v3.Y, v3.Z);
                    v4 /= v3.W;
                    if (GameMath.InsideBox(center, size, new Vector2(v4.X, v4.Y)))
                        return true;
                }
            }
            return false;
        }

        public override void Dispose() {
            // Unsubscribes only if the current game is still a bomb versus game; afterwards
            // Instance stays null until a new camera is built.
            Logic.Mode.Versus.VersusGameData versusData = Logic.Mode.GameManager.CurrentGame as Logic.Mode.Versus.VersusGameData;
            if (versusData != null && versusData.ModeData is Logic.Mode.Versus.VersusModes.BombVersusMode)
                ((Logic.Mode.Versus.VersusModes.BombVersusMode)versusData.ModeData).OnBombExploded -= OnBombExploded;
            instance = null;
            base.Dispose();
        }
    }
}
