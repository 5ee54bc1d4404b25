/*
 * Checks what survives a restart. Each test points Boot at a save directory, plays or quits, then
 * builds a new Boot over the same directory. It then reads the restored stars, unlocks, best
 * score, wheel chances and rate flag. Between runs EditSave rewrites PlayerInfo.json to make the
 * save look older, which is what triggers the daily wheel refill.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace SydaTia.Tests
{
    public class SaveTests
    {
        private static string Line(string screen, string name)
        {
            // Returns the whole 'name: …' line up to its end, since . stops at a newline, or an
            // empty string when the name is absent.
            return Regex.Match(screen, Regex.Escape(name) + ": .*").Value;
        }

        /// <summary>
        /// Changes the save file as an older save of the player would have it.
        /// </summary>
        private static void EditSave(string dir, int daysAgo, int chance)
        {
            string path = Path.Combine(dir, "PlayerInfo.json");
            string save = File.ReadAllText(path);
            // The first start time becomes a long date string daysAgo days back, and every chance
            // value in the file is overwritten.
            save = Regex.Replace(save, "\"fistStartTimeString\": \".*\"",
                "\"fistStartTimeString\": \"" + DateTime.Now.AddDays(-daysAgo).ToLongDateString() + "\"");
            File.WriteAllText(path, Regex.Replace(save, "\"chance\": \\d+", "\"chance\": " + chance));
        }

        [Fact]
        public void ProgressGemsAndWheelChancesComeBackOnTheNextStart()
        {
            string dir = Boot.NewSaveDir();
            Boot game = new Boot(dir);
            string screen = game.Run("click m_PlayButton");
            // A new save starts with three wheel chances and HasRate stored as 0, where the -1
            // default would mean the key is unset.
            Assert.Contains("m_WheelChanceText: ×3", screen);
            Assert.Equal(0, PlayerPrefs.GetInt("HasRate", -1));

            // The guide opens level 11 (it freezes time for its prompts, so wait before going back).
            game.Run("click m_GuideButton", "wait 2", "click m_BackButton", "click Level1/LevelItem(Clone)/m_LevelSelectButton",
                "press", "wait 0.5", "release", "wait 0.6", "press", "wait 1", "release", "contact LeftFoot Ground", "wait 4");
            // Scoring 608 on level 11 earns three stars, which adds a fourth chance.
            Assert.Contains("m_Title:  Score : 608", game.lastScreen);
            Assert.Contains("m_WheelChanceText: ×4", game.lastScreen);
            // Two draws spend two chances, so the next start shows ×2.
            screen = game.Run("click m_WheelButton", "click m_BtnDraw", "wait 6", "click m_BtnClaim", "wait 2",
                "click m_BtnDraw", "wait 6", "click m_BtnClaim", "wait 2");
            // The wheel score line must be non-zero now and must show the same after the restart.
            string tickets = Line(screen, "m_TxtScore");
            Assert.NotEqual("m_TxtScore: x0", tickets);
            game.Run("quit");

            game = new Boot(dir);
            screen = game.Run("click m_PlayButton");
            Assert.Contains("m_Stars: 3", screen);
            // After the restart slot 2 is open and slot 3 is still locked.
            Assert.Contains("[Page1/Level2/LevelItem(Clone)/m_LevelSelectButton]", screen);
            Assert.Contains("[Page1/Level3/LevelItem(Clone)/m_ShopTipsButton]", screen);
            Assert.Contains("m_WheelChanceText: ×2", screen);
            screen = game.Run("click Level1/LevelItem(Clone)/m_LevelSelectButton");
            Assert.Contains("m_StarsObj/m_BestScore: Best Record: 608", screen);
            Assert.Contains(tickets, game.Run("click m_WheelButton"));
        }

        [Fact]
        public void AStarFromAnAdIsSavedByTheTimedSave()
        {
            Boot game = PlayTests.PlayLevelElevenAfterTheGuide();
            // The same inputs score 396 for two stars in the score tests; the ad adds the third.
            game.Run("press", "release", "wait 1", "contact LeftFoot Ground", "wait 5", "click m_ADDStarsButton", "wait 3");
            // The app is killed, not quit, so only the timed save has run.
            new Boot(Application.persistentDataPath);
            Assert.Equal(3, DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(11).m_StarsCount);
        }

        [Fact]
        public void ASaveFromAnEarlierDayRefillsTheWheelOnceADay()
        {
            string dir = Boot.NewSaveDir();
            new Boot(dir).Run("quit");
            // A save from two days back with one chance is refilled to three on start.
            EditSave(dir, 2, 1);
            Boot game = new Boot(dir);
            Assert.Contains("m_WheelChanceText: ×3", game.Run("click m_PlayButton"));
            game.Run("quit");

            // The same day again: no second refill.
            EditSave(dir, 2, 1);
            Assert.Contains("m_WheelChanceText: ×1", new Boot(dir).Run("click m_PlayButton"));
        }
    }
}
