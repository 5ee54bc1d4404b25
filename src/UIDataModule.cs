/*
 * Registers UI panels with UIDataTable, mapping each panel id to a prefab path under a shared
 * prefix. RegisterStaticPanel is static, sets the prefix, turns AB mode off and registers only the
 * logo panel. When the component awakes, it sets the same prefix, turns AB mode on and registers
 * the full set of engine, SDK and game panels, so the two paths differ in mode and in how many
 * panels they add.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class UIDataModule : AbstractModule 
	{
		public static void RegisterStaticPanel()
		{
			InitUIPath ();
			// AB mode is off for this logo registration; RegisterAllPanel switches it on later.
			UIDataTable.SetABMode (false);
			UIDataTable.AddPanelData<UIID> (UIID.LogoPanel, null, "LogoPanel/LogoPanel", true);
		}

		/// <summary>
		/// The prefix is set before any panel is registered, then the whole panel list is added in
		/// AB mode.
		/// </summary>
		protected override void OnComAwake ()
		{
			InitUIPath ();
			RegisterAllPanel ();
		}

		private static void InitUIPath()
		{
			//统一设置UI路径
			PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
			PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
		}

		//AB模式下使用统一的前缀路径
		private void RegisterAllPanel()
		{
			UIDataTable.SetABMode (true);

			// 全局通用
            UIDataTable.AddPanelData<EngineUI> (EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            // AdDisplayer is the only entry here registered with false as its fourth argument;
            // every other entry passes true.
            UIDataTable.AddPanelData<SDKUI>(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true);

            // Common
            UIDataTable.AddPanelData<UIID>(UIID.RatePanel, null, "GamePanel/RatePanel", true);
            UIDataTable.AddPanelData<UIID>(UIID.BackPanel, null, "GamePanel/BackPanel", true);
            UIDataTable.AddPanelData<UIID>(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel", true);
            UIDataTable.AddPanelData<UIID>(UIID.StartPanel, null, "GamePanel/StartPanel", true);
            UIDataTable.AddPanelData<UIID>(UIID.SelectPanel, null, "GamePanel/SelectPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.GameingPanel, null, "GamePanel/GameingPanel", true);
            UIDataTable.AddPanelData<UIID>(UIID.ScorePanel, null, "GamePanel/ScorePanel", true, 1);

            // Tips/Guide
            UIDataTable.AddPanelData<UIID>(UIID.MyTipsPanel, null, "GamePanel/MyTipsPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.MyGuidePanel, null, "GamePanel/MyGuidePanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.StarRatePanel, null, "GamePanel/StarRatePanel", true, 1);

            // Extra
            UIDataTable.AddPanelData<UIID>(UIID.WheelPanel, null, "GamePanel/WheelPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.RedeemPanel, null, "GamePanel/RedeemPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.RewardPanel, null, "GamePanel/RewardPanel", true, 1);
        }
    }
}
