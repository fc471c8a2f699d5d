using Xunit;

namespace AvatarBump.Tests
{
    [Collection("game")]
    public class MenuTests
    {
        public MenuTests()
        {
            GameRun.NewSaves();
        }

        [Fact]
        public void MainMenuShowsItsButtonsAndFocusMoves()
        {
            string screen = GameRun.Play("look;down;up");
            Assert.Contains("== MainMenuSection:", screen);
            foreach (string button in new[] { "Solo", "Coop", "Versus", "Settings", "Extras", "Unlock", "Exit" })
                Assert.Contains(" " + button + "\n", screen);
            Assert.Contains("> Solo", screen);
            int coop = screen.IndexOf("> Coop");
            Assert.True(coop > 0);
            Assert.True(screen.IndexOf("> Solo", coop) > coop);
        }
    }
}
