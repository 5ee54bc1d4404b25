/*
 * Plays a guide timeline that the player steps through by holding a finger down. On first init the
 * GudePlace prefab is loaded and instantiated once, and its PlayableDirector and TimelineControll
 * are looked up. Later opens restart the timeline through that controller. Each start schedules a
 * freeze of Time.timeScale after a short delay; from then on the pointer handlers set the scale to
 * 1 while pressed and back to 0 on release, so the timeline moves only while held. The back button
 * opens the select panel, cancels the pending freeze and restores the time scale before closing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ixberex;
using UnityEngine.Playables;

namespace SydaTia.Game
{
    /// <summary>
    ///  通用指引窗口
    /// </summary>
    public class GuidePanel : AbstractPanel, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Button m_BackButton;
        /// <summary>
        /// Found on the loaded copy; the pointer handlers change the time scale only while this is
        /// set.
        /// </summary>
        PlayableDirector m_Playable;
        GameObject m_GudePlace;
        TimelineControll m_TimelineControll;
        bool m_isTapDown = false;
        bool m_isTapUp = false;
        /// <summary>
        /// Id the timer returns for the most recently scheduled freeze, kept so the back button can
        /// cancel it; -1 until one is scheduled.
        /// </summary>
        int m_FreezeTimer = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            if (m_GudePlace == null)
            {
                m_GudePlace = LoadMyguide();
                m_Playable = m_GudePlace.GetComponentInChildren<PlayableDirector>();
                m_TimelineControll = m_GudePlace.GetComponent<TimelineControll>();
                // The timeline runs for a 0.5 delay before it stops and waits for the first press.
                m_FreezeTimer = TMonoSingleton<Timer>.S.Post2Really((i) =>
                {
                    Time.timeScale = 0;
                }, 0.5f);
            }
            
            m_BackButton.onClick.AddListener(BackToSelectPanel);
    
        }
        protected override void OnOpen()
        {
            if (m_TimelineControll != null)
            {
                // Each reopen schedules a new freeze and replaces the stored id, then restarts the
                // timeline from its start.
                m_FreezeTimer = TMonoSingleton<Timer>.S.Post2Really((i) =>
                {
                    Time.timeScale = 0;
                }, 0.5f);
                m_TimelineControll.ResetTimeline();
            }
                
        }
        // Update is called once per frame
        void Update()
        {
            if (m_Playable.time > 0 )
            {
            }
            else if (m_Playable.time > 1)
            {
            }
            else if ( m_Playable.time > 2)
            {
            }
            else if (m_Playable.time > 3)
            {
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_isTapDown = true;
            m_isTapUp = false;
            if (m_Playable != null)
                Time.timeScale = 1;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_isTapDown = false;
            m_isTapUp = true;
            if (m_Playable != null)
            {
                Time.timeScale = 0;
                // Logs the director time at each release.
                Log.i(m_Playable.time);
            }

        }
        GameObject LoadMyguide()
        {
            // The same name serves as the loader name and the asset path.
            string tPath = "GudePlace";

            ResLoader tLoader = ResLoader.Allocate("GudePlace");

            tLoader.Add2Load(tPath);
            tLoader.LoadSync();

            IRes tRes = ResMgr.S.GetRes(tPath);

            // The loader is recycled on every exit path, and null is returned when the asset is
            // absent or is not a GameObject.
            if (null == tRes || null == tRes.asset)
            {
                tLoader.Recycle2Cache();
                return null;
            }

            GameObject tOriginal = tRes.asset as GameObject;

            if (null == tOriginal)
            {
                tLoader.Recycle2Cache();
                return null;
            }

            // A new instance goes into the scene, not the loaded asset itself.
            GameObject levelGuideObj = Object.Instantiate(tOriginal);
            tLoader.Recycle2Cache();

            return levelGuideObj;
        }
        private void BackToSelectPanel()
        {
            
            UIMgr.S.OpenPanel(UIID.SelectPanel);
            
            // The guide may have left time frozen, so it is restored before the panel closes, and
            // a freeze still waiting to run is cancelled.
            TMonoSingleton<Timer>.S.Cancel(m_FreezeTimer);
            Time.timeScale = 1;
            CloseSelfPanel();
            
        }
    }
}
