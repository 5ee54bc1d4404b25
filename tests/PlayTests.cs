/*
 * Plays levels through Boot commands and checks the character's hold, jump, flip and landing
 * cycle, along with scoring, deaths, restart and the landing multiplier. The character's animator
 * state is read directly from the level's character. Contacts are simulated by 'contact A B'
 * commands, and the assertions show which pairs land, collect or kill. The helpers turn the
 * animator hash back into a state name and pull numbers out of screen text.
 * PlayLevelElevenAfterTheGuide is also the starting point for the save and score tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace SydaTia.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Only these names can be recognised; any other animator state makes State return null.
        /// </summary>
        private static readonly string[] States = { "Idle", "Idle2Hold", "Hold_ing", "Hold2Jump", "2Sky", "Sky_ing", "Sky2Knee", "Knee_ing", "Knee2Sky" };

        // The character's animator state, by name.
        public static string State()
        {
            // Layer 0's short name hash is matched against Animator.StringToHash of each
            // candidate, so the names must match the animator's states exactly.
            int hash = LevelControl.S.m_Liam.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).shortNameHash;
            return States.FirstOrDefault(name => Animator.StringToHash(name) == hash);
        }

        public static int Number(string screen, string label)
        {
            // Takes the first run of digits right after the label. If the label is missing the
            // group is empty and int.Parse throws, which fails the calling test.
            return int.Parse(Regex.Match(screen, Regex.Escape(label) + @"(\d+)").Groups[1].Value);
        }

        // A fresh player leaves the guide by its back button: level 11 is unlocked and selected.
        public static Boot PlayLevelElevenAfterTheGuide()
        {
            Boot game = new Boot();
            game.Run("click m_PlayButton", "click m_GuideButton", "wait 2", "click m_BackButton", "click m_PlayBtn");
            return game;
        }

        [Fact]
        public void HoldReleaseTuckAndLandScoresFlipsAirtimeAndTheMultiplier()
        {
            Boot game = PlayLevelElevenAfterTheGuide();
            Assert.Contains("m_Title: FOREST HOUSE : 1", game.lastScreen);
            Assert.Equal("Idle", State());
            string screen = game.Run("press");
            Assert.Equal("Hold_ing", State());
            // Holding already adds to the score before any jump.
            Assert.True(Number(screen, "m_currentScoreText: ") > 0);
            screen = game.Run("release");
            Assert.Equal("2Sky", State());
            Assert.Contains("> sound: jumpsound", screen);
            game.Run("contact Gem Liam");
            Assert.Equal("Sky_ing", State());
            screen = game.Run("press");
            Assert.Equal("Knee_ing", State());
            // The flip text is accepted from the press screen or from the half second after it.
            Assert.Contains("m_rotateFlipCountText: FLIP + 100", screen + game.Run("wait 0.5"));
            screen = game.Run("release");
            Assert.Equal("Sky_ing", State());
            int live = Number(screen, "m_currentScoreText: ");

            screen = game.Run("contact LeftFoot Ground");
            // Landing on a foot puts the character's x rotation back to zero, compared to three
            // decimal places.
            Assert.Equal(0f, LevelControl.S.m_Liam.transform.localEulerAngles.x, 3);
            Assert.Contains("m_multipleCount: × 1.5", screen);
            screen = game.Run("wait 3");
            // The final score is the live score times the multiplier, truncated: a live 200 would
            // end as 300.
            Assert.Contains("m_Title:  Score : " + (int)(live * 1.5f), screen);
            screen = game.Run("click m_BackToHomeBtn");
            // The gem contact shows up as one diamond, the landing earns three stars, and slot 2
            // opens.
            Assert.Contains("m_Diamond: 1", screen);
            Assert.Contains("m_Stars: 3", screen);
            Assert.Contains("Page1/Level2/LevelItem(Clone)/m_LevelSelectButton", screen);
        }

        [Fact]
        public void BadContactsKillAndRestartStartsOverEvenWithTheFingerDown()
        {
            Boot game = new Boot();
            game.Run("click m_PlayButton", "click m_WonderfullButton", "click Level1/LevelItem(Clone)/m_LevelSelectButton", "click m_PlayBtn");
            // A head touching the ground before any jump does not end the level.
            game.Run("contact Head Ground", "wait 1");
            Assert.DoesNotContain("== ScorePanel", game.lastScreen);
            // A foot touching the ground while holding keeps the hold state.
            game.Run("press", "contact LeftFoot Ground");
            Assert.Equal("Hold_ing", State());
            // After a jump, a head contact ends the run with a score of 0.
            string screen = game.Run("release", "press", "contact Head Ground", "wait 2");
            Assert.Contains("m_Title:  Score : 0", screen);

            // Restart goes back to Idle even though the last input was a press with no release.
            game.Run("click m_ReStartBtn");
            Assert.Equal("Idle", State());
            Assert.DoesNotContain("== ScorePanel", game.lastScreen);
            game.Run("press", "release", "contact RightFoot die");
            Assert.Contains("m_Title:  Score : 0", game.Run("wait 2"));

            screen = game.Run("click m_DetailButton");
            Assert.Contains("m_DetailGoal/m_goal3: 400", screen);
            Assert.DoesNotContain("m_goal3", game.Run("click m_DetailGoal"));
            // The first four replays from the detail screen show no ad; the fifth shows the
            // MainInter ad.
            for (int i = 1; i < 5; i++)
            {
                Assert.DoesNotContain("ad shown", game.Run("click m_restartButton"));
            }
            Assert.Contains("> ad shown: MainInter", game.Run("click m_restartButton"));
            Assert.DoesNotContain("== ScorePanel", game.lastScreen);
            screen = game.Run("click m_backHomeButton");
            Assert.Contains("== SelectPanel", screen);
            Assert.DoesNotContain("== GameingPanel", screen);
        }

        [Fact]
        public void TheMultiplierFollowsTheDistanceToTheTarget()
        {
            Boot game = new Boot();
            game.Run("click m_PlayButton", "click m_WonderfullButton", "click Level1/LevelItem(Clone)/m_LevelSelectButton", "click m_PlayBtn");
            // Each case gives an x offset, a z offset and the expected multiplier. The character
            // is placed 7 units above the target and the multiplier is read directly, without
            // landing.
            Vector3 target = PlayerControl.S.GetTargetPosition();
            float[][] cases =
            {
                new[] { 0.6f, 1.1f, 2f }, new[] { 0f, 1.3f, 1.5f }, new[] { 0.8f, 0f, 1.5f }, new[] { 1.8f, -3.2f, 1.5f },
                new[] { 2f, 0f, 1.2f }, new[] { 0f, 3.4f, 1.2f }, new[] { -3.2f, 5.5f, 1.2f }, new[] { 3.4f, 0f, 1f }, new[] { 0f, -5.7f, 1f },
            };
            foreach (float[] c in cases)
            {
                LevelControl.S.m_Liam.transform.position = target + new Vector3(c[0], 7f, c[1]);
                Assert.Equal(c[2], TMonoSingleton<LevelControl>.S.ReturnPlayerMultiple());
            }
        }
    }
}
