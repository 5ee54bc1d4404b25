/*
 * Drives the game through its level-select screens by text commands, checking the screen text that
 * each Run call returns. Each test builds a fresh Boot and sends clicks, key presses, waits and
 * touches through Run. The assertions look for element paths, 'name: text' pairs and log lines,
 * and buttons appear in brackets. State carries from one Run call to the next within a test, so
 * the order of steps is part of every check, and a step moved earlier or later changes what the
 * next screen shows.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace SydaTia.Tests
{
    public class LevelSelectTests
    {
        /// <summary>
        /// Select-button paths for slots 1 and 3 with no page prefix, so a click matches whichever
        /// page is showing.
        /// </summary>
        private const string L1 = "Level1/LevelItem(Clone)/m_LevelSelectButton";
        private const string L3 = "Level3/LevelItem(Clone)/m_LevelSelectButton";

        [Fact]
        public void PagesCardFreeStarWheelUnlockAllAndPlay()
        {
            Boot game = new Boot();
            string screen = game.Run("click m_PlayButton");
            // On a fresh save slot 1 on page 1 offers only the tips button, meaning it is locked,
            // and the first page has no previous-page button.
            Assert.Contains("[Page1/Level1/LevelItem(Clone)/m_ShopTipsButton]", screen);
            Assert.DoesNotContain("m_LevelSelectButton", screen);
            Assert.DoesNotContain("m_PriviousSceneBtn", screen);
            Assert.Contains("m_Stars: 0", screen);
            Assert.Contains("m_Diamond: 0", screen);

            // Leaving the guide at once opens level 11 and selects it: the detail card shows.
            screen = game.Run("click m_GuideButton", "click m_BackButton");
            Assert.Contains("Page1/Level1/LevelItem(Clone)/m_LevelText: 1", screen);
            Assert.Contains("m_StarsObj/m_BestScore: Best Record: 0", screen);
            Assert.Contains("m_StarsObj/m_StarsScoreTexts2: 400", screen);
            Assert.Contains("SpecialText: Collect the gem", screen);

            // Paging to the next scene hides the level card; the first assertion after it checks
            // the second scene's title.
            screen = game.Run("click m_NextSceneBtn");
            Assert.Contains("m_TitleText: VOLCANTIC ICELAND", screen);
            Assert.Contains("[m_PriviousSceneBtn]", screen);
            Assert.DoesNotContain("Best Record", screen);
            // Paging back and selecting slot 1 again brings the card back, this time with the
            // free-ad button.
            screen = game.Run("click m_PriviousSceneBtn", "click " + L1);
            Assert.Contains("m_TitleText: FOREST HOUSE", screen);
            Assert.Contains("Best Record", screen);
            Assert.Contains("[m_FreeAdBtn]", screen);
            // The ad reward adds exactly one star, and key M closes the card.
            screen = game.Run("click m_FreeAdBtn");
            Assert.Contains("ad shown: ShopReward (AddStars)", screen);
            Assert.Contains("m_Stars: 1", screen);
            Assert.DoesNotContain("Best Record", game.Run("key M"));

            // The wheel panel opens over the select screen and its close button removes it.
            screen = game.Run("click m_WheelButton");
            Assert.Contains("== WheelPanel", screen);
            Assert.DoesNotContain("== WheelPanel", game.Run("click m_BtnClose"));

            // Unlock-all: every level open with three stars (8 levels in the group's table rows).
            screen = game.Run("click m_WonderfullButton");
            Assert.Contains("m_Stars: 24", screen);
            Assert.Contains("[Page1/Level7/LevelItem(Clone)/m_LevelSelectButton]", screen);
            Assert.Contains("Page1/Level7/LevelItem(Clone)/m_SpecialText: SPECIAL", screen);
            // No tips buttons are left on page 1 once every level is open, and slot 7 carries the
            // SPECIAL label.
            Assert.DoesNotContain("m_ShopTipsButton", screen);
            // Six page turns from page 1 reach the last scene, which has no next-page button.
            for (int i = 0; i < 6; i++)
            {
                screen = game.Run("click m_NextSceneBtn");
            }
            Assert.Contains("m_TitleText: SNOWCOLD", screen);
            Assert.DoesNotContain("[m_NextSceneBtn]", screen);
            // Slot 3 there shows its first star goal of 270, and the free-ad button is gone
            // because the level already has three stars.
            screen = game.Run("click " + L3);
            Assert.Contains("m_StarsObj/m_StarsScoreTexts0: 270", screen);
            Assert.DoesNotContain("[m_FreeAdBtn]", screen);
            // Playing closes the select panel and titles the run with the scene name and slot
            // number.
            screen = game.Run("click m_PlayBtn");
            Assert.Contains("m_Title: SNOWCOLD : 3", screen);
            Assert.DoesNotContain("== SelectPanel", screen);
        }

        [Fact]
        public void TipsNormalFinalAndLastLevel()
        {
            Boot game = new Boot();
            // Slot 2 is still locked, so its tips button opens the plain tips variant rather than
            // the final one.
            string screen = game.Run("click m_PlayButton", "click Level2/LevelItem(Clone)/m_ShopTipsButton");
            Assert.Contains("m_NormalTips/NormalTipsText:", screen);
            Assert.DoesNotContain("m_FinalTips", screen);
            screen = game.Run("click m_CloseButton");
            Assert.DoesNotContain("== MyTipsPanel", screen);

            // Two free stars on level 11 open level 12, the last unlocked one.
            game.Run("click m_GuideButton", "click m_BackButton");
            // Each pass opens the level 1 card again and takes one free-ad star; two stars are
            // enough to open level 12.
            for (int i = 0; i < 2; i++)
            {
                game.Run("click m_NextSceneBtn", "click m_PriviousSceneBtn", "click " + L1, "click m_FreeAdBtn");
            }
            // Slot 7's tips show the final variant: two of fifteen group stars and zero of five
            // diamonds.
            screen = game.Run("click Level7/LevelItem(Clone)/m_ShopTipsButton");
            Assert.Contains("m_FinalTips/m_StarsNumberTxt: 2/15", screen);
            Assert.Contains("m_FinalTips/m_DiamondNumberTxt: 0/5", screen);
            Assert.DoesNotContain("m_NormalTips", screen);
            // The diamond ad raises the diamond count by one.
            Assert.Contains("m_FinalTips/m_DiamondNumberTxt: 1/5", game.Run("click m_AddDimondADbtn"));
            // Going to the last level plays slot 2, the highest one open, and no error line is
            // logged.
            screen = game.Run("click m_GoToLastLevelBtn");
            Assert.Contains("m_Title: FOREST HOUSE : 2", screen);
            Assert.DoesNotContain("== SelectPanel", screen);
            Assert.DoesNotContain("[E]", screen);
        }

        [Fact]
        public void GuideStopsAtEachPromptAndReturnsToLevelSelect()
        {
            Boot game = new Boot();
            // Each prompt stays on screen across waits until the player acts; pressing clears the
            // lean prompt.
            game.Run("click m_PlayButton", "click m_GuideButton");
            string lean = "m_TipsText: Press And Hold To Lean The Body";
            Assert.Contains(lean, game.Run("wait 1"));
            Assert.Contains(lean, game.Run("wait 1"));
            Assert.DoesNotContain(lean, game.Run("press"));
            // Let go before the lean is done: the prompt comes back until held long enough.
            Assert.Contains(lean, game.Run("release"));
            // Holding for two seconds completes the lean and shows the jump prompt; each later
            // prompt follows a release or press plus a wait.
            Assert.Contains("m_TipsText: Release To Jump", game.Run("press", "wait 2"));
            Assert.Contains("m_TipsText: Press And Hold To Flip", game.Run("release", "wait 1"));
            Assert.Contains("m_TipsText: Release To Land", game.Run("press", "wait 2"));
            // After landing, the prompts end and the end image with its own back button appears.
            string screen = game.Run("release", "wait 2");
            Assert.Contains("[m_EndImg/m_BackBtn2]", screen);
            Assert.DoesNotContain("m_TipsText", screen);

            // Finishing the guide logs the unlock of level 11 and a normal guide end, and shows
            // level 11's card with its first goal of 100.
            screen = game.Run("click m_BackBtn2");
            Assert.Contains("analytics: Stage_Unlock 11", screen);
            Assert.Contains("analytics: Guide_End_Normal", screen);
            Assert.Contains("m_StarsObj/m_StarsScoreTexts0: 100", screen);
            Assert.DoesNotContain("== MyGuidePanel", screen);

            // Again: leave at a prompt, come back (no old prompt), leave at once; play runs.
            game.Run("click m_GuideButton", "wait 1", "click m_BackButton");
            Assert.DoesNotContain("m_TipsText", game.Run("click m_GuideButton"));
            // Leaving at once logs a self-ended guide and, unlike the normal end, opens no card
            // until a wait and a slot click.
            screen = game.Run("click m_BackButton");
            Assert.Contains("analytics: Guide_End_Self", screen);
            Assert.DoesNotContain("Best Record", screen);
            Assert.Contains("Best Record", game.Run("wait 1", "click " + L1));
            // A second click on the selected slot starts the level; pressing then builds a
            // non-zero score.
            Assert.Contains("m_Title: FOREST HOUSE : 1", game.Run("click " + L1));
            Assert.Matches(new Regex("m_currentScoreText: [1-9]"), game.Run("press", "wait 1"));
        }
    }
}
