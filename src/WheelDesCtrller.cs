/*
 * Shows a hint bubble that fades its background image and text in, then moves on to the next of
 * three fixed messages and fades out three seconds later, or at once when the player presses on
 * it. The message index is static, so progress through the messages is shared by every instance
 * and kept between shows.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelDesCtrller : MonoBehaviour,IPointerDownHandler
    {
        [SerializeField] private Text m_TxtDes;
        [SerializeField] private Image m_ImgBg;
        List<string> m_PreDeses = new List<string>{"Something you might like!","Play roulette to get gift cards!", "Redeem rewards by playing game!" };
        private static int m_DesIndex;
        private float m_Duration = 0.3f;

        private void Awake()
        {
            m_ImgBg.gameObject.SetActive(false);
        }
        public void ShowDes()
        {
            m_TxtDes.color = Color.clear;
            m_ImgBg.color = Color.clear;
            m_ImgBg.gameObject.SetActive(true);
            m_TxtDes.text = m_PreDeses[m_DesIndex];
            m_ImgBg.DOColor(Color.white, m_Duration);
            m_TxtDes.DOColor(Color.white, m_Duration).OnComplete(UpateWords);
        }

        void HideDes(float delay = 0)
        {
            // Killing running tweens first stops a fade-in or a pending delayed fade-out from
            // fighting this one.
            m_ImgBg.DOKill();
            m_TxtDes.DOKill();
            m_ImgBg.DOColor(Color.clear, m_Duration).SetDelay(delay);
            m_TxtDes.DOColor(Color.clear, m_Duration).SetDelay(delay).OnComplete(()=> {
                m_ImgBg.gameObject.SetActive(false);
            });
        }

        void UpateWords()
        {
            m_DesIndex++;
            // The index clamps at the last entry instead of wrapping, so after the third show the
            // final message repeats.
            if (m_DesIndex > m_PreDeses.Count-1)
            {
                m_DesIndex = m_PreDeses.Count-1;
            }
            HideDes(3);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            HideDes();
        }


    }
}
