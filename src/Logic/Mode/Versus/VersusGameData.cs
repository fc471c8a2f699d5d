/*
 * Runs one versus round and hands the mode-specific rules to a VersusGameModeData built from this
 * object. Timing, descriptions, stage-load setup and per-frame logic all go through it, while this
 * class fills the stage parameters from the config and keeps one ScoreManager over the configured
 * player ids. Update forwards to the mode only while the stage is playing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Barrage.GameUtils.Logic;
using Barrage.Language;

namespace AvatarBump.Logic.Mode.Versus {
	class VersusGameData : GameData {
		protected VersusPersistentGameData persistentData;
		private VersusGameMode versusMode;
		private VersusGameModeData modeData;

		private ScoreManager scores;

		public VersusPersistentGameData PersistentData { get { return persistentData; } }
		public VersusGameMode VersusMode { get { return versusMode; } }

		public VersusGameData(VersusPersistentGameData persistentData, VersusGameMode versusMode)
			: base(persistentData)
		{
			this.versusMode = versusMode;
			this.persistentData = persistentData;
			scores = new ScoreManager(persistentData.Config.PlayerIds);

			// Built after the other fields are assigned, since the factory receives this instance.
			modeData = VersusGameModeData.CreateModeData(this);
		}

		/// <summary>
		/// IsTimed and TimeLeft fall back to false and 0 when there is no mode data; the
		/// description getters, LoadStage and Update dereference it without that check.
		/// </summary>
		public override bool IsTimed { get { return modeData != null && modeData.IsTimed; } }
		public override long TimeLeft { get { return modeData == null ? 0 : modeData.TimeLeft; } }
		public VersusGameModeData ModeData { get { return modeData; } }

		public ScoreManager Scores { get { return scores; } }

		public override void PrepareNextStage() {
			StageParameters sp = new StageParameters();
			sp.PlayerIndices.AddRange(persistentData.Config.PlayerIndices);
			sp.PotSelections.AddRange(persistentData.Config.PotSelections);
			StageLoader.StageParameters = sp;
		}

		public override Stage LoadStage() {
			Stage s = base.LoadStage();
			modeData.StageLoaded(s);
			return s;
		}

		public override string ModeDescription { get { return modeData.ModeDescription; } }
		public override string ModeShortDescription { get { return modeData.ModeShortDescription; } }
		public override string ModeTitle { get { return modeData.ModeTitle; } }

		public override void Update() {
			base.Update();
			if (Stage.StageState != StageState.Playing) return;

			modeData.Update();
		}
		public override void FinishStage() {
			// The stage is finished before base.FinishStage runs.
			Stage.FinishStage();
			base.FinishStage();
		}
	}
}
