/*
 * Restarts a guide timeline and moves a camera after a target. ResetTimeline stops and replays the
 * PlayableDirector. SetLookat eases the camera toward the target plus an offset. In follow mode it
 * holds a fixed rotation. In end mode it eases toward a second offset while a DOTween rotation
 * turns the camera to the end angles, and then all camera movement stops.
 */
using UnityEngine;
using UnityEngine.Playables;
using DG.Tweening;

namespace SydaTia.Game
{
    public class TimelineControll : MonoBehaviour
    {
        [SerializeField]
        Camera m_playerCamera;
        [SerializeField]
        GameObject m_Target;

        public bool isCameraFollow = true;
        public Vector3 offset = new Vector3(-26.42314f, 30.2789f, 2.079f);
        public Vector3 endOffset = new Vector3(-28.42314f, 28.2789f, 3f);
        public Vector3 rotationValue = new Vector3(55.451f, 108.0f, 4.779f);
        public Vector3 endRotationValue = new Vector3(41.657f, 108f, 4.779f);

        [SerializeField]
        PlayableDirector m_playableDirector;
        bool m_isStartLookAt = false;
        public Tween myCameraRotateTween;
        bool m_isStopCameraMove = false;

        private void FixedUpdate()
        {
        }

        void SetLookat()
        {
            if (m_isStopCameraMove == false)
            {
                if (isCameraFollow)
                {
                    // The Lerp factor is the share of the remaining gap closed per call: with
                    // deltaTime 0.02, follow mode closes 2% and end mode 4%.
                    m_playerCamera.transform.position = Vector3.Lerp(m_playerCamera.transform.position, m_Target.transform.position + offset, Time.deltaTime * 1);
                    m_playerCamera.transform.localEulerAngles = rotationValue;
                }
                else
                {
                    m_playerCamera.transform.position = Vector3.Lerp(m_playerCamera.transform.position, m_Target.transform.position + endOffset, Time.deltaTime * 2);
                    // The null check keeps a second rotation from starting. When the 2-second turn
                    // finishes, m_isStopCameraMove is set, nothing here clears it, and later calls
                    // do nothing.
                    if (Vector3.Distance(m_playerCamera.transform.localEulerAngles, endRotationValue) > 0.1f &&
                        myCameraRotateTween == null)
                    {
                        myCameraRotateTween = m_playerCamera.transform.DOLocalRotate(endRotationValue, 2f).OnComplete(
                            () =>
                            {
                                m_isStopCameraMove = true;
                                myCameraRotateTween = null;
                            }
                            );
                    }
                }
            }
        }

        public void ResetTimeline()
        {
            // Stop comes before Play so playback starts again from the beginning rather than
            // carrying on.
            m_playableDirector.Stop();
            m_playableDirector.Play();
        }
       
    }
}
