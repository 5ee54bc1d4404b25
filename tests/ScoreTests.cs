/*
 * Checks the end-of-level score panel: its texts, star images, fill bar, record badge and buttons.
 * It also covers the rules for skipping levels and asking for a rating. Images are read straight
 * from the panel object, since the screen text lists only texts and buttons. The rest is checked
 * through Boot commands and the player data. PlayLevel unlocks every level first, so any slot on
 * page 1 can be played; the other tests start from level 11 after the guide.
 */
using System.Linq;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Tests
{
    public class ScoreTests
    {
        // A score screen image the player sees lit (the host lists texts and buttons only).
        private static Image ScoreImage(string name)
        {
            // Inactive children are searched too, so an unlit star is found and reported off
            // rather than missing; First throws if no image has that name.
            AbstractPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.ScorePanel);
            return panel.GetComponentsInChildren<Image>(true).First(image => image.name == name);
        }

        private static bool[] LitStars()
        {
            // Lit means active in the hierarchy, so a star under a hidden parent counts as off.
            return new[] { "m_Star1", "m_Star2", "m_Star3" }.Select(name => ScoreImage(name).gameObject.activeInHierarchy).ToArray();
        }

        private static Boot PlayLevel(int index)
        {
            Boot game = new Boot();
            game.Run("click m_PlayButton", "click m_WonderfullButton", "click Level" + index + "/LevelItem(Clone)/m_LevelSelectButton", "click m_PlayBtn");
            return game;
        }

        [Fact]
        public void ScoreScreenShowsTheResultAndItsButtonsWork()
        {
            Boot game = PlayTests.PlayLevelElevenAfterTheGuide();
            string screen = game.Run("press", "release", "wait 1", "contact LeftFoot Ground", "wait 5");
            // 396 falls between 250 and 400, so two stars light, level 12 unlocks and next shows.
            // The add-stars button stays because the level has fewer than three stars.
            Assert.Contains("m_Title:  Score : 396", screen);
            Assert.Contains("m_BestScore: BEST SCORE:<color=#DCFF00><size=50>396</size></color>", screen);
            Assert.Contains("m_GoalTexts1: 250", screen);
            Assert.Contains("m_WheelChanceText: ×3", screen);
            Assert.Contains("[m_NextLevelBtn]", screen);
            Assert.Contains("[m_ADDStarsButton]", screen);
            Assert.DoesNotContain("[m_LastLevelBtn]", screen);
            Assert.DoesNotContain("[m_SkipButton]", screen);
            Assert.Equal(new[] { true, true, false }, LitStars());
            Assert.True(ScoreImage("m_NewRecord").gameObject.activeSelf);
            Assert.Contains("Stage_Unlock 12", screen);

            // The level title vanishes after the first HIDE click and returns after the second.
            Assert.DoesNotContain("FOREST HOUSE : 1", game.Run("click m_HIDEBtn"));
            Assert.Contains("FOREST HOUSE : 1", game.Run("click m_HIDEBtn"));
            Assert.Contains("OpenURL: market://details?id=com.example.cargoapp", game.Run("click m_ADButton"));
            Assert.Contains("== WheelPanel", game.Run("click m_WheelButton"));
            game.Run("click m_BtnClose");
            // The reward removes the add-stars button at once; two seconds later the third record
            // star image is active.
            screen = game.Run("click m_ADDStarsButton");
            Assert.Contains("> ad shown: ShopReward (AddStars)", screen);
            Assert.DoesNotContain("[m_ADDStarsButton]", screen);
            game.Run("wait 2");
            Assert.True(ScoreImage("m_RecordStars2").gameObject.activeSelf);

            screen = game.Run("click m_NextLevelBtn");
            Assert.Contains("m_Title: FOREST HOUSE : 2", screen);
            Assert.DoesNotContain("== ScorePanel", screen);
            // A score of 0 on level 12 leaves 13 locked, so next is hidden and the previous-level
            // button appears.
            screen = game.Run("press", "release", "contact Head Ground", "wait 2");
            Assert.Contains("m_Title:  Score : 0", screen);
            Assert.DoesNotContain("[m_NextLevelBtn]", screen);
            Assert.Contains("[m_LastLevelBtn]", screen);
            Assert.Contains("FOREST HOUSE : 1", game.Run("click m_LastLevelBtn"));
            game.Run("press", "release", "contact Head Ground", "wait 2");
            screen = game.Run("click m_BackToHomeBtn");
            Assert.Contains("== SelectPanel", screen);
            Assert.DoesNotContain("== ScorePanel", screen);
        }

        [Fact]
        public void SkipAdsUnlockAndMoveOn()
        {
            Boot game = PlayTests.PlayLevelElevenAfterTheGuide();
            string screen = game.Run("press", "release", "contact LeftFoot Ground", "wait 5");
            // 147 earns one star on level 11, short of the 250 that opens 12, so skip shows
            // instead of next.
            Assert.Contains("m_Title:  Score : 147", screen);
            Assert.Contains("[m_SkipButton]", screen);
            Assert.DoesNotContain("[m_NextLevelBtn]", screen);
            // The combined ad raises level 11 to two stars, which opens 12 and shows next; two
            // seconds later play moves to slot 2.
            screen = game.Run("click m_ADDStarsAndSkipButton");
            Assert.Contains("> ad shown: ShopReward (SkipLevel)", screen);
            Assert.Contains("[m_NextLevelBtn]", screen);
            Assert.Contains("m_Title: FOREST HOUSE : 2", game.Run("wait 2"));
            Assert.Equal(2, DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(11).m_StarsCount);

            screen = game.Run("press", "release", "contact Head Ground", "wait 2");
            // On a score of 0, level 12 offers only the plain skip.
            Assert.Contains("[m_SkipButton]", screen);
            Assert.DoesNotContain("[m_ADDStarsAndSkipButton]", screen);
            // The plain skip shows the SkipLevel ad, unlocks 13 and starts it at once.
            screen = game.Run("click m_SkipButton");
            Assert.Contains("> ad shown: ShopReward (SkipLevel)", screen);
            Assert.Contains("m_Title: FOREST HOUSE : 3", screen);
            Assert.True(DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(13).GetIsUnlock());

            // Home right after add-star-and-skip: the queued move to the next level is dropped.
            game.Run("press", "release", "contact LeftFoot Ground", "wait 5", "click m_ADDStarsAndSkipButton", "click m_BackToHomeBtn");
            Assert.DoesNotContain("== GameingPanel", game.Run("wait 3"));
        }

        [Fact]
        public void RatePromptFromLevelThirteenUntilRated()
        {
            Boot game = PlayLevel(2);
            // Slot 2 is level 12 and a finished run there brings no prompt; slot 3, level 13,
            // does.
            Assert.DoesNotContain("== StarRatePanel", game.Run("press", "release", "contact Head Ground", "wait 2"));
            string screen = game.Run("click m_NextLevelBtn", "press", "release", "contact Head Ground", "wait 2");
            Assert.Contains("FOREST HOUSE : 3", screen);
            Assert.Contains("== StarRatePanel", screen);
            // Later only dismisses the prompt, which returns on the next finish.
            Assert.DoesNotContain("== StarRatePanel", game.Run("click m_LaterButton"));
            screen = game.Run("click m_ReStartBtn", "press", "release", "contact Head Ground", "wait 2");
            Assert.Contains("== StarRatePanel", screen);
            screen = game.Run("click m_RateButton");
            Assert.Contains("OpenURL: market://details?id=" + Application.identifier, screen);
            Assert.DoesNotContain("== StarRatePanel", screen);
            // Rating opens the store page for this app's identifier and stores HasRate as 1, after
            // which the prompt stays away.
            Assert.Equal(1, PlayerPrefs.GetInt("HasRate"));
            Assert.DoesNotContain("== StarRatePanel", game.Run("click m_ReStartBtn", "press", "release", "contact Head Ground", "wait 2"));
        }

        [Fact]
        public void StarsOnlyRiseAndUnlockTheNextAndTheSpecialLevel()
        {
            new Boot();
            PlayerInfo data = DataClassHandler<PlayerInfo>.data;
            LevelInfo level = data.GetLevelInfoByID(11);
            // A first score counts as a record even when it earns zero stars.
            Assert.True(level.IsNewRecord(99));
            Assert.Equal(0, level.m_StarsCount);
            level.IsNewRecord(100);
            Assert.Equal(1, level.m_StarsCount);
            Assert.False(data.GetLevelInfoByID(12).GetIsUnlock());
            level.IsNewRecord(250);
            Assert.Equal(2, level.m_StarsCount);
            Assert.True(data.GetLevelInfoByID(12).GetIsUnlock());
            // A lower score returns false and leaves the best score at 250 with two stars.
            Assert.False(level.IsNewRecord(120));
            Assert.Equal(250, level.m_Score);
            Assert.Equal(2, level.m_StarsCount);
            int chance = data.wheelData.chance;
            // 400 reaches three stars and adds one wheel chance; 500 adds no further chance.
            level.IsNewRecord(400);
            level.IsNewRecord(500);
            Assert.Equal(3, level.m_StarsCount);
            Assert.Equal(chance + 1, data.wheelData.chance);

            // Slot 6 opens nothing below 15 stars in the group; 15 open the special level, slot 7.
            LevelInfo last = data.GetLevelInfoByID(16);
            last.IsNewRecord(450);
            Assert.Equal(3, last.m_StarsCount);
            Assert.False(data.GetLevelInfoByID(17).GetIsUnlock());
            Assert.False(data.GetLevelInfoByID(21).GetIsUnlock());
            // Levels 16 and 11 give 6 stars; 12 and 13 bring the group to 12, still below 15, and
            // 14 makes 15, which opens 17.
            data.GetLevelInfoByID(12).IsNewRecord(1000);
            data.GetLevelInfoByID(13).IsNewRecord(1000);
            Assert.False(data.GetLevelInfoByID(17).GetIsUnlock());
            data.GetLevelInfoByID(14).IsNewRecord(1000);
            Assert.True(data.GetLevelInfoByID(17).GetIsUnlock());

            // The last level has no next level: finishing it unlocks nothing else.
            data.GetLevelInfoByID(67).IsNewRecord(1000);
            Assert.True(data.GetNextLevelLock(67));
            Assert.False(data.GetLevelInfoByID(11).GetIsUnlock());
        }

        [Fact]
        public void TheStarBarFillsToTheScoreBands()
        {
            Boot game = new Boot();
            // Level 11: stars at 100, 250 and 400.
            (int score, float fill, bool[] lit, bool record)[] cases =
            {
                (50, 0.0675f, new[] { false, false, false }, true),
                (250, 0.5f, new[] { true, true, false }, true),
                (200, 0.4f, new[] { true, false, false }, false),
                (320, 0.8f, new[] { true, true, false }, true),
                (900, 1f, new[] { true, true, true }, true),
            };
            foreach (var c in cases)
            {
                TMonoSingleton<UIShowControl>.S.OpenScorePanel(c.score, 1, 1, false);
                game.Run("wait 2");
                // Fill is compared to four decimal places after the panel has had two seconds of
                // play time.
                Assert.Equal(c.fill, ScoreImage("m_MyFillImg").fillAmount, 4);
                Assert.Equal(c.lit, LitStars());
                Assert.Equal(c.record, ScoreImage("m_NewRecord").gameObject.activeSelf);
            }
        }
    }
}
