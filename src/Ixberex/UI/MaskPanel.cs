namespace Ixberex
{
    /// <summary>
    /// EngineUI.MaskPanel: the dimming layer that pop-ups open as a depend panel. UIMgr keeps it
    /// just below the topmost panel that depends on it; its prefab covers the screen and so
    /// takes the touches meant for panels below.
    /// </summary>
    public class MaskPanel : AbstractPanel
    {
    }
}
