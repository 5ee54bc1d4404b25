using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Starts play once the modules are in: loads the save, prepares the managers and opens the
    /// start screen.
    /// </summary>
    public class GameplayMgr : AbstractModule
    {
        private PlayerInfoMgr m_PlayerInfoMgr;

        protected override void OnComAwake()
        {
            // The save is loaded first: the wheel manager reads its wheel data when created.
            m_PlayerInfoMgr = new PlayerInfoMgr();

            TMonoSingleton<WheelMgr>.S.InitWheelIds();
            DataClassHandler<PlayerInfo>.data.wheelData.CheckWheelChance();
            TMonoSingleton<SoundControl>.S.InitMgr();
            // The initial terrain shows level 1; levels are 1-based.
            TMonoSingleton<LevelControl>.S.m_CurrentLevelIndex = 1;
            TMonoSingleton<LevelControl>.S.InitMgr();

            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.StartPanel);
        }
    }
}
