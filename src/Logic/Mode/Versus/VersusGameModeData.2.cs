namespace AvatarBump.Logic.Mode.Versus {
	abstract class VersusGameModeData {
		protected VersusGameData gameConfig;
		/// <summary>
		/// Called from the VersusGameData constructor before it assigns ModeData, so
		/// gameConfig.ModeData is still null here.
		/// </summary>
		public VersusGameModeData(VersusGameData gameConfig) {
			this.gameConfig = gameConfig;
		}

		/// <summary>
		/// Modes not listed return null.
		/// </summary>
		public static VersusGameModeData CreateModeData(VersusGameData gameConfig) {
			switch (gameConfig.VersusMode) {
				case VersusGameMode.Assist: return new AssistGameModeData(gameConfig);
				case VersusGameMode.Coop: return new CoopGameModeData(gameConfig);
				case VersusGameMode.Elimination: return new EliminationGameModeData(gameConfig);
				case VersusGameMode.OfficialRules: return new OfficialRulesGameModeData(gameConfig);
				case VersusGameMode.Rumble: return new RumbleGameModeData(gameConfig);
				case VersusGameMode.RumbleCream: return new RumbleCreamGameModeData(gameConfig);
				case VersusGameMode.Standard: return new StandardGameModeData(gameConfig);
				case VersusGameMode.Survivor: return new SurvivorGameModeData(gameConfig);
			}
			return null;
		}
		public abstract bool IsTimed { get; }
		public abstract long TimeLeft { get; }
		public abstract void Update();
		public abstract string ModeDescription { get; }
		public abstract string ModeShortDescription { get; }
		public abstract string ModeTitle { get; }
		// Llamado al acabar StageLoader.LoadStage
		public virtual void StageLoaded(Barrage.Mode.Stage stage) { }

		public const uint MAX_ROUNDS = 8;
	}
}
