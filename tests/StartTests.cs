/*
 * Checks, through the text screen that Boot renders, that starting the game runs the login node
 * and shows the start panel with its two buttons, then that one button opens a store link and the
 * other replaces the start panel with level select on its first page.
 */
using Xunit;

namespace SydaTia.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootRunsEveryNodeAndShowsTheStartScreen()
        {
            Boot game = new Boot();
            Assert.Contains("ExecuteNode:LoginNode", game.lastScreen);
            Assert.DoesNotContain("[E]", game.lastScreen);
            Assert.Contains("== StartPanel", game.lastScreen);
            Assert.Contains("[m_PlayButton]", game.lastScreen);
            Assert.Contains("[m_ADButton]", game.lastScreen);
        }

        [Fact]
        public void PlayOpensLevelSelectOnItsFirstPageAndShipOpensTheStorePage()
        {
            Boot game = new Boot();
            string screen = game.Run("click m_ADButton");
            Assert.Contains("OpenURL: market://details?id=", screen);
            // Run returns the screen as it stands after its commands, so this click acts on
            // whatever the store-link click left showing.
            screen = game.Run("click m_PlayButton");
            Assert.Contains("== SelectPanel", screen);
            Assert.DoesNotContain("== StartPanel", screen);
            Assert.Contains("m_TitleText: FOREST HOUSE", screen);
        }
    }
}
