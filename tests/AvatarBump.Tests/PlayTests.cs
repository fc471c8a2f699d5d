/*
 * Plays whole games through console pad scripts and checks the screen text, saved scores and stage
 * state that result. Pad input is written as semicolon-separated steps, and the Versus helper and
 * the StartRound and Round constants supply the steps the tests share. InOrder checks that screen
 * parts appear in sequence, and the power-up test uses note callbacks to reach the running Stage
 * between steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AvatarBump.Logic;
using AvatarBump.Logic.Mode;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace AvatarBump.Tests
{
    /// <summary>
    /// The play jobs, each driven through the console pad on the real game.
    /// </summary>
    [Collection("game")]
    public class PlayTests
    {
        // Main menu → Versus → pads 1 and 2 ready → Start → (trial note) → playlist moved right n times → Begin.
        static string Versus(int playlist)
        {
            // Versus(2), for example, gives "...start;a;right;right;down;down;down;a;", which
            // selects the third playlist entry before Begin.
            return "down;down;a;1 a;2 a;start;a;" + string.Concat(Enumerable.Repeat("right;", playlist)) + "down;down;down;a;";
        }

        // The start panel is waited out, then A starts the 3, 2, 1 countdown.
        const string StartRound = "wait 1200;a;";
        // A trial round (1:00) with its countdown and the round results' delay; then A for the totals, A for the next round.
        const string Round = StartRound + "wait 68000;a;wait 1100;a;wait 100;";

        /// <summary>
        /// A new saves folder for each test keeps best scores and settings from carrying over
        /// between tests.
        /// </summary>
        public PlayTests()
        {
            GameRun.NewSaves();
        }

        /// <summary>
        /// Each part is searched for only after the end of the one before it, so "A\nB" passes for
        /// A then B but fails for B then A; a failure message includes the whole screen.
        /// </summary>
        static void InOrder(string screen, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                int found = screen.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing, in order: " + part + "\n" + screen);
                at = found + part.Length;
            }
        }

        [Fact]
        public void ArcadeSoloPlaysToResultsRetriesAndKeepsTheScore()
        {
            // The pad 1 stick is held to one side so the pot leaves the arena and the game ends.
            string screen = GameRun.Play("a;look;wait 1200;look;a;look;wait 3000;look;stick 1 0;wait 30000;look;wait 2000;a;look;"
                + StartRound + "wait 32000;b;wait 100");
            InOrder(screen, "== LoadingSection", "  Arcade\n", "== StageSection",
                "  0\n  00:01\n  1\n  5\n  A: Continue\n  Arcade\n", "  3\n", "  GO!\n",
                "  Game over\n  Time\n  Pots pushed out\n  Max level\n  Lives lost\n  World ranking\n  Score\n", "  0\n  1\n  5\n  Trial mode\n",
                "== LoadingSection", "  Your best score\n", "Level: 1\n  World ranking: Trial mode\n", "== StageSection", "== MainMenuSection");
            // 13 is the length of "  Trial mode\n", so this takes the line that follows it, the
            // score shown in the results.
            string best = screen.Substring(screen.IndexOf("  Trial mode\n") + 13).Split('\n')[0].Trim();
            Assert.Contains("Best score: " + best + "\n", screen);
            // highscores.txt must hold the score without the thousands separators used on screen.
            Assert.Contains(best.Replace(",", ""), File.ReadAllText(Path.Combine(Barrage.GameUtils.Storage.StorageManager.Instance.Folder, "highscores.txt")));

            // A new run on the same saves must show the best score kept from the last one.
            string restart = GameRun.Play("a;look");
            Assert.Contains("  Your best score\n", restart);

            // The full version ranks the new score: the first one kept is 1st.
            GameRun.NewSaves();
            Guide.SimulateTrialMode = false;
            try
            {
                // The full version shows a rank where trial mode showed "Trial mode".
                InOrder(GameRun.Play("a;" + StartRound + "stick 1 0;wait 30000;look"), "  World ranking\n", "  5\n  1st\n");
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void PauseResumesOrExitsKeepingTheArcadeScore()
        {
            // Start pauses and A resumes; then Start, two downs to Exit, and A confirm leaving for
            // the main menu.
            string screen = GameRun.Play("a;" + StartRound + "wait 4000;start;look;a;wait 1000;look;start;down;down;a;wait 100;a;look");
            InOrder(screen, "[Pause]\n> Resume\n  Unlock\n  Exit\n", "-- StageSection:  --\n  1", "> Exit", "== MainMenuSection", "  Your best score\n");
        }

        [Fact]
        public void ArcadeCoopPlaysWithSharedLivesToResults()
        {
            // Both sticks are held so both pots run off the arena.
            string screen = GameRun.Play("down;a;2 a;start;" + StartRound + "look;1 stick 1 0;2 stick 1 0;wait 45000;look");
            InOrder(screen, "== PlayerSelectSection", "== LoadingSection", "== StageSection", "  1\n  7\n  3\n",
                "  Game over\n  Time\n  Pots pushed out\n  Max level\n  Lives lost\n  Score\n", "  7\n", "Retry");
            // Only the results after Game over are checked; coop results must not show a trial
            // ranking line.
            Assert.DoesNotContain("Trial mode", screen.Substring(screen.IndexOf("  Game over")));
        }

        [Fact]
        public void VersusPlaysItsRoundsToTheSeriesResults()
        {
            // Three trial rounds are played; the last A moves from the total results to the series
            // results.
            string screen = GameRun.Play(Versus(0) + "1 stick 1 0;" + StartRound + "wait 68000;look;a;wait 1100;look;a;wait 100;" + Round
                + StartRound + "wait 68000;a;wait 1100;a;wait 100;look;wait 1000;a;wait 100");
            InOrder(screen, "== ConfigureVersusSection", "== LoadingSection", "== StageSection", "  Round results\n  A: Continue / B: Exit\n",
                "  Total results\n  A: Next game / B: Exit\n  1\n", "== LoadingSection", "== StageSection", "== LoadingSection", "== StageSection",
                "== VersusResultsSection", "  Guest2\n  Score: 3\n  Guest1\n  Score: 0\n", "== MainMenuSection");

            // B at the round results leaves the series for the main menu.
            string left = GameRun.Play(Versus(0) + StartRound + "wait 68000;b;wait 100");
            InOrder(left, "== StageSection", "== MainMenuSection");
        }

        /// <summary>
        /// Each case gives the playlist position, the mode title shown before the round, and the
        /// pad 1 and pad 2 scores on the HUD when the timer reaches 00:00.
        /// </summary>
        [Theory]
        [InlineData(1, "Deathmatch", "0\n  -2")]
        [InlineData(4, "Survival", "60.0\n  52.9")]
        [InlineData(7, "Fox", "0.0\n  49.5")]
        [InlineData(5, "Bomb", "7\n  0")]
        [InlineData(10, "Tag", "0.0\n  60.0")]
        [InlineData(6, "Catcher", "0\n  1")]
        [InlineData(8, "Loot", "10\n  3")]
        [InlineData(9, "Rambo", "0\n  -2")]
        public void EachModeScoresItsOwnWay(int playlist, string title, string scores)
        {
            // Pad 2 runs off the arena for 8 s while pad 1 stands still; the HUD shows pad 1's and pad 2's scores.
            string screen = GameRun.Play(Versus(playlist) + "wait 1200;look;a;wait 3000;2 stick 1 0;wait 8000;2 stick 0 0;wait 56000;look");
            InOrder(screen, "A: Continue\n  " + title + "\n", "  " + scores + "\n  00:00\n", "  Round results\n");
        }

        [Fact]
        public void PowerUpsApplyWhenThePotPicksThemUp()
        {
            // At each note the test lays the next kind of power-up (the eleven, then Random) under pad 1's pot.
            Queue<PowerUpType> toLay = new Queue<PowerUpType>(Enumerable.Range(0, (int)PowerUpType.Count).Select(i => (PowerUpType)i));
            List<PowerUpType> picked = new List<PowerUpType>();
            List<string> failed = new List<string>();
            string screen = GameRun.Play(Versus(4) + StartRound + "#watch;wait 3000;"
                + string.Concat(Enumerable.Repeat("#lay;wait 300;", toLay.Count)) + "look", onNote: note =>
            {
                // Runs at each note step, when the game is at that point of the script.
                Stage stage = GameManager.CurrentGame.Stage;
                Pot taker = stage.Pots[0];
                // The handler is attached once at "#watch", before any power-up is laid.
                if (note == "#watch")
                    stage.OnPowerUp += (s, pot, powerUp, type) =>
                    {
                        picked.Add(powerUp.PowerUpType);
                        // Versus here has two pots, so the other pot is the one that did not pick
                        // up the power-up.
                        Pot other = s.Pots.First(p => p != pot);
                        // The switch uses the type that was applied, which for Random can differ
                        // from the laid PowerUpType; both are recorded on failure.
                        bool applied = type switch
                        {
                            PowerUpType.Shockwave or PowerUpType.GlobalPushInward => !other.IsAlive || other.LastTouchedPot == pot,
                            PowerUpType.ExtraSpeed => pot.IsExtraSpeed,
                            PowerUpType.Freeze => pot.IsFrozen,
                            PowerUpType.GlobalFreeze => !other.IsAlive || other.IsFrozen,
                            PowerUpType.ExtraWeight => pot.IsExtraWeight,
                            PowerUpType.Lifeguard => pot.IsLifeGuard,
                            PowerUpType.Earthquake => s.IsEarthQuakeGoingOn,
                            PowerUpType.FillPowerGauge => pot.PowerGauge >= 1 && other.PowerGauge == 0,
                            PowerUpType.GlobalFreezePowerGauge => !other.IsAlive || other.IsPowerGaugeFrozen,
                            PowerUpType.FastPowerGauge => pot.IsFastPowerGauge,
                            _ => false,
                        };
                        if (!applied)
                            failed.Add(powerUp.PowerUpType + " -> " + type);
                    };
                else if (taker.IsAlive)
                {
                    stage.SpawnPowerUp(toLay.Dequeue());
                    // The newest power-up is the one just spawned, and moving it onto the pot
                    // makes it get picked up.
                    stage.PowerUps[stage.PowerUps.Count - 1].SetPosition(taker.Position);
                }
            });
            Assert.Contains("-- StageSection:  --\n", screen);
            Assert.Empty(failed);
            // Every type must have been picked up, in the order it was laid.
            Assert.Equal(Enumerable.Range(0, (int)PowerUpType.Count).Select(i => (PowerUpType)i), picked);
        }
    }
}
