using DG.Tweening;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A panel that scales in when it opens and scales out on HideSelfWithAnim, then calls
    /// OnPanelHideComplete (where subclasses close themselves). The tweens run on unscaled time,
    /// so they also finish while the game is paused.
    /// </summary>
    public class AbstractAnimPanel : AbstractPanel
    {
        private const float ANIM_TIME = 0.2f;
        private const float HIDE_SCALE = 0.6f;

        private Tween m_AnimTween;
        private bool m_IsHiding;

        protected override void OnOpen()
        {
            StopAnim();
            transform.localScale = Vector3.one * HIDE_SCALE;
            m_AnimTween = transform.DOScale(1f, ANIM_TIME).SetUpdate(true);
        }

        protected override void OnClose()
        {
            StopAnim();
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Ignored while a hide is already running or the panel is closed.
        /// </summary>
        protected void HideSelfWithAnim()
        {
            if (m_IsHiding || !isOpen)
            {
                return;
            }
            StopAnim();
            m_IsHiding = true;
            m_AnimTween = transform.DOScale(0f, ANIM_TIME).SetUpdate(true).OnComplete(OnHideAnimComplete);
        }

        protected virtual void OnPanelHideComplete()
        {
        }

        private void OnHideAnimComplete()
        {
            m_AnimTween = null;
            m_IsHiding = false;
            OnPanelHideComplete();
        }

        private void StopAnim()
        {
            m_IsHiding = false;
            if (m_AnimTween != null)
            {
                m_AnimTween.Kill();
                m_AnimTween = null;
            }
        }
    }
}
