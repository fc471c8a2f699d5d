/*
 * Rambo versus rules. When the stage loads, one random pot becomes the Rambo. If the Rambo falls
 * after a recent touch, the pot that touched it becomes the Rambo; otherwise the Rambo loses a
 * point and the role moves to a random other pot. A pot that falls after a recent touch from the
 * Rambo earns the Rambo a frag, and any pot that falls with no recent touch loses a point.
 */
namespace AvatarBump.Logic.Mode.Versus.VersusModes {
    class RamboVersusMode : AvatarBump.Logic.Mode.Versus.VersusGameModeData {
        public delegate void PassRamboHandler(Pot newTag);
        public event RamboVersusMode.PassRamboHandler OnPassRambo;
        private Pot currentRamboPot;
        public RamboVersusMode(VersusGameData data) : base(data) { }
        public override void StageLoaded(Stage stage) {
            stage.OnPotFall += OnPotFall;
            int randomNumber = Barrage.Global.GameMath.Random.Next(versusData.Stage.Pots.Count);
            currentRamboPot = versusData.Stage.Pots[randomNumber];
        }
        private void OnPotFall(Stage s, Pot p) {
            Pot last = p.LastTouchedPot;
            if (p == currentRamboPot) {
                // A touch counts only if it happened within MaxTouchTime before the fall.
                if (last != null && s.Timer.TotalTime - p.LastTouchedPotTime <= GameGlobals.MaxTouchTime) {
                    currentRamboPot = last;
                    if (OnPassRambo != null)
                        OnPassRambo(currentRamboPot);
                } else {
                    int currentPotIndex = versusData.Stage.Pots.IndexOf(currentRamboPot);
                    // Picks any pot except the current one: with 3 pots and the Rambo at index 1,
                    // a draw of 1 becomes 2.
                    int nextPotIndex = Barrage.Global.GameMath.Random.Next(versusData.Stage.Pots.Count - 1);
                    if (nextPotIndex >= currentPotIndex)
                        nextPotIndex++;
                    currentRamboPot = versusData.Stage.Pots[nextPotIndex];
                    versusData.Scores.Scores[p.Id].AddScore(-1);
                }
            } else if (last != null && s.Timer.TotalTime - p.LastTouchedPotTime <= GameGlobals.MaxTouchTime) {
                // A recent touch from a non-Rambo pot changes no score.
                if (last == currentRamboPot)
                    versusData.Scores.Scores[currentRamboPot.Id].AddScore(GameGlobals.Rambo_RamboFragScore);
            } else
                versusData.Scores.Scores[p.Id].AddScore(-1);
        }
        public override string ModeDescription {
            get {
                return Barrage.Language.LanguageManager.Texts["RAMBO_INTRODUCTION"];
            }
        }
        public override string ModeShortDescription {
            get {
                return Barrage.Language.LanguageManager.Texts["RAMBO_SHORT_INTRODUCTION"];
            }
        }
        public override string ModeTitle {
            get {
                return Barrage.Language.LanguageManager.Texts["RAMBO_TITLE"];
            }
        }
        public Pot RamboPot { get { return currentRamboPot; } }
    }
}
