namespace SydaTia.Game
{
    /// <summary>
    /// Panel ids of the game; UIDataModule binds each to its prefab.
    /// </summary>
    public enum UIID
    {
        LogoPanel = 0,
        RatePanel,
        BackPanel,
        WorldUIPanel,
        StartPanel,
        SelectPanel,
        GameingPanel,
        ScorePanel,
        MyTipsPanel,
        MyGuidePanel,
        StarRatePanel,
        WheelPanel,
        RedeemPanel,
        RewardPanel,
    }
}
