/*
 * Shows one redeem card: the sprite comes from the owning panel's lookup, and the ticket cost
 * string is parsed to an int and shown with group separators.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CardPrefab : UListItemView
    {
        [SerializeField]
        Image m_ImgCard;
        [SerializeField]
        Text m_TxtCost;

        public void Init(TDCards tdCard, RedeemPanel panel)
        {
            m_ImgCard.sprite = panel.FindSprite(tdCard.icon, true);
            m_TxtCost.text = string.Format("{0:N0}", int.Parse(tdCard.needTikcets));
        }
    }
}
