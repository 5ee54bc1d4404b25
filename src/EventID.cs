namespace SydaTia.Game
{
    /// <summary>
    /// Event keys of the game, sent through the framework's EventSystem.
    /// </summary>
    public enum EventID
    {
        MoneyNotEnough = 10000,
        OnGemAdd,
        OnTicketsFly,
        OnWheelPlay,
        WheelChanceChanged,
        OnStarAchievementRefresh,
        OnGameingPanelRestartGame,
        OnGameingPanelShowMultipleScore,
        OnShowRotateFlipCount,
        OnShowMultipleCount,
        OnShowTitle,
    }
}
