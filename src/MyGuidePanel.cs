/*
 * Runs a step-by-step guide on a timeline, pausing it until the player gives the press or release
 * each step asks for. The GudePlace prefab is loaded and instantiated on the first init and only
 * shown again on later inits. Update compares the director's time with fixed windows. In each
 * window the needed input lets time run at half speed; without it, time stops and a hand animation
 * and tip text prompt the player. The pointer handlers only record whether the finger is down or
 * up. Past the last window the end image shows and normal speed returns. Either back button ends
 * the guide, logs an analytics event, hides the copy and opens the select panel.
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
    public class MyGuidePanel : AbstractPanel, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Button m_BackButton;
        [SerializeField]
        private Image m_TipsImg;
        [SerializeField]
        private Text m_TipsText;
        [SerializeField]
        private Image m_EndImg;
        [SerializeField]
        private Button m_BackBtn2;
       
        [SerializeField]
        private Sprite[] m_pointsprite;
        [SerializeField]
        private Image m_HandImg;
        [SerializeField]
        private Image m_PointCircle;
        [SerializeField]
        private Animator m_Animator;

        /// <summary>
        /// True while the steps are enforced; back buttons and the end of the timeline clear it,
        /// and the delayed freezes read it when they fire.
        /// </summary>
        bool isguide = true;
        PlayableDirector m_Playable;
        GameObject m_GudePlace;
        TimelineControll m_TimelineControll;
        /// <summary>
        /// The pointer handlers always set this pair to opposite values. Both start false, so the
        /// first hold step waits for a fresh press.
        /// </summary>
        bool m_isTapDown = false;
        bool m_isTapUp = false;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            if (m_GudePlace == null)
            {
                m_GudePlace = LoadMyguide();
                // Update reads this director's time every frame.
                m_Playable = m_GudePlace.GetComponentInChildren<PlayableDirector>();
                m_TimelineControll = m_GudePlace.GetComponent<TimelineControll>();
                // Freezes play after a delay of 1, so the opening part runs before any prompt,
                // unless a back button has left the guide by then.
                TMonoSingleton<Timer>.S.Post2Really((i) =>
                {
                    if (isguide)
                    {
                        Time.timeScale = 0;
                    }
                }, 1f);

            }
            else
            {
                // On later inits the copy hidden by a back button is shown again instead of
                // loading another.
                m_GudePlace.SetActive(true);
            }    
            // The end image, hand and tip text start hidden; OnOpen shows the tip text again.
            m_EndImg.gameObject.SetActive(false);
            m_BackButton.onClick.AddListener(BackToSelectPanelTop);
            m_BackBtn2.onClick.AddListener(BackToSelectPanel);
            m_HandImg.gameObject.SetActive(false);
            m_TipsText.gameObject.SetActive(false);
        }
        protected override void OnOpen()
        {
            if (m_TimelineControll != null)
            {
                TMonoSingleton<Timer>.S.Post2Really((i) =>
                {
                    // The flag is read when the callback fires, so setting it just after posting
                    // still lets this freeze happen.
                    if (isguide)
                    {
                        Time.timeScale = 0;
                    }
                }, 1f);
                isguide = true;
                m_TimelineControll.ResetTimeline();
            }
            
            m_TipsText.gameObject.SetActive(true);
            m_GudePlace.SetActive(true);
            m_HandImg.gameObject.SetActive(false);
            // A prompt left showing by a back button would otherwise show before the first step.
            m_TipsImg.gameObject.SetActive(false);

        }
        // Update is called once per frame
        void Update()
        {
            // In every step window, the needed input makes time run at 0.5 and hides the tip;
            // otherwise time stops and the prompt shows. Example: at time 2.0 with the finger
            // still held from step one, m_isTapUp is false, so time freezes on "Release To Jump"
            // until the finger lifts.
            if (isguide)
            {
                if (m_Playable.time >= 0.9 && m_Playable.time <= 1.833f)
                {
                    if (m_isTapDown)
                    {
                        Time.timeScale = 0.5f;
                        ShowHideTips(string.Empty, false);
                    }
                    else
                    {
                        Time.timeScale = 0;
                        m_Animator.SetBool("HandUP", false);
                        // The hand is first shown here and stays on for later steps, whose prompts
                        // only switch the HandUP animator flag.
                        m_HandImg.gameObject.SetActive(true);
                        ShowHideTips("Press And Hold To Lean The Body", true);
                    }
                }
                else if (m_Playable.time > 1.833 && m_Playable.time <= 2.5)
                {
                    if (m_isTapUp)
                    {
                        Time.timeScale = 0.5f;
                        ShowHideTips(string.Empty, false);
                    }
                    else
                    {
                        Time.timeScale = 0;
                        m_Animator.SetBool("HandUP", true);
                        ShowHideTips("Release To Jump", true);
                    }
                }
                else if (m_Playable.time > 2.5 && m_Playable.time <= 3.66f)
                {
                    if (m_isTapDown)
                    {
                        Time.timeScale = 0.5f;
                        ShowHideTips(string.Empty, false);
                    }
                    else
                    {
                        Time.timeScale = 0;
                        m_Animator.SetBool("HandUP", false);
                        ShowHideTips("Press And Hold To Flip", true);
                    }
                }
                else if (m_Playable.time > 3.66f && m_Playable.time <= 4.2)
                {
                    if (m_isTapUp)
                    {
                        Time.timeScale = 0.5f;
                        ShowHideTips(string.Empty, false);
                    }
                    else
                    {
                        Time.timeScale = 0;
                        m_Animator.SetBool("HandUP", true);
                        ShowHideTips("Release To Land", true);
                    }
                }
                else if (m_Playable.time > 4.2)
                {
                    // Clearing the flag here means the guide ends once; later frames take the
                    // outer else branch.
                    isguide = false;
                    m_EndImg.gameObject.SetActive(true);
                    Time.timeScale = 1;
                }
                else
                {
                    // Before 0.9 the opening part plays at normal speed.
                    Time.timeScale = 1;
                }
            }
            else
            {
                // After the guide ends, the time scale is forced back to 1 on every frame this
                // panel updates.
                Time.timeScale = 1;
                isguide = false;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Only state is recorded here; Update decides the time scale from it.
            m_isTapDown = true;
            m_isTapUp = false;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            m_isTapDown = false;
            m_isTapUp = true;
        }
        GameObject LoadMyguide()
        {
            string tPath = "GudePlace";

            ResLoader tLoader = ResLoader.Allocate("GudePlace");

            tLoader.Add2Load(tPath);
            tLoader.LoadSync();

            IRes tRes = ResMgr.S.GetRes(tPath);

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

            GameObject levelGuideObj = Object.Instantiate(tOriginal);
            tLoader.Recycle2Cache();

            return levelGuideObj;
        }

        void ShowHideTips(string tips, bool isactive = true)
        {
            // Hiding only hides the tip image and leaves the text as it was; showing replaces the
            // text first.
            if (isactive == false)
            {
                
                m_TipsImg.gameObject.SetActive(false);
                return;
            }
               
                m_TipsText.text = tips;
                m_TipsImg.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Runs from the second back button; it differs from BackToSelectPanelTop only in the
        /// analytics event name.
        /// </summary>
        private void BackToSelectPanel()
        {
            // The select panel gets an extra true argument while the level map entry at index 11
            // is still locked.
            if (DataClassHandler<PlayerInfo>.data.Getm_LevelMap()[11].GetIsUnlock())
            {
                UIMgr.S.OpenPanel(UIID.SelectPanel);
            }
            else
            {
                UIMgr.S.OpenPanel(UIID.SelectPanel, true);
            }
            DataAnalysisMgr.S.CustomEvent("Guide_End_Normal");
            // Hiding the copy and clearing isguide stop Update's step logic and make a pending
            // freeze skip. The time scale is restored last, after the panel closes.
            m_GudePlace.SetActive(false);
            m_EndImg.gameObject.SetActive(false);
            isguide = false;
            base.OnClose();
            CloseSelfPanel();
            Time.timeScale = 1;
        }
        private void BackToSelectPanelTop()
        {
            if (DataClassHandler<PlayerInfo>.data.Getm_LevelMap()[11].GetIsUnlock())
            {
                UIMgr.S.OpenPanel(UIID.SelectPanel);
            }
            else
            {
                UIMgr.S.OpenPanel(UIID.SelectPanel, true);
            }
            DataAnalysisMgr.S.CustomEvent("Guide_End_Self");
            m_GudePlace.SetActive(false);
            m_EndImg.gameObject.SetActive(false);
            isguide = false;
            base.OnClose();
            CloseSelfPanel();
            Time.timeScale = 1;
            
        }
    }
}
