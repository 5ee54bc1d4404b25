/*
 * Lives on a terrain and links it to LevelControl. It spawns the character from Resources,
 * publishes its body and PuppetMaster to LevelControl, and supplies per-level spawn, landing-area
 * and gem anchors. The newest instance to run Awake becomes the static S that LevelControl calls.
 * Each time the component is enabled it resets the character, which is how LevelControl restarts a
 * level by toggling it. In physics steps it moves the camera, following the body during a run and
 * then easing to an end view with one rotation before it stops.
 */
using DG.Tweening;
using Ixberex;
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class PlayerControl : MonoBehaviour
    {

        [SerializeField]
        private Camera m_playerCamera;
        [SerializeField]
        public GameObject m_targetArea;

        [SerializeField]
        public GameObject m_gem;

        public int terrainIndex;

        /// <summary>
        /// Anchor arrays are indexed by level minus one, so level 1 uses element 0.
        /// </summary>
        public Transform[] m_LiamTransformList;
        public Transform[] m_KiraTransformList;
        public Transform[] m_LandTransformList;
        public Transform[] m_GemTransformList;

        private GameObject m_LiamPlayer;
        private GameObject m_KiraPlayer;

        private GameObject m_Liam;
        public Tween myCameraRotateTween = null;
        private GameObject m_LiamPelvis;
        /// <summary>
        /// Camera offset and Euler rotation used while following the body, and the end-view pair
        /// used after following stops.
        /// </summary>
        public Vector3 offset = new Vector3(6.77f, 8.41f, -1.45f);
        public Vector3 endOffset = new Vector3(5.19f, 7.63f, 1);
        public Vector3 rotationValue = new Vector3(55.451f, -38.953f, 0.072f);
        public Vector3 endRotationValue = new Vector3(47.2f, -85f, 0f);
        private bool m_isStartLookAt;


        private string m_liamPath = "Character/liamplayer Root";
        private string m_kiraPath = "Character/kiraplayer";

        public bool isCameraFollow = true;

        private static PlayerControl m_playerControl;

        /// <summary>
        /// True until InitCameraPosition or SetPlayerPosition runs, and again after the end-view
        /// rotation finishes; while it is true, SetLookat does nothing.
        /// </summary>
        private bool m_isStopCameraMove = true;
        private void Awake()
        {
            S = this;
            // Each instance spawns its own character and hands the root to LevelControl.
            m_LiamPlayer = Instantiate(Resources.Load(m_liamPath, typeof(GameObject))) as GameObject;
            LevelControl.S.m_LiamRoot = m_LiamPlayer;
            m_Liam = m_LiamPlayer.transform.GetComponent<PlayerComponentInfo>().liamplayer;
            m_LiamPelvis = m_LiamPlayer.transform.GetComponent<PlayerComponentInfo>().liamplayerPelvis;
            LevelControl.S.m_CurrentTerrainIndex = terrainIndex;
        }
        private void OnEnable()
        {
            // Runs on every enable, including LevelControl's off/on toggle: it republishes the
            // body and PuppetMaster, resets the run and places the character.
            LevelControl.S.m_Liam = m_Liam;
            S.Start();
            LevelControl.S.puppetMaster = m_LiamPlayer.transform.Find("PuppetMaster").GetComponent<RootMotion.Dynamics.PuppetMaster>();
            LevelControl.S.m_isBeginJudgeState = true;
            LevelControl.S.ResetPlayer(0, new object[0]);
            SetPlayerPosition();
        }
        private void Start()
        {

        }
        private void FixedUpdate()
        {
            if (m_isStartLookAt)
            {
                SetLookat();
            }
        }
        /// <summary>
        /// 设置摄像机始终面向角色
        /// </summary>
        private void SetLookat()
        {
            if (m_isStopCameraMove)
                return;
            if (isCameraFollow)
            {
                // While following, each step moves the camera 1.7 × deltaTime of the way toward
                // body + offset, with a fixed rotation. Inside FixedUpdate deltaTime is the fixed
                // step, so a step of 0.02 gives 3.4%.
                m_playerCamera.transform.position = Vector3.Lerp(m_playerCamera.transform.position, m_Liam.transform.position + offset, Time.deltaTime * 1.7f);
                m_playerCamera.transform.localEulerAngles = rotationValue;
            }
            else
            {
                // After following stops, the camera aims at the body on success and at the pelvis
                // otherwise, using endOffset and a faster rate.
                if (LevelControl.S.m_isSuccess)
                    m_playerCamera.transform.position = Vector3.Lerp(m_playerCamera.transform.position, m_Liam.transform.position + endOffset, Time.deltaTime * 3);
                else
                    m_playerCamera.transform.position = Vector3.Lerp(m_playerCamera.transform.position, m_LiamPelvis.transform.position + endOffset, Time.deltaTime * 3);
                // Only one 2-second rotation tween runs at a time. Its completion stops camera
                // movement and clears the handle so a later reset can start another.
                if (Vector3.Distance(m_playerCamera.transform.localEulerAngles, endRotationValue) > 0.1f && myCameraRotateTween == null)
                {
                    myCameraRotateTween = m_playerCamera.transform.DOLocalRotate(endRotationValue, 2, RotateMode.Fast).OnComplete(() => { m_isStopCameraMove = true; myCameraRotateTween = null; });
                }
            }
        }

        public static PlayerControl S
        {
            get
            {
                return m_playerControl;
            }
            set
            {
                m_playerControl = value;
            }
        }
        /// <summary>
        /// 设置目标区域的位置
        /// </summary>
        public void SetTargetArea(int levelIndex)
        {
            // Reparents the target area to this level's landing anchor and zeroes its local pose
            // so that it sits exactly on the anchor.
            m_targetArea.transform.SetParent(m_LandTransformList[levelIndex - 1]);
            m_targetArea.transform.localPosition = Vector3.zero;
            m_targetArea.transform.localRotation = Quaternion.EulerAngles(Vector3.zero);
        }
        /// <summary>
        /// 返回目标区域的位置
        /// </summary>
        public Vector3 GetTargetPosition()
        {
            return m_targetArea.transform.position;
        }
        /// <summary>
        /// 设置宝石的位置
        /// </summary>
        public void SetGem(int levelIndex)
        {
            m_gem.transform.SetParent(m_GemTransformList[levelIndex - 1]);
            m_gem.transform.localPosition = Vector3.zero;
            m_gem.transform.localRotation = Quaternion.EulerAngles(Vector3.zero);
        }
        /// <summary>
        /// 初始化摄像机位置
        /// </summary>
        public void InitCameraPosition(int levelIndex)
        {
            // Puts the camera at this level's spawn point plus offset and allows it to move again.
            m_playerCamera.transform.position = m_LiamTransformList[levelIndex - 1].position + offset;
            m_playerCamera.transform.localEulerAngles = rotationValue;
            m_isStopCameraMove = false;
        }

        public void SetPlayerPosition()
        {
            // Puts the character root under the spawn anchor for LevelControl's current level and
            // zeroes the body pose. It then kills any camera rotation tween and restores
            // following.
            m_LiamPlayer.transform.SetParent(m_LiamTransformList[LevelControl.S.m_CurrentLevelIndex - 1]);
            m_LiamPlayer.transform.localPosition = Vector3.zero;
            m_LiamPlayer.transform.localRotation = Quaternion.identity;

            m_isStartLookAt = true;
            m_Liam.transform.localPosition = Vector3.zero;
            m_Liam.transform.localRotation = Quaternion.identity;
            myCameraRotateTween.Kill();
            myCameraRotateTween = null;
            m_isStopCameraMove = false;

            m_playerCamera.transform.localEulerAngles = rotationValue;
            isCameraFollow = true;
            isCameraFollow = true;
        }
    }
}
