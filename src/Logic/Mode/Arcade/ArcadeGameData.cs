/*
 * Runs one arcade round. PrepareNextStage copies the arcade config into
 * StageLoader.StageParameters and sets the starting lives. LoadStage hooks the stage's pot-fall
 * and item-pickup events and schedules the first extra life. While the stage is playing, each
 * Update adds AI pots as the level rises, adds survival score and spawns the extra-life item when
 * it is due. Player pot falls spend lives until none remain, and AI pot falls add score.
 * FinishStage records a positive solo score, and DisposeStage disposes the AI pot selections made
 * during the stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Barrage.GameUtils.Logic;
using Barrage.Language;
using Microsoft.Xna.Framework;

namespace AvatarBump.Logic.Mode.Arcade {
	class ArcadeGameData : GameData {
		public delegate void ExtraLifeHandler(Pot pot, DummyItem dummy);

		protected ArcadePersistentGameData persistentData;
		/// <summary>
		/// This start value is overwritten by PrepareNextStage, which adds extra lives per
		/// additional pot selection.
		/// </summary>
		private uint livesLeft = GameGlobals.Arcade_InitialLivesLeft;
		private ExtraLifeHandler onExtraLife;

		public ArcadeGameData(ArcadePersistentGameData persistentData)
			: base(persistentData)
		{
			this.persistentData = persistentData;
			this.scores = new SingleScoreManager();
		}

		private uint currentLevel = 1;
		/// <summary>
		/// Keeps every AI selection made during the stage so DisposeStage can dispose it; 10 is
		/// only the starting capacity.
		/// </summary>
		private List<IAPotSelection> iaPotsCreated = new List<IAPotSelection>(10);
		private SingleScoreManager scores;
		public event ExtraLifeHandler OnExtraLife {
			add { onExtraLife += value; }
			remove { onExtraLife -= value; }
		}

		public override bool IsTimed { get { return false; } }
		public SingleScoreManager Score { get { return scores; } }
		public uint IAPotsPushedOut { get { return iaPotsPushedOut; } }
		uint iaPotsPushedOut = 0;
		public uint Lives { get { return livesLeft; } }
		public uint LivesLost { get { return livesLost; } }
		private uint livesLost = 0;

		DummyItem extraLifeItem;
		/// <summary>
		/// Stage time after which a released extra-life item may be added again.
		/// </summary>
		long nextExtraLifeAppearance = 0;
		public DummyItem ExtraLifeItem { get { return extraLifeItem; } }

		public override void PrepareNextStage() {
			StageParameters sp = new StageParameters();
			sp.PlayerIndices.AddRange(persistentData.ArcadeConfig.PlayerIndices);
			sp.PotSelections.AddRange(persistentData.ArcadeConfig.PotSelections);
			// Every pot selection beyond the first adds Arcade_ExtraLivesPerPlayer; with 3
			// selections the total is Arcade_InitialLivesLeft + 2 * Arcade_ExtraLivesPerPlayer.
			livesLeft = (uint)(GameGlobals.Arcade_InitialLivesLeft + GameGlobals.Arcade_ExtraLivesPerPlayer * (persistentData.ArcadeConfig.PotSelections.Count - 1));
			StageLoader.StageParameters = sp;
		}

		public override string ModeDescription { get { return LanguageManager.Texts["ARCADE_INTRODUCTION"]; } }
		public override string ModeShortDescription { get { return LanguageManager.Texts["ARCADE_SHORT_INTRODUCTION"]; } }
		public override string ModeTitle { get { return LanguageManager.Texts["ARCADE_TITLE"]; } }

		public override Stage LoadStage() {
			Stage s = base.LoadStage();
			s.OnPotFall += OnPotFall;
			s.OnDummyItemPickedUp += OnDummyItemPickedUp;

			extraLifeItem = new DummyItem();
			// More pot selections bring the first appearance earlier, by
			// Arcade_ExtraLifeIntervalPerPlayer for each selection beyond the first.
			nextExtraLifeAppearance = GameGlobals.Arcade_ExtraLifeInterval - GameGlobals.Arcade_ExtraLifeIntervalPerPlayer * (persistentData.ArcadeConfig.PotSelections.Count - 1);
			return s;
		}

		private void OnDummyItemPickedUp(Stage s, Pot pot, DummyItem dummy) {
			livesLeft += 1;
			// The next appearance is measured from the pickup time and uses the same per-selection
			// reduction as LoadStage.
			nextExtraLifeAppearance = Stage.Timer.TotalTime + GameGlobals.Arcade_ExtraLifeInterval - GameGlobals.Arcade_ExtraLifeIntervalPerPlayer * (persistentData.ArcadeConfig.PotSelections.Count - 1);
			if (onExtraLife != null) onExtraLife(pot, dummy);
			Stage.RemoveDummyItem(extraLifeItem, true);
		}

		private void SpawnExtraLife() {
			// One DummyItem instance is reused for every appearance and always placed at the arena
			// origin.
			Stage.AddDummy(extraLifeItem, Vector2.Zero);
		}

		public override void Update() {
			base.Update();
			// Level, AI pots, survival score and extra-life spawning advance only while the stage
			// is playing.
			if (Stage.StageState != StageState.Playing) return;
			CheckPotCount();

			// Anyadir puntos cada 200 ms
			long thisTick = Stage.Timer.TotalTime / GameGlobals.Arcade_SurviveInterval;
			// Whole-interval indices of this frame and the previous one; a long frame that crosses
			// several boundaries scores them all, e.g. going from 2.9 to 4.1 intervals gives 4 - 2
			// = 2 ticks times level times Arcade_SurviveScore.
			long lastTick = Stage.Timer.LastTime / GameGlobals.Arcade_SurviveInterval;
			if (thisTick != lastTick) {
				scores.AddScore((thisTick - lastTick) * currentLevel * GameGlobals.Arcade_SurviveScore);
			}

			// Logica de la vida extra
			if (extraLifeItem.Released && Stage.Timer.TotalTime > nextExtraLifeAppearance) {
				SpawnExtraLife();
			}
		}
		public uint CurrentLevel { get { return currentLevel; } }

		/// <summary>
		/// Level is 1 plus the number of whole spawn intervals elapsed; at 2.5 intervals it is 3.
		/// </summary>
		private uint getIAPotCount(long time) {
			return (uint)(1 + time / GameGlobals.Arcade_IAPotSpawnInterval);
		}
		private void CheckPotCount() {
			currentLevel = getIAPotCount(Stage.Timer.TotalTime);
			// The target is the human players plus min(Arcade_MaxIAPots, level + 1); e.g. 2
			// players at level 1 want 4 pots. The loop only adds pots up to the target and never
			// removes any.
			int targetCount = persistentData.ArcadeConfig.PlayerIndices.Count + Math.Min(GameGlobals.Arcade_MaxIAPots, 1 + (int)currentLevel);
			for (int i = Stage.Pots.Count; i < targetCount; ++i) {
				IAPotSelection ps = new IAPotSelection("Patata", 0, 1);
				ps.PotModelIndex = PotManager.RandomPotModelIndex;
				ps.PotTextureIndex = PotManager.RandomPotTextureIndex(ps.PotModelIndex);
				iaPotsCreated.Add(ps);
				Stage.AddPot(StageLoader.LoadPot(ps));
			}
		}

		private void OnPotFall(Stage s, Pot p) {
			// Every player pot fall counts in LivesLost; with zero lives left the stage ends, so N
			// lives allow N falls and the next one finishes it.
			if (p is PlayerPot) {
				++livesLost;
				if (livesLeft == 0) {
					FinishStage();
					return;
				} else {
					livesLeft -= 1;
				}
			} else if (s.Timer.TimeSince(p.LastTouchedPotTime) <= GameGlobals.MaxTouchTime) {
				if (p.LastTouchedPot is PlayerPot) {
					++iaPotsPushedOut;
					scores.AddScore(currentLevel * GameGlobals.Arcade_IAKillScore);
				} else {
					scores.AddScore(currentLevel * GameGlobals.Arcade_IAFallScore);
				}
			}
		}
		
		public override void FinishStage() {
			Stage.FinishStage();
			// Only a solo game with a positive score is recorded; the cast assumes an ArcadeSolo
			// config is a SoloGameConfig.
			if (persistentData.ArcadeConfig.GameMode == GameMode.ArcadeSolo && scores.Score > 0) {
				Solo.SoloGameConfig config = (Solo.SoloGameConfig)persistentData.ArcadeConfig;
				Scores.GameP2PScoreManager.Instance.SetNewScore(config.PlayerIndex, scores.Score, CurrentLevel);
			}
			base.FinishStage();
		}

		public override void DisposeStage() {
			base.DisposeStage();
			// Runs after base.DisposeStage; clearing the list leaves the next stage starting with
			// no tracked selections.
			foreach (IAPotSelection ia in iaPotsCreated) {
				ia.Dispose();
			}
			iaPotsCreated.Clear();
		}
	}
}
