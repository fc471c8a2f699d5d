/*
 * Drives the real game through scripted pad input and checks the returned screen text for the main
 * menu, its trial and exit dialogs, Settings, Extras, player select and versus setup. Each test
 * gets a new saves folder from the constructor, so config.xml written during one test is read back
 * only by later runs within that same test. Tests that switch Guide.SimulateTrialMode restore it
 * in a finally block, because the other tests expect trial mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using AvatarBump.Template.Controls;
using AvatarBump.Scores;
using Microsoft.Xna.Framework;
using Barrage.GUI;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace AvatarBump.Tests
{
    /// <summary>
    /// The shared "game" collection keeps these tests from running in parallel with others in it,
    /// which matters because they change static state such as the trial flag and the score manager.
    /// </summary>
    [Collection("game")]
    public class MenuTests
    {
        /// <summary>
        /// The saves folder for this test, where the config.xml checks read from.
        /// </summary>
        readonly string saves;

        public MenuTests()
        {
            saves = GameRun.NewSaves();
        }

        /// <summary>
        /// Counts non-overlapping occurrences from the length lost by removing them: in "ab ab"
        /// with "ab", (5 - 1) / 2 = 2; text must not be empty, since its length is the divisor.
        /// </summary>
        static int Count(string screen, string text)
        {
            return (screen.Length - screen.Replace(text, "").Length) / text.Length;
        }

        [Fact]
        public void MainMenuShowsItsButtonsAndFocusMoves()
        {
            string screen = GameRun.Play("look;down;up");
            Assert.Contains("== MainMenuSection:", screen);
            foreach (string button in new[] { "Solo", "Coop", "Versus", "Settings", "Extras", "Unlock", "Exit" })
                Assert.Contains(" " + button + "\n", screen);
            Assert.Contains("> Solo", screen);
            // Down moves focus to Coop; requiring "> Solo" again after it shows that up brought
            // focus back.
            int coop = screen.IndexOf("> Coop");
            Assert.True(coop > 0);
            Assert.True(screen.IndexOf("> Solo", coop) > coop);
        }

        [Fact]
        public void StartShowsTheTrialMessageOnce()
        {
            // OK on the message, then to Extras and back: the menu opens again without it.
            string screen = GameRun.Play("a;down;down;down;down;a;b", firstRun: true);
            // The message must appear once even though the menu is shown twice, once at start and
            // once on returning from Extras.
            Assert.StartsWith("== MainMenuSection:", screen);
            Assert.Equal(1, Count(screen, "[Trial mode] This is the trial version."));
            Assert.Equal(2, Count(screen, "== MainMenuSection:"));
        }

        [Fact]
        public void ExitAsksAndYesEndsTheProgram()
        {
            // B opens the dialog, B says No; the Exit button opens it again, A says Yes.
            string screen = GameRun.Play("b;b;look;down;down;down;down;down;down;a;a;look");
            Assert.Equal(2, Count(screen, "[Exit] Do you want to exit the game? (A: Yes / B: No)"));
            Assert.Contains("-- MainMenuSection:", screen);
            // Line endings are normalized first; the text still ends with the dialog after Yes and
            // the last look.
            Assert.EndsWith("(A: Yes / B: No)\n", screen.Replace("\r\n", "\n"));
        }

        [Fact]
        public void UnlockStaysInTrialAndTheFullVersionHasNoUnlockButton()
        {
            // Five downs from Solo reach Unlock; after pressing A the game is still in the main
            // menu with Unlock focused.
            string trial = GameRun.Play("down;down;down;down;down;a;look");
            Assert.Contains("> Unlock\n", trial);
            Assert.Contains("== MainMenuSection:", trial);

            // Turns trial simulation off for this run only; the finally block turns it back on for
            // the rest of the collection.
            Guide.SimulateTrialMode = false;
            try
            {
                string full = GameRun.Play("wait 100;look");
                Assert.DoesNotContain("Unlock", full);
                // With no Unlock button, Exit is shown unfocused, with two leading spaces.
                Assert.Contains("  Exit\n", full);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void SettingsAreSavedOnBackAndLoadedOnTheNextRun()
        {
            // Opens Settings, changes sound, music and vibration, then leaves with B, and that is
            // when config.xml is checked.
            GameRun.Play("down;down;down;a;left;left;down;right;down;left;b");
            string config = File.ReadAllText(Path.Combine(saves, "config.xml"));
            // The closing quote is left out so the check does not depend on how many digits the
            // saved number has.
            Assert.Contains("sound_volume=\"0.8", config);
            Assert.Contains("music_volume=\"0.7", config);
            Assert.Contains("vibration_enabled=\"false\"", config);

            // A second run on the same saves folder must show the saved values rather than the
            // defaults.
            string screen = GameRun.Play("down;down;down;a;look");
            // The first line is matched without its prefix because it holds focus; unfocused lines
            // start with two spaces.
            Assert.Contains("Sound volume: < 80% >\n", screen);
            Assert.Contains("  Music volume: < 70% >\n", screen);
            Assert.Contains("  Vibration: Off >\n", screen);
        }

        [Fact]
        public void ExtrasOpensItsPagesAndHighScores()
        {
            // Five better scores by others push this pad's score to the second page.
            foreach (int i in Enumerable.Range(1, 5))
                GameP2PScoreManager.Instance.SetNewScore(new GameHighscore("Rival" + i, 1000 + i, DateTime.Now, 2, true));
            GameP2PScoreManager.Instance.SetNewScore(new GameHighscore("Guest1", 777, DateTime.Now, 1, true));
            string screen = GameRun.Play(
                "down;down;down;down;a;a;a;look;b;" +            // How to play, page 2, back
                "down;down;a;a;look;b;" +                        // Credits, page 2, back
                "down;down;down;a;a;look;b;" +                   // Other games, item 2, back
                "down;a;look;a;left;look;left;x;look;y;b;b");   // High scores, views, X, Y
            // The How to play text has eight pages, and one A moved it to the second.
            Assert.Contains("Page 2 / 8", screen);
            Assert.Contains("== CreditsSection:", screen);
            Assert.Contains("== OtherGamesSection:", screen);
            // Extras is entered once from the menu and again on each return from How to play,
            // Credits, Other games and High scores: five headings.
            Assert.Equal(5, Count(screen, "== ExtrasSection:"));
            Assert.Contains("[High scores] High scores are shared", screen);
            Assert.Contains("> View: < World >", screen);
            Assert.Contains("> View: Local >", screen);
            // Guest1's 777 ranks sixth behind the five rival scores, so it is shown on the second
            // page.
            Assert.Contains("Page: < 2 / 2\n", screen);
            Assert.Contains("6. Guest1", screen);
            Assert.Contains("[notify]", screen);
            // The final B leaves Extras, so the last heading is the main menu.
            Assert.EndsWith("== MainMenuSection:  ==\n", screen.Replace("\r\n", "\n"));
            Assert.Contains("high_scores_warning=\"true\"", File.ReadAllText(Path.Combine(saves, "config.xml")));
        }

        [Fact]
        public void PlayerSelectNeedsTwoReadyPadsAndSavesTheSignedInPot()
        {
            // Back leaves; then pad 2 signs in, readies, unreadies: too few; ready again, right, Start.
            string screen = GameRun.Play("down;a;back;down;a;2 x;2 a;2 b;start;a;2 a;2 right;look;start");
            // The main menu heading appears once at start and once after Back leaves player
            // select.
            Assert.Equal(2, Count(screen, "== MainMenuSection:"));
            Assert.Contains("[Doh!] At least two players must be ready.", screen);
            Assert.Contains("  Player2\n  Ready\n", screen);
            Assert.Contains("== LoadingSection:", screen);
            Assert.Contains("<POT gamertag=\"Player2\"", File.ReadAllText(Path.Combine(saves, "config.xml")));
        }

        [Fact]
        public void PlayerSelectCreatorBuildsTheGamesPlayerSelect()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<ABPlayerSelect id=\"Players\" />");
            // Parsing an ABPlayerSelect element through the creator must give the game's own
            // control type.
            Assert.IsType<ABPlayerSelect>(PlayerSelectCreator.Instance.ParseXml(document.DocumentElement, new Layout("", "Game")));
        }

        [Fact]
        public void ConfigureVersusHoldsTrialLimitsAndGoesBack()
        {
            string screen = GameRun.Play("down;down;a;2 a;start;a;right;down;right;down;right;look;b");
            Assert.Contains("[Trial mode] In trial mode, round time and round count are fixed.", screen);
            // Only the text from the configure section's look onward is checked, so earlier
            // screens cannot match.
            Assert.DoesNotContain("Playlist: All modes >", screen.Substring(screen.IndexOf("-- ConfigureVersusSection")));
            // Round time and rounds keep their trial values even though right was pressed on both
            // rows.
            Assert.Contains("  Round time: 1:00\n", screen);
            Assert.Contains("> Rounds: 3\n", screen);
            Assert.EndsWith("== PlayerSelectSection: Player select ==\n", screen.Replace("\r\n", "\n"));
        }
    }
}
