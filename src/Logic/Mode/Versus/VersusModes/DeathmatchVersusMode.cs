/*
 * Scores a deathmatch versus game, where each pot that falls off the stage costs or earns one
 * point. StageLoaded subscribes to the stage's fall event, and OnPotFall either credits the last
 * pot that touched the fallen one or charges the fallen pot itself.
 */
using Barrage.Language;
using Barrage.Global;

namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
    class DeathmatchVersusMode:VersusGameModeData
    {
        public DeathmatchVersusMode(VersusGameData data)
            : base(data)
        {
        }

        public override void StageLoaded(Stage stage)
        {
            stage.OnPotFall += OnPotFall;
        }

        public override string ModeDescription
        {
            get { return LanguageManager.Texts["DEATHMATCH_INTRODUCTION"]; }
        }

        public override string ModeShortDescription
        {
            get { return LanguageManager.Texts["DEATHMATCH_SHORT_INTRODUCTION"]; }
        }

        public override string ModeTitle
        {
            get { return LanguageManager.Texts["DEATHMATCH_TITLE"]; }
        }

        void OnPotFall(Stage s, Pot p)
        {
            Pot killer = p.LastTouchedPot;
            // The last toucher gets the point only if it touched recently. With no toucher, or
            // more than GameGlobals.MaxTouchTime since LastTouchedPotTime, the fall counts as
            // self-inflicted and costs a point.
            if (killer == null || s.Timer.TotalTime - p.LastTouchedPotTime > GameGlobals.MaxTouchTime)
            {
                //auto-kill
                versusData.Scores.Scores[p.Id].AddScore(-1);
            }
            else
            {
                //someone killed him
                versusData.Scores.Scores[killer.Id].AddScore(1);
            }
        }
    }
}
