/*
 * Drives the wheel, reward and redeem panels through Boot's text screen, reading labelled values
 * with a regex and the wheel state through the shared player data. The tests follow a spin on a
 * free chance and then one paid for with an ad, the reward panel's claim, ad multiplier and back
 * key, the redeem cards with their icons and costs, and the draw rules checked against a small
 * wheel table loaded from tab-separated text. Chances, spin counts and gems live in that player
 * data, and each test starts by creating a Boot.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ixberex;
using SydaTia.Game;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Tests
{
    public class WheelTests
    {
        /// <summary>
        /// Read anew on every access rather than stored, so it reflects the player data present at
        /// that moment.
        /// </summary>
        private static WheelData wheelData
        {
            get { return DataClassHandler<PlayerInfo>.data.wheelData; }
        }

        /// <summary>
        /// Collects the text after each "label: " in the screen, one match per line since the dot
        /// stops at a newline, with trailing whitespace trimmed.
        /// </summary>
        private static string[] Values(string screen, string label)
        {
            return Regex.Matches(screen, label + ": (.*)").Select(m => m.Groups[1].Value.TrimEnd()).ToArray();
        }

        [Fact]
        public void WheelSpinsOnAFreeChanceThenAfterAnAdAndHandsThePrizeToItsHandler()
        {
            Boot game = new Boot();
            // Taking two chances away leaves one, which the panel shows as FREE x1 and which the
            // first spin uses up.
            wheelData.AddChance(-2);
            string screen = game.Run("click m_PlayButton", "click m_WheelButton");
            // Only the first eight m_TxtDes values are compared, which are the slot amounts in
            // order.
            Assert.Equal(new[] { "20", "50", "100", "200", "500", "1000", "2000", "5000" }, Values(screen, "m_TxtDes").Take(8));
            Assert.Contains("m_TxtDraw: FREE x1", screen);

            // While the wheel turns, the close button is switched off, so the host refuses the
            // click.
            screen = game.Run("click m_BtnDraw", "click m_BtnClose");
            Assert.Contains("host: no button m_BtnClose", screen);
            Assert.Contains("[m_BtnClose] (off)", screen);
            // At 3.5 seconds the draw text has gone but no reward panel is up yet.
            screen = game.Run("wait 3.5");
            Assert.DoesNotContain("m_TxtDraw", screen);
            Assert.DoesNotContain("== RewardPanel", screen);
            Assert.Equal(0, wheelData.chance);

            // Spin 1 is the table's guaranteed 500 slot.
            screen = game.Run("wait 0.6");
            Assert.Contains("m_TxtReward: +500 Tickets", screen);
            // Once the reward shows, nothing on screen is switched off any more.
            Assert.DoesNotContain("(off)", screen);

            // With no chance left, the draw button first shows a rewarded ad and logs the spin
            // start.
            screen = game.Run("click m_BtnClaim", "click m_BtnDraw");
            Assert.Contains("ad shown: ShopReward (WheelPanel)", screen);
            Assert.Contains("analytics: StartWheel", screen);
            screen = game.Run("wait 4.5");
            Assert.Contains("== RewardPanel", screen);
            // The free spin and the ad-paid spin make two.
            Assert.Equal(2, wheelData.totalWheelCount);
        }

        [Fact]
        public void RewardClaimsOrMultipliesAfterAnAdAndTheTicketsReachTheGems()
        {
            Boot game = new Boot();
            // The first spin again lands on the guaranteed 500 tickets, which the panel offers to
            // double.
            string screen = game.Run("click m_PlayButton", "click m_WheelButton", "click m_BtnDraw", "wait 4.5");
            Assert.Contains("m_TxtReward: +500 Tickets", screen);
            Assert.Contains("m_TxtDouble: x2", screen);
            screen = game.Run("click m_BtnDouble");
            Assert.Contains("ad shown: ShopReward (RewardPanel)", screen);
            Assert.DoesNotContain("== RewardPanel", screen);
            // Watching the ad doubles 500 to 1000, which shows as the score once the panel has
            // closed.
            Assert.Contains("m_TxtScore: x1000", game.Run("wait 0.5"));

            // 200 tickets and fewer are tripled by the ad; the back key claims them as they are.
            TSingleton<HandlerMgr>.S.GetHandlerByName("TicketHandler").handler(200);
            screen = game.Run("screen");
            Assert.Contains("m_TxtReward: +200 Tickets", screen);
            Assert.Contains("m_TxtDouble: x3", screen);
            screen = game.Run("click m_BtnDouble", "wait 0.5");
            // 200 tripled is 600, taking the score from 1000 to 1600.
            Assert.Contains("m_TxtScore: x1600", screen);

            TSingleton<HandlerMgr>.S.GetHandlerByName("TicketHandler").handler(50);
            // Escape claims the 50 as they are, so 1600 becomes 1650, and the gems hold that same
            // total.
            screen = game.Run("key Escape", "wait 0.5");
            Assert.DoesNotContain("== RewardPanel", screen);
            Assert.Contains("m_TxtScore: x1650", screen);
            Assert.Equal("1650", DataClassHandler<PlayerInfo>.data.GetGems().ToString());
        }

        [Fact]
        public void RedeemShowsEachCardWithItsIconAndCostAndHides()
        {
            Boot game = new Boot();
            string screen = game.Run("click m_PlayButton", "click m_WheelButton", "click m_BtnTicket");
            // Costs are shown with thousands separators.
            Assert.Equal(new[] { "5,000", "10,000", "25,000", "50,000" }, Values(screen, "m_TxtCost"));
            AbstractPanel redeem = TMonoSingleton<UIMgr>.S.FindPanel(UIID.RedeemPanel);
            // Each card's icon is the first child image whose sprite name starts with GiftCard,
            // and the icons come in the same order as the costs.
            string[] icons = redeem.GetComponentsInChildren<CardPrefab>()
                .Select(card => card.GetComponentsInChildren<Image>().First(image => image.sprite != null && image.sprite.name.StartsWith("GiftCard")).sprite.name).ToArray();
            Assert.Equal(new[] { "GiftCard5", "GiftCard10", "GiftCard25", "GiftCard50" }, icons);

            screen = game.Run("key Escape");
            Assert.Contains("sound: sound_click", screen);
            Assert.DoesNotContain("== RedeemPanel", screen);
            Assert.Contains("== WheelPanel", screen);

            // Reopening gives exactly four cards again, none left over from the first opening.
            screen = game.Run("click m_BtnTicket");
            Assert.Equal(4, Values(screen, "m_TxtCost").Length);
            screen = game.Run("click m_BtnClose");
            Assert.DoesNotContain("== RedeemPanel", screen);
            Assert.Contains("== WheelPanel", screen);
        }

        [Fact]
        public void DrawGivesGuaranteedSlotsOnTheirSpinsElseWeightsAtTheLevelElseSlotZero()
        {
            new Boot();
            // Only one weight is above zero at each level, so every weighted draw has one answer.
            string table = "Id\tAmount\tHandlerName\tCheckMethod\tRewardCount\tWheelCount\tWheelWeights\n"
                + "0\t1\tTicketHandler\t\t0\t\t0,0,0\n"
                + "1\t2\tTicketHandler\t\t0\t\t5,0,0\n"
                + "2\t3\tTicketHandler\t0\t2\t2,4\t0,0,0\n"
                + "3\t4\tTicketHandler\t1\t1\t3,5\t0,9,0\n";
            TDWheelTable.Reload(Encoding.UTF8.GetBytes(table));
            WheelMgr wheel = TMonoSingleton<WheelMgr>.S;
            // Called after Reload, so the wheel ids come from the four-row table.
            wheel.InitWheelIds();

            // Spins 2 and 4 give id 2 and spin 3 gives id 3. Spin 5 is listed for id 3, but id 3
            // has already given its RewardCount of one, so that spin falls back to the weights,
            // where only id 1 weighs anything at level 0; spins 1 and 6 do the same.
            int[] draws = Enumerable.Range(0, 6).Select(i => wheel.GetRandamRewardId()).ToArray();
            Assert.Equal(new[] { 1, 2, 3, 2, 1, 1 }, draws);
            // Guaranteed hits are counted by CheckMethod: the two from id 2, with 0, go to the
            // coin count, and the one from id 3, with 1, goes to the score count.
            Assert.Equal(2, wheelData.totalMaxCoinCount);
            Assert.Equal(1, wheelData.totalMaxScoreCount);

            wheelData.SetWeight(1);
            // At weight level 1 only id 3 has a weight, 9.
            Assert.Equal(3, wheel.GetRandamRewardId());
            wheelData.SetWeight(2);
            // At level 2 every weight is zero, so the draw falls to slot 0.
            Assert.Equal(0, wheel.GetRandamRewardId());
        }
    }
}
