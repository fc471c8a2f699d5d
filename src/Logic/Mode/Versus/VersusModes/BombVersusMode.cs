/*
 * Bomb versus rules. After an initial interval, a random pot gets the bomb with a random fuse, and
 * touching another pot passes it on, with a 250-unit cooldown between passes. The bomb explodes
 * when the fuse runs out or when its carrier falls. Each explosion gives one point to every other
 * pot and pushes nearby living pots away, and then the next bomb is scheduled. StageLoaded
 * attaches the fall and collision handlers, while Update drives the fuse and spawning.
 */
namespace AvatarBump.Logic.Mode.Versus.VersusModes {
    class BombVersusMode : AvatarBump.Logic.Mode.Versus.VersusGameModeData {
        public delegate void PassBombHandler(Pot newTag);
        public event BombVersusMode.PassBombHandler OnPassBomb;
        public event BombVersusMode.PassBombHandler OnBombExploded;
        private Pot currentBombPot;
        private int bombTimeLeft;
        /// <summary>
        /// Starts at -250, so the pass cooldown has already expired for any time after zero.
        /// </summary>
        private long lastPass = -250;
        /// <summary>
        /// The first bomb appears once the stage timer reaches one appearance interval.
        /// </summary>
        private long nextBombAppearance = GameGlobals.BombAppearanceInterval;
        public BombVersusMode(VersusGameData data) : base(data) { }
        private void OnPotCollision(Stage s, Pot p1, Pot p2) {
            // A collision within 250 units of the last pass is ignored, so two pots in contact do
            // not swap the bomb on every frame.
            if (s.Timer.TotalTime > lastPass + 250) {
                if (p1 == currentBombPot) {
                    lastPass = s.Timer.TotalTime;
                    currentBombPot = p2;
                    if (OnPassBomb != null)
                        OnPassBomb(p2);
                } else if (p2 == currentBombPot) {
                    lastPass = s.Timer.TotalTime;
                    currentBombPot = p1;
                    if (OnPassBomb != null)
                        OnPassBomb(p1);
                }
            }
        }
        public override void StageLoaded(Stage stage) {
            stage.OnPotFall += OnPotFall;
            stage.OnPotCollision += OnPotCollision;
        }
        public override string ModeDescription {
            get {
                return Barrage.Language.LanguageManager.Texts["BOMB_INTRODUCTION"];
            }
        }
        public override string ModeShortDescription {
            get {
                return Barrage.Language.LanguageManager.Texts["BOMB_SHORT_INTRODUCTION"];
            }
        }
        public override string ModeTitle {
            get {
                return Barrage.Language.LanguageManager.Texts["BOMB_TITLE"];
            }
        }
        public Pot BombPot { get { return currentBombPot; } }
        public int BombTimeLeft { get { return bombTimeLeft; } }
        private void OnPotFall(Stage s, Pot p) {
            if (p == currentBombPot) {
                ExplodeBomb();
            }
        }
        private void ExplodeBomb() {
            if (currentBombPot != null) {
                foreach (Pot p in versusData.Stage.Pots) {
                    if (p != currentBombPot)
                        versusData.Scores.Scores[p.Id].AddScore(1);
                    if (p.IsAlive) {
                        Microsoft.Xna.Framework.Vector2 v = p.Position - currentBombPot.Position;
                        float distance = v.Length();
                        // The carrier itself, at near-zero distance, is skipped. The velocity is
                        // set rather than added, and its length is interpolated between the max
                        // and min impulses using distance divided by radius, which runs from 0 at
                        // the carrier to 1 at the edge of the radius.
                        if (distance > 0.001f && distance <= GameGlobals.Bomb_ExplodeRadius) {
                            p.Body.LinearVelocity = Barrage.Global.GameMath.VectorSetLength(v, Barrage.Global.GameMath.Interpolate(GameGlobals.Bomb_ExplodeMaxImpulse, GameGlobals.Bomb_ExplodeMinImpulse, distance / GameGlobals.Bomb_ExplodeRadius));
                        }
                    }
                }
                if (OnBombExploded != null)
                    OnBombExploded(currentBombPot);
                currentBombPot = null;
            }
            // This runs even when there was no carrier, so the next bomb is scheduled one interval
            // after this call.
            nextBombAppearance = versusData.Stage.Timer.TotalTime + GameGlobals.BombAppearanceInterval;
        }
        private void CreateBomb() {
            int index = 0;
            if (currentBombPot != null) {
                // When a carrier exists, the draw is over Count - 1 indices and moves past the
                // carrier's slot: with 4 pots and the carrier at 1, a draw of 1 becomes 2.
                index = Barrage.Global.GameMath.Random.Next(versusData.Stage.Pots.Count - 1);
                for (int i = 0; i <= index; i++) {
                    if (versusData.Stage.Pots[i] == currentBombPot) {
                        index++;
                        break;
                    }
                }
            } else
                index = Barrage.Global.GameMath.Random.Next(versusData.Stage.Pots.Count);
            currentBombPot = versusData.Stage.Pots[index];
            // A fresh fuse for the new carrier; OnPassBomb is raised for this first assignment
            // too.
            bombTimeLeft = Barrage.Global.GameMath.Random.Next(GameGlobals.BombMinExplodeTime, GameGlobals.BombMaxExplodeTime);
            if (OnPassBomb != null)
                OnPassBomb(currentBombPot);
        }
        public override void Update() {
            base.Update();
            if (currentBombPot != null) {
                // The frame interval is truncated to int before it is subtracted.
                bombTimeLeft -= (int)versusData.Stage.Timer.LastInterval;
                if (bombTimeLeft <= 0) {
                    ExplodeBomb();
                }
            } else {
                if (versusData.Stage.Timer.TotalTime >= nextBombAppearance)
                    CreateBomb();
            }
        }
    }
}
