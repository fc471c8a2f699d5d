/*
 * Holds the per-round rules for one versus mode and builds the right mode object for a round.
 * CreateModeData turns the round's VersusGameMode into a concrete subclass, and unknown values
 * fall back to deathmatch. The default rules treat every round as timed. They end the stage once
 * the stage timer reaches the configured round duration, and they report the time left as that
 * duration minus the elapsed stage time. Subclasses supply the texts and react when a stage is
 * loaded.
 */
using AvatarBump.Logic.Mode.Versus.VersusModes;

namespace AvatarBump.Logic.Mode.Versus
{
    abstract class VersusGameModeData
    {
        public abstract string ModeDescription { get; }
        public abstract string ModeShortDescription { get; }
        public abstract string ModeTitle { get; }

        public VersusGameModeData(VersusGameData data)
        {
            versusData = data;
        }

        /// <summary>
        /// Shared round data that the mode reads the stage, its timer and the persistent config
        /// from.
        /// </summary>
        protected VersusGameData versusData;

        public virtual bool IsTimed
        {
            get
            {
                return true;
            }
        }

        public virtual void Update()
        {
            // Uses >= so the round still ends if the timer steps past the exact duration between
            // updates.
            if (versusData.Stage.Timer.TotalTime >= versusData.PersistentData.VersusConfig.RoundDuration)
                versusData.FinishStage();
        }

        public long GameDuration
        {
            get
            {
                return versusData.PersistentData.VersusConfig.RoundDuration;
            }
        }

        public virtual long TimeLeft
        {
            get
            {
                // Example: with RoundDuration 120000 and a stage timer at 30000, this returns
                // 90000. Once the timer has passed the duration, the result is negative.
                return GameDuration - versusData.Stage.Timer.TotalTime;
            }
        }

        public static VersusGameModeData CreateModeData(VersusGameData data)
        {
            switch (data.VersusMode)
            {
                case VersusGameMode.Deathmatch:
                    return new DeathmatchVersusMode(data);
                case VersusGameMode.Survival:
                    return new SurvivalVersusMode(data);
                case VersusGameMode.Fox:
                    return new FoxVersusMode(data);
                case VersusGameMode.Bomb:
                    return new BombVersusMode(data);
                case VersusGameMode.Tag:
                    return new TagVersusMode(data);
                case VersusGameMode.Catcher:
                    return new CatcherVersusMode(data);
                case VersusGameMode.Loot:
                    return new LootVersusMode(data);
                case VersusGameMode.Rambo:
                    return new RamboVersusMode(data);
            }

            // Reached for any mode value without a case above.
            return new DeathmatchVersusMode(data);
        }

        public abstract void StageLoaded(Stage stage);
    }
}
