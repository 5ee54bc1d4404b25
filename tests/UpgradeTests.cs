/*
 * Exercises upgrade items built from a named table. A helper fills a shared list on first use and
 * hands out one handler per key, and each click raises an item's level, price and effect value.
 * The checks trace the price formula of each level band, float effects under a comma-decimal
 * locale, the grinder's staged growth, and an item that stays locked. Each test creates a Boot
 * before any helper is built.
 */
using System.Collections.Generic;
using System.Globalization;
using SydaTia.Game;
using Xunit;

namespace SydaTia.Tests
{
    public class UpgradeTests
    {
        [Fact]
        public void AnItemOfTheOwnerLevelsUpWithItsPriceAndValue()
        {
            // The Boot instance is never read; it is created only so that its setup has run before
            // the helper is built.
            new Boot();
            List<UpgradeInfo> items = new List<UpgradeInfo>();
            UpgradeInfoHelper helper = new UpgradeInfoHelper("Main", items);
            // True here because the list was empty and the Main table filled it.
            Assert.True(helper.InitAsTable());
            Assert.Equal(3, items.Count);

            IntUpgradeHandler jump = (IntUpgradeHandler)helper.GetHandlerByKey("JumpPower");
            Assert.Equal(1, jump.info.GetItemLevel());
            Assert.Equal("50", jump.info.GetPrice().ToString());
            Assert.Equal(12, jump.effectValue);
            // One click takes level 1 to 2, which raises the price from 50 to 60 and the jump
            // value from 12 to 14.
            jump.ProcessClickAction();
            Assert.Equal(2, jump.info.GetItemLevel());
            Assert.Equal("60", jump.info.GetPrice().ToString());
            Assert.Equal("14", jump.GetDisplayEffectValue(false));

            // The saved items come back through a new helper, which adds nothing more.
            UpgradeInfoHelper loaded = new UpgradeInfoHelper("Main", items);
            // The same list is passed in, so the level 2 reached above is what the new helper
            // reads.
            Assert.False(loaded.InitAsTable());
            Assert.Equal(2, loaded.GetHandlerByKey("JumpPower").info.GetItemLevel());
        }

        [Fact]
        public void PricesFollowTheirLevelBandsAndEachHandlerItsValue()
        {
            new Boot();
            UpgradeInfoHelper main = new UpgradeInfoHelper("Main", new List<UpgradeInfo>());
            main.InitAsTable();

            // 20 and below A·L+B+C, 21 to 50 A·(L−B)^C, above 50 C·(A/10)^(B+L).
            UpgradeInfo jump = main.GetHandlerByKey("JumpPower").info;
            // Level 1 plus 20 is 21, the first level of the middle band, priced at 242.
            jump.AddItemLevel(20);
            Assert.Equal("242", jump.GetPrice().ToString());
            // Adding 30 more reaches 51, the first level of the top band, priced at 3228.
            jump.AddItemLevel(30);
            Assert.Equal("3228", jump.GetPrice().ToString());

            // Float values start from the shifted level floored at 1, read alike under any locale.
            FloatUpgradeHandler spin = (FloatUpgradeHandler)main.GetHandlerByKey("SpinSpeed");
            Assert.Equal(1.5f, spin.effectValue);
            Assert.Equal("0", spin.GetUpgradeEffect());
            CultureInfo culture = CultureInfo.CurrentCulture;
            // This locale writes decimals with a comma, which tests that the float value is
            // handled the same way under it; the old culture is put back before asserting.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            spin.ProcessClickAction();
            spin.ProcessClickAction();
            CultureInfo.CurrentCulture = culture;
            // The two clicks together add 0.5, taking 1.5 to 2.
            Assert.Equal(2f, spin.effectValue);

            // The grinder (id 0) adds up to 50, multiplies up to 100, then grows by powers.
            BigIntUpgradeHandler grinder = (BigIntUpgradeHandler)main.GetHandlerByKey("Grinder");
            Assert.Equal("0", grinder.effectValue.ToString());
            grinder.ProcessClickAction();
            Assert.Equal("10", grinder.effectValue.ToString());
            // The upgrade effect shown for the next step is 5, while the value itself already
            // stands at 10.
            Assert.Equal("5", grinder.GetUpgradeEffect());
            // Each 49 added levels plus one click moves the level by 50, so the value steps
            // through the stages named above, from 10 to 256 and then to 4281.
            grinder.info.AddItemLevel(49);
            grinder.ProcessClickAction();
            Assert.Equal("256", grinder.effectValue.ToString());
            grinder.info.AddItemLevel(49);
            grinder.ProcessClickAction();
            Assert.Equal("4281", grinder.effectValue.ToString());

            // An item that needs unlocking stays locked on a click and costs nothing.
            UpgradeInfoHelper skill = new UpgradeInfoHelper("Skill", new List<UpgradeInfo>());
            skill.InitAsTable();
            // The Skill table yields a single item.
            Assert.Single(skill.GetUpgradeInfoList());
            UpgradeHandler boost = skill.GetHandlerByKey("GemBoost");
            boost.ProcessClickAction();
            // A level of -1 marks the item as locked, and the click leaves it so.
            Assert.Equal(-1, boost.info.GetItemLevel());
            Assert.Equal("0", boost.info.GetPrice().ToString());
        }
    }
}
