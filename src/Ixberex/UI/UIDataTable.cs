using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Engine-level panels, registered next to the game's own UIID panels.
    /// </summary>
    public enum EngineUI
    {
        FloatMessagePanel,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
    }

    /// <summary>
    /// Panels of the SDK layer.
    /// </summary>
    public enum SDKUI
    {
        AdDisplayer,
        OfficialVersionAdPanel,
    }

    /// <summary>
    /// How a panel was registered: its prefab path, the component type to add when the prefab has
    /// none, whether one instance is shared, and its sort order (higher is drawn above).
    /// </summary>
    public class PanelData
    {
        public static string PREFIX_PATH = "Resources/UI/Panels/{0}";

        public object uiID;
        public Type panelType;
        public string fullPath;
        public bool isSingleton;
        public int sortOrder;
        public bool isABMode;

        /// <summary>
        /// The path under Resources/ that Resources.Load takes. There are no asset bundles on this
        /// platform, so panels of both modes load from Resources/.
        /// </summary>
        public string resourcesPath
        {
            get
            {
                return fullPath.StartsWith("Resources/") ? fullPath.Substring("Resources/".Length) : fullPath;
            }
        }
    }

    public class PageData
    {
        public static string PREFIX_PATH = "Resources/UI/Panels/{0}";
    }

    /// <summary>
    /// Panel registry, looked up by enum id (the enum type is part of the key, so UIID and
    /// EngineUI members with the same value do not collide).
    /// </summary>
    public class UIDataTable
    {
        private static Dictionary<object, PanelData> m_PanelDataMap = new Dictionary<object, PanelData>();
        private static bool m_IsABMode;

        public static void SetABMode(bool isABMode)
        {
            m_IsABMode = isABMode;
        }

        /// <summary>
        /// The path is formatted with PanelData.PREFIX_PATH now, so the prefix must be set first.
        /// Adding an id again replaces its data.
        /// </summary>
        public static void AddPanelData<T>(T uiID, Type panelType, string path, bool singleton = true, int sortOrder = 0) where T : IConvertible
        {
            PanelData data = new PanelData();
            data.uiID = uiID;
            data.panelType = panelType;
            data.fullPath = string.Format(PanelData.PREFIX_PATH, path);
            data.isSingleton = singleton;
            data.sortOrder = sortOrder;
            data.isABMode = m_IsABMode;
            m_PanelDataMap[uiID] = data;
        }

        public static PanelData Get(object uiID)
        {
            PanelData data;
            m_PanelDataMap.TryGetValue(uiID, out data);
            return data;
        }
    }
}
