/*
 * Checks rules in the level table and the player data directly, without clicking. It covers
 * parsing the tab-separated level table, stepping to the next and previous level ids, and turning
 * scores into stars, unlocks and wheel chances. Each test starts a Boot so the shared player data
 * and tables are loaded. The parse test replaces the static level table and restores the bundled
 * one in finally, because later tests read the same static state.
 */
using System.Text;
using System.Threading.Tasks;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using Xunit;

namespace SydaTia.Tests
{
    public class RulesTests
    {
        [Fact]
        public void LevelTableParseSkipsUnknownColumnsAndKeepsTheFirstOfADuplicateId()
        {
            Boot game = new Boot();
            // Note is not a known column and is skipped, and the blank line is ignored. Row 21
            // ends with a bare newline. The second 11 is rejected and the first kept. Row 12 has
            // two fields, so its missing values read as 0. That leaves three entries.
            string table = "ID\tGroup\tNote\tStar1\tStar2\tStar3\tSpecialAchievement\tTips\r\n"
                + "11\t1\tx\t100\t250\t400\tCollect the gem,Flip twice\t\r\n"
                + "\r\n"
                + "21\t2\ty\t130\t280\t430\tCollect the gem\tTip\n"
                + "11\t3\tz\t1\t2\t3\tdup\tdup\n"
                + "12\t1\n";
            try
            {
                TDLevelListTable.Parse(Encoding.UTF8.GetBytes(table));
                Assert.Equal(3, TDLevelListTable.count);
                TDLevelList first = TDLevelListTable.GetData(11);
                // The first row of group 1 gets index 0.
                Assert.Equal(new[] { 1, 0, 100, 250, 400 }, new[] { first.group, first.index, first.star1, first.star2, first.star3 });
                Assert.Equal("Collect the gem,Flip twice", first.specialAchievement);
                Assert.Equal("", first.tips);
                Assert.Equal("Tip", TDLevelListTable.GetData(21).tips);
                TDLevelList shortRow = TDLevelListTable.GetData(12);
                Assert.Equal(0, shortRow.star3);
                // Group 1 lists its ids in table order; the rejected duplicate, which named group
                // 3, is absent.
                Assert.Equal(new[] { 11, 12 }, TDLevelListTable.GetListByGroup(1).ConvertAll(l => l.iD).ToArray());
                // An id not in the table gives null rather than an exception.
                Assert.Null(TDLevelListTable.GetData(31));
                // TakeOutput returns the collected log lines, which include the error for the
                // duplicate id.
                Assert.Contains("[E] Invaild,  TDLevelListTable Id already exists 11", string.Join("\n", PlayerLoop.TakeOutput()));
            }
            finally
            {
                TDLevelListTable.Parse(Resources.Load<TextAsset>("Tables/level_list").bytes);
            }
        }

        [Fact]
        public async Task NextAndLastLevelIdsSkipTheTensAndTheSpecialSlot()
        {
            Boot game = new Boot();
            PlayerInfo data = DataClassHandler<PlayerInfo>.data;
            // Level 17 is followed by 21, so ids 18 to 20 are skipped; going back from 21 gives
            // 17.
            Assert.Equal(12, data.GetNextLevelID(11));
            Assert.Equal(17, data.GetNextLevelID(16));
            Assert.Equal(21, data.GetNextLevelID(17));
            Assert.Equal(11, data.GetLastLevelID(12));
            Assert.Equal(17, data.GetLastLevelID(21));
            Assert.False(data.GetNextLevelLock(17));
            data.UnLockNextLevel(17);
            Assert.True(data.GetLevelInfoByID(21).GetIsUnlock());
            // Unlocking after 17 opens 21, not 20.
            Assert.False(data.GetLevelInfoByID(20).GetIsUnlock());

            // The last level has no next level: nothing is unlocked and next stays on it.
            Task<int> next = Task.Run(() =>
            {
                data.UnLockNextLevel(67);
                return data.GetNextLevelID(67);
            });
            Assert.Same(next, await Task.WhenAny(next, Task.Delay(5000)));
            Assert.Equal(67, await next);
        }

        [Fact]
        public void StarsFromScoresTwoStarsOpenTheNextLevelAndFifteenTheSpecial()
        {
            Boot game = new Boot();
            PlayerInfo data = DataClassHandler<PlayerInfo>.data;
            LevelInfo level11 = data.GetLevelInfoByID(11);
            LevelInfo level12 = data.GetLevelInfoByID(12);
            int chances = data.wheelData.chance;

            // Level 11's stars are at 100, 250 and 400, so 249 is a record worth one star.
            Assert.True(level11.IsNewRecord(249));
            Assert.Equal(1, level11.m_StarsCount);
            Assert.False(level12.GetIsUnlock());
            // A lower score is not a record and keeps both the best score and the stars.
            Assert.False(level11.IsNewRecord(99));
            Assert.Equal(249, level11.GetScore());
            Assert.Equal(1, level11.m_StarsCount);
            // Two stars open level 12 but add no wheel chance.
            Assert.True(level11.IsNewRecord(250));
            Assert.Equal(2, level11.m_StarsCount);
            Assert.True(level12.GetIsUnlock());
            Assert.Equal(chances, data.wheelData.chance);
            // Only reaching three stars adds a chance: 400 then 900 give one extra chance in
            // total, not two.
            level11.IsNewRecord(400);
            level11.IsNewRecord(900);
            Assert.Equal(3, level11.m_StarsCount);
            Assert.Equal(chances + 1, data.wheelData.chance);

            // Slot 6 opens nothing below 15 stars in the group; 15 stars open the special level.
            LevelInfo level17 = data.GetLevelInfoByID(17);
            // Level 16 at 450 gives three stars, plus level 11's three makes 6.
            data.GetLevelInfoByID(16).IsNewRecord(450);
            Assert.False(level17.GetIsUnlock());
            Assert.Equal(6, data.GetAllStarsFromGroup(1));
            data.GetLevelInfoByID(12).IsNewRecord(410);
            data.GetLevelInfoByID(13).IsNewRecord(420);
            data.GetLevelInfoByID(14).IsNewRecord(280);
            // Levels 12, 13 and 14 add eight stars for a total of 14, one short of the 15 that
            // level 17 needs.
            Assert.Equal(14, data.GetAllStarsFromGroup(1));
            Assert.False(level17.GetIsUnlock());
            // Level 15 at 140 adds the fifteenth star and opens 17; 21 stays shut.
            data.GetLevelInfoByID(15).IsNewRecord(140);
            Assert.Equal(15, data.GetAllStarsFromGroup(1));
            Assert.True(level17.GetIsUnlock());
            Assert.False(data.GetLevelInfoByID(21).GetIsUnlock());
        }
    }
}
