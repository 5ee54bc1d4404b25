/*
 * Fills one wheel slot with its reward amount as text and an icon sprite looked up through the
 * owning WheelPanel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelObjBase : MonoBehaviour
    {
        [SerializeField] private Text m_TxtDes;
        [SerializeField] private Image m_ImgIcon;
        [SerializeField] private Image m_ImgTxt;

        public void UpdateUI(TDWheel tdWheel, WheelPanel panel)
        {
            m_TxtDes.text = string.Format("{0}", tdWheel.amount);
            m_ImgIcon.sprite = panel.FindSprite(tdWheel.desIcon, true);
        }
    }
}
