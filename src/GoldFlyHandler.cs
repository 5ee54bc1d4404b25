/*
 * Plays a floating text effect: it sets the label's text and colour at a world position, then
 * grows, rises and fades it in one DOTween sequence, and returns it to WorldUIPanel's gold-text
 * pool when done.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class GoldFlyHandler : WorldUIBindPos
    {
        [SerializeField] private Text m_GoldFlyLabel;

        private long m_Score = -1;
        public void Show(string label, Vector3 position, Color color,float move = 60)
        {
            m_GoldFlyLabel.text = label;
            m_GoldFlyLabel.color = color;
            followPosition = position;
            Sequence sq = DOTween.Sequence();
            // Scale is reset to one on completion so a pooled instance starts its next Show at
            // normal size.
            sq.Append(transform.DOScale(1.4f, 0.55f).SetEase(Ease.InCubic).OnComplete(()=> {
                transform.localScale = Vector3.one;
            }));
            // Inserted at time 0 so it runs alongside the scale; with its 0.1 s delay it ends at
            // 0.6 s, the last of the three tweens, and only its completion sends the object back
            // to the pool.
            sq.Insert(0f, transform.DOBlendableLocalMoveBy(new Vector3(0f, move, 0f), 0.5f).SetEase(Ease.Linear).SetDelay(0.1f)
                .OnComplete(()=> {
                    WorldUIPanel.S.RecyleGoldFlyText(this);
                }));
            sq.Insert(0f,m_GoldFlyLabel.DOFade(0f, 0.55f).SetEase(Ease.InCubic).OnComplete(()=> {
                m_GoldFlyLabel.DOKill();
            }));
        }
    }
}
