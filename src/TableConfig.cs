using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The tables TableModule loads at start: those the game reads.
    /// </summary>
    public static class TableConfig
    {
        public static TDTableMetaData[] preLoadTableArray
        {
            get
            {
                return new TDTableMetaData[]
                {
                    TDLevelListTable.metaData,
                    TDCardsTable.metaData,
                    TDWheelTable.metaData,
                    TDUpgradeItemTable.metaData,
                    TDNoteValueTable.metaData,
                };
            }
        }
    }
}
