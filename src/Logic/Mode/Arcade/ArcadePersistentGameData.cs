/*
 * Holds the arcade config for the whole game and builds a new ArcadeGameData, sharing this object,
 * for each round.
 */
using Barrage.Persistence;

namespace AvatarBump.Logic.Mode.Arcade {
	class ArcadePersistentGameData : PersistentGameData {
		protected ArcadeGameConfig config;
		public ArcadeGameConfig ArcadeConfig { get { return config; } }
		
		public ArcadePersistentGameData(ArcadeGameConfig config) : base(config) {
			this.config = config;
		}

		protected override GameData DoPrepareNextRound() {
			return new ArcadeGameData(this);
		}
	}
}
