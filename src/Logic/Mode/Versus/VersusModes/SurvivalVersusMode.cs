/*
 * Scores the survival versus mode by time alive. After the base update, each alive pot gains the
 * stage timer's last interval, so a pot's score is the total of the intervals it spent alive. The
 * constructor replaces the score table's string conversion with ScoreToString, which shows those
 * totals divided by 1000.
 */
using Barrage.Language;
using Barrage.Global;
using Barrage.ScreenManager;
using AvatarBump.Template;
using Barrage.Meshes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Barrage.Meshes.Text;

namespace AvatarBump.Logic.Mode.Versus.VersusModes
{
	//mode when everyone is together on the board
	class SurvivalVersusMode : VersusGameModeData
	{
		public SurvivalVersusMode(VersusGameData data)
			: base(data)
		{
			//use custom score translation function
			this.versusData.Scores.ScoreToStringFunc = this.ScoreToString;
		}

		public override void StageLoaded(Stage stage)
		{
		}
		
		#region Properties

		public override string ModeDescription
		{
			get
			{
				return LanguageManager.Texts["SURVIVAL_INTRODUCTION"];
			}
		}

		public override string ModeShortDescription
		{
			get
			{
				return LanguageManager.Texts["SURVIVAL_SHORT_INTRODUCTION"];
			}
		}
		
		public override string ModeTitle
		{
			get
			{
				return LanguageManager.Texts["SURVIVAL_TITLE"];
			}
		}

		#endregion

		private string ScoreToString(long score)
		{
			// Dividing by 1000 turns a score of 12345 into 12.345 before the one-decimal pattern
			// is applied.
			return GameMath.FloatToString(score / 1000.0f, "0.0");
		}

		//OVERRIDES
		public override void Update()
		{
			base.Update();

			//count points for everyone...

			//add points for alive players
			foreach (Pot p in this.versusData.Stage.Pots)
			{
				// Dead pots gain nothing for that update, and scores are looked up by pot Id.
				if (p.IsAlive)
				{
					this.versusData.Scores.Scores[p.Id].AddScore(
						this.versusData.Stage.Timer.LastInterval);
				}
			}
		}
	}
}
