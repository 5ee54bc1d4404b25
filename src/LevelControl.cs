/*
 * Runs one jump attempt of the player character on a loaded terrain. It loads terrain prefabs and
 * places the target area, gem and camera through PlayerControl.S. Each physics step it reads the
 * character's Animator state to push the character forward, launch it upward and spin it. While
 * airborne it builds a time score and a flip count; landing on the feet calls Finish, any other
 * contact calls PlayerDie, and both end by queueing the score panel on the Timer. Flags such as
 * m_isDied, m_isLand and m_isSuccess are shared by all these paths, and ResetPlayer clears them on
 * the restart event and whenever a terrain's PlayerControl is enabled.
 */
using DG.Tweening;
using Ixberex;
using RootMotion.Dynamics;
using System;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace SydaTia.Game
{
    public class LevelControl : TMonoSingleton<LevelControl>
    {
        public const string PlayerMan = "liamplayer Root";
        public const string PlayerWoman = "KiraPlayer";
        private ResLoader m_ResLoader;

        #region 关卡相关
        public GameObject m_currentTerrain; //当前的关卡
        public int m_CurrentLevelIndex;
        /// <summary>
        /// Written by PlayerControl.Awake and joined with the level index to form the level ID in
        /// SetGem.
        /// </summary>
        public int m_CurrentTerrainIndex;
        /// <summary>
        /// Only reset to 0 here. JudgeState pushes only at 1 or 2 taps and launches only at 1 to 5,
        /// and IsLand ignores contacts while it is 0.
        /// </summary>
        public int m_tapCount;
        #endregion

        #region 角色相关
        public GameObject m_LiamRoot;
        public GameObject m_Liam;
        public PuppetMaster puppetMaster;
        public GameObject m_Kira;
        #endregion
        #region 逻辑判断及计算相关
        /// <summary>
        /// Timer ids returned by Post2Scale, kept so queued callbacks can be cancelled; -1 means
        /// nothing has been queued yet.
        /// </summary>
        private int m_showScorePanelId = -1;
        private int m_showLastScoreId = -1;
        private int m_shieldButtonId = -1;
        private Tweener m_rotateTweener = null;
        public LevelInfo m_LevelInfo = null;
        public bool m_isBeginJudgeState = false;
        public bool m_isChangeState = false;
        public bool m_isTapDown = false;
        public bool m_isDied = false;
        public bool m_isLand = false;
        public bool m_isSuccess = false;
        public bool m_isAddUpForce = false;
        public bool m_isAddPushForwardForce = false;
        private bool m_isBeginCalculateScore = false;
        private bool m_isSetMultiple = false;
        public bool m_isEatGem = false;
        public bool m_isShieldButton = false;
        private bool m_isAddUpBounceForce = false;
        /// <summary>
        /// Landing-zone multiplier from ReturnPlayerMultiple (1, 1.2, 1.5 or 2); it returns to 1 on
        /// death, on reset and in the Idle state.
        /// </summary>
        private float m_multiple = 1;
        private int m_currentStateHash;
        private AnimatorStateInfo m_info;
        /// <summary>
        /// Flip tracking: m_rotateAngleBefore holds the previous x Euler angle, m_tempRotateAngle
        /// the last step's change, m_rotateTotalAngle the sum of those changes and
        /// m_rotateTotalCount the flips counted from that sum.
        /// </summary>
        private float m_rotateTotalAngle;
        private float m_rotateAngleBefore;
        private float m_tempRotateAngle;
        private int m_rotateTotalCount;
        /// <summary>
        /// Grows by 2 every physics step while airborne and forms the non-flip part of the score.
        /// </summary>
        private float m_timerScore;
        private int m_turnScore;
        #endregion

        private void Awake()
        {
            // A restart from the gameplay panel resets the character in place without reloading
            // the terrain.
            TSingleton<EventSystem>.S.Register<EventID>(EventID.OnGameingPanelRestartGame, ResetPlayer);
        }

        private void Update()
        {

        }

        private void FixedUpdate()
        {
            // State handling stops once the character has died, but a pending Jump change and
            // scoring still run; CalculateScore returns early on its own when dead.
            if (!m_isDied)
            {
                if (m_isBeginJudgeState)
                {
                    JudgeState();
                }
            }
            // m_isChangeState is a one-shot request: the Jump bool is copied from m_isTapDown once
            // and the request is cleared.
            if (m_isChangeState)
            {
                m_Liam.transform.GetComponent<Animator>().SetBool("Jump", m_isTapDown);
                m_isChangeState = false;
            }

            if (m_isBeginCalculateScore)
            {
                //计算分数
                CalculateScore();
            }
        }

        /// <summary>
        /// 加载关卡地形
        /// </summary>
        private void LoadTerrain(int terrainIndex)
        {
            // A terrain whose PlayerControl already has the requested index is kept, and any other
            // is destroyed and replaced. In both cases the PlayerControl is toggled off and on so
            // its OnEnable runs again, handing the character to this class and resetting it.
            if (m_currentTerrain != null)
            {
                if (m_currentTerrain.transform.GetComponent<PlayerControl>().terrainIndex != terrainIndex)
                {
                    // Destroy takes effect at the end of the frame, so the new terrain's
                    // PlayerControl.Awake, which overwrites PlayerControl.S, runs while the old
                    // terrain still exists.
                    UObject.Destroy(m_currentTerrain);
                    m_currentTerrain = LoadTerrainFromRes(terrainIndex);
                    m_currentTerrain.transform.GetComponent<PlayerControl>().enabled = false;
                    m_currentTerrain.transform.GetComponent<PlayerControl>().enabled = true;
                }
                else
                {
                    m_currentTerrain.transform.GetComponent<PlayerControl>().enabled = false;
                    m_currentTerrain.transform.GetComponent<PlayerControl>().enabled = true;
                }

            }
            else
            {
                // With no current terrain, the loaded one is only enabled, not toggled.
                m_currentTerrain = LoadTerrainFromRes(terrainIndex);
                m_currentTerrain.transform.GetComponent<PlayerControl>().enabled = true;
            }
        }

        /// <summary>
        /// 加载初始地形
        /// </summary>
        private void LoadInitTerrain()
        {
            // Loads only when no terrain exists, so repeated InitMgr calls do not create a second
            // terrain.
            if (m_currentTerrain == null)
            {
                LoadInitTerrainFromRes();
            }
        }
        /// <summary>
        /// 从资源中直接加载初始地形
        /// </summary>
        private GameObject LoadInitTerrainFromRes()
        {
            // Always loads the fixed "Terrain1" resource and stores the instance in
            // m_currentTerrain, so LoadTerrain later treats it as the current terrain.
            string filePath = "Terrain1";
            ResLoader loader = ResLoader.Allocate("Terrain1");
            loader.Add2Load(filePath);
            loader.LoadSync();

            var res = ResMgr.S.GetRes(filePath, false);

            // A missing resource or a missing asset makes the method recycle the loader and return
            // null.
            if (null == res
                || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }

            GameObject go = res.asset as GameObject;

            if (null == go)
            {
                loader.Recycle2Cache();
                return null;
            }

            GameObject gameObject = UObject.Instantiate(go);
            m_currentTerrain = gameObject;
            return gameObject;
        }
        /// <summary>
        /// 从资源中直接加载关卡地形
        /// </summary>
        private GameObject LoadTerrainFromRes(int terrainIndex)
        {
            // The resource name is "Terrain" plus the index; for example, 3 gives "Terrain3".
            string filePath = "Terrain" + terrainIndex;
            ResLoader loader = ResLoader.Allocate(filePath);
            loader.Add2Load(filePath);
            loader.LoadSync();

            var res = ResMgr.S.GetRes(filePath, false);

            if (null == res
                || res.asset == null)
            {
                loader.Recycle2Cache();
                return null;
            }

            GameObject go = res.asset as GameObject;

            if (null == go)
            {
                loader.Recycle2Cache();
                return null;
            }

            GameObject gameObject = UObject.Instantiate(go);
            loader.Recycle2Cache();
            m_currentTerrain = gameObject;
            return gameObject;
        }
        /// <summary>
        /// 设置相应目标区域
        /// </summary>
        private void SetTargetArea(int levelIndex)
        {
            PlayerControl.S.SetTargetArea(levelIndex);
        }

        private Vector3 GetTargetPosition()
        {
            return PlayerControl.S.GetTargetPosition();
        }
        /// <summary>
        /// 设置目标摄像机
        /// </summary>
        private void InitCameraPosition(int levelIndex)
        {
            PlayerControl.S.InitCameraPosition(levelIndex);
        }
        /// <summary>
        /// 计算角色转动分数
        /// </summary>
        private void CalculateScore()
        {
            // Scoring stops on death or landing. PlayerDie and IsLand both set m_isLand, so no
            // points are added after contact.
            if (m_isDied) return;
            if (m_isLand) return;
            // The score counts steps, not seconds: 50 physics steps add 100 points whatever the
            // fixed timestep is.
            m_timerScore += 2;  //两个fixeindate占用的总时间，实时获取角色使用的时间值

            // Each step adds the absolute shortest difference of the x Euler angle, so a wrap from
            // 359 to 1 adds 2, not 358.
            m_tempRotateAngle = Mathf.Abs(Mathf.DeltaAngle(m_Liam.transform.localEulerAngles.x, m_rotateAngleBefore));
            m_rotateAngleBefore = m_Liam.transform.localEulerAngles.x;
            m_rotateTotalAngle += m_tempRotateAngle;
            // A flip counts once the total passes 180 beyond the previous multiple of 360. A total
            // of 170 gives 350/360 = 0, 180 gives 1 and 540 gives 2. The UI event is sent only
            // when the count changes.
            if (m_rotateTotalCount != (int)(m_rotateTotalAngle + 180) / 360)
            {
                m_rotateTotalCount = (int)(m_rotateTotalAngle + 180) / 360;
                TSingleton<EventSystem>.S.Send(EventID.OnShowRotateFlipCount, m_rotateTotalCount);
            }

        }
        /// <summary>
        ///角色死亡
        /// </summary>
        private void PlayerDie()
        {
            // Animation stops, and unless the run had already succeeded the PuppetMaster is
            // switched to Dead.
            m_Liam.transform.GetComponent<Animator>().enabled = false;

            if (!m_isSuccess)
                puppetMaster.state = PuppetMaster.State.Dead;

            PlayerControl.S.isCameraFollow = false;
            m_isChangeState = false;
            m_isTapDown = false;
            m_isDied = true;
            // m_isLand is also set so that IsLand and CalculateScore ignore any further contacts
            // and steps.
            m_isLand = true;
            m_tapCount = 0;
            m_isBeginCalculateScore = false;
            m_multiple = 1;


            // The panel is queued on the Timer with 0.8f, and its id is kept so ResetPlayer can
            // cancel it through StopShowScorePanel.
            m_showScorePanelId = TMonoSingleton<Timer>.S.Post2Scale(ShowScorePanel, 0.8f);
        }
        /// <summary>
        /// 显示最后的分数
        /// </summary>
        private void ShowLastScore(int v)
        {
            // This Timer callback ignores its argument. The event is sent only if the run is still
            // over, so a reset in the meantime suppresses it.
            if (m_isDied || m_isSuccess)
                TSingleton<EventSystem>.S.Send(EventID.OnGameingPanelShowMultipleScore);
        }
        /// <summary>
        /// 显示分数面板
        /// </summary>
        private void ShowScorePanel(int i)
        {
            // On success it passes the multiplied score (multiple 1.5 and total 300 give 450)
            // along with the gem flag, and then clears the flag. On failure it always passes 0 and
            // no gem.
            if (m_isDied || m_isSuccess)
            {
                if (m_isSuccess)
                {
                    TMonoSingleton<UIShowControl>.S.OpenScorePanel((int)(m_multiple * ReturnTotalScore(true)), m_CurrentTerrainIndex, m_CurrentLevelIndex, m_isEatGem);
                    if (m_isEatGem)
                    {
                        m_isEatGem = false;
                    }
                }
                else
                    TMonoSingleton<UIShowControl>.S.OpenScorePanel(0, m_CurrentTerrainIndex, m_CurrentLevelIndex, false);
            }
        }
        /// <summary>
        /// Timer callback that clears m_isShieldButton, which the launch sets, and forgets its
        /// timer id.
        /// </summary>
        private void UnShieldButton(int v)
        {
            m_isShieldButton = false;
            m_shieldButtonId = -1;
        }
        /// <summary>
        /// Cancels a queued ShowLastScore if one was ever scheduled.
        /// </summary>
        private void StopShowLastPanel()
        {
            if (m_showLastScoreId != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_showLastScoreId);
            }
        }

        /// <summary>
        /// Called when the landing tween in Finish completes. The multiplier is taken from the
        /// final position, and the score panel waits 1.2f when it is 1 and 2.1f otherwise.
        /// </summary>
        private void ShowEnd()
        {
            m_multiple = ReturnPlayerMultiple();
            if (m_isDied || m_isSuccess)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnShowMultipleCount, m_multiple);
                m_showLastScoreId = TMonoSingleton<Timer>.S.Post2Scale(ShowLastScore, 1.2f);

                if (m_multiple == 1)
                    m_showScorePanelId = TMonoSingleton<Timer>.S.Post2Scale(ShowScorePanel, 1.2f);
                else
                    m_showScorePanelId = TMonoSingleton<Timer>.S.Post2Scale(ShowScorePanel, 2.1f);
            }
        }


        /// <summary>
        /// 初始化管理者
        /// </summary>
        public void InitMgr()
        {
            // Creates the initial terrain only if none is loaded yet.
            m_ResLoader = ResLoader.Allocate("LevelControl");
            LoadInitTerrain();
        }
        /// <summary>
        /// 选择关卡
        /// </summary>
        public void ChooseLevel(int terrainIndex, int levelIndex)
        {
            // The level index is stored before LoadTerrain because re-enabling the terrain's
            // PlayerControl calls ResetPlayer and SetPlayerPosition, which read
            // m_CurrentLevelIndex.
            m_CurrentLevelIndex = levelIndex;
            LoadTerrain(terrainIndex);
            SetTargetArea(levelIndex);
            // SetGem builds its ID from m_CurrentTerrainIndex, which the terrain's
            // PlayerControl.Awake sets, rather than from the terrainIndex argument.
            SetGem(levelIndex);
            InitCameraPosition(levelIndex);

            // The event name is plain concatenation: terrain 1 and level 2 give "Stage_Open_12".
            DataAnalysisMgr.S.CustomEvent("Stage_Open_" + terrainIndex + levelIndex);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GameingPanel, gameObject.name);
            TSingleton<EventSystem>.S.Send(EventID.OnShowTitle);
        }
        /// <summary>
        /// 判断当前状态
        /// </summary>
        public void JudgeState()
        {
            // Reads the current state of layer 0 and compares short-name hashes. Idle, Idle2Hold,
            // Hold2Jump and the spin states drive physics, while Hold_ing does nothing.
            m_info = m_Liam.transform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0); ;
            m_currentStateHash = m_info.shortNameHash;
            if (Animator.StringToHash("Idle") == m_currentStateHash)
            {
                // In Idle, unless the run succeeded, the body is pinned to its root and the
                // multiplier is reset.
                if(!m_isSuccess)
                    m_Liam.transform.localPosition = Vector3.zero;
                m_multiple = 1;
                m_isSetMultiple = false;
            }
            else if (Animator.StringToHash("Idle2Hold") == m_currentStateHash)
            {
                // The forward push happens once per attempt because m_isAddPushForwardForce blocks
                // repeats until ResetPlayer. Rotation is locked to the x axis and x position is
                // frozen so the flip stays in one plane; then scoring starts and the puppet
                // becomes Active.
                if (m_tapCount == 1 || m_tapCount == 2)
                {
                    if (!m_isAddPushForwardForce)
                    {
                        m_Liam.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX ;
                        AddForce(m_Liam.transform.GetComponent<Rigidbody>(), 150, new Vector3(0, 0, 1));
                        m_isAddPushForwardForce = true;
                        m_isBeginCalculateScore = true;
                        m_tempRotateAngle = m_Liam.transform.localEulerAngles.x;

                        puppetMaster.mode = PuppetMaster.Mode.Active;
                        m_isSetMultiple = false;
                    }
                }
            }

            else if (Animator.StringToHash("Hold_ing") == m_currentStateHash)
            {
            }
            else if (Animator.StringToHash("Hold2Jump") == m_currentStateHash)
            {
                // The launch fires once, and only while 1 to 5 taps are counted and the tap is
                // released. It applies 4000 along the body's up axis, turns on Grounder IK and
                // raises m_isShieldButton. A pending clear is cancelled first, then a new one is
                // queued for 0.03f.
                if (m_tapCount == 1 || m_tapCount == 2 || m_tapCount == 3 || m_tapCount == 4 || m_tapCount == 5)
                {
                    if (!m_isAddUpForce && !m_isTapDown)
                    {
                        AddForce(m_Liam.transform.GetComponent<Rigidbody>(), 4000, m_Liam.transform.up);
                        SoundControl.S.PlayJump();
                        m_Liam.transform.GetComponent<RootMotion.FinalIK.Grounder>().enabled = true;
                        m_isAddUpForce = true;
                        m_isShieldButton = true;
                        TMonoSingleton<Timer>.S.Cancel(m_shieldButtonId);
                        m_shieldButtonId = TMonoSingleton<Timer>.S.Post2Scale(UnShieldButton, 0.03f, 1);
                    }
                }
            }
            else if (Animator.StringToHash("Sky_ing") == m_currentStateHash)
            {
                // Spin states overwrite angular velocity every step about the body's right axis:
                // Sky2Knee and Knee_ing use -6, Knee2Sky uses -2 and the rest use -1.
                UpdateRotate(-1);
            }
            else if (Animator.StringToHash("Sky2Knee") == m_currentStateHash)
            {
                UpdateRotate(-6);
            }
            else if (Animator.StringToHash("Knee2Sky") == m_currentStateHash)
            {
                UpdateRotate(-2);
            }
            else if (Animator.StringToHash("Knee_ing") == m_currentStateHash)
            {
                UpdateRotate(-6);
            }
            else if (Animator.StringToHash("2Sky") == m_currentStateHash)
            {
                UpdateRotate(-1);
            }
            // Runs after every branch, including Hold_ing and states not listed.
            UpdateTargetPositionOffset();
        }
        /// <summary>
        /// 模拟旋转
        /// </summary>
        public void UpdateRotate(float strength = 1, bool force = true)
        {
            // Sets angular velocity rather than adding to it, so the spin is exactly strength
            // radians per second about the right axis. Nothing happens after death or landing, or
            // when force is false.
            if (!force || m_isDied || m_isLand) return;
            m_Liam.transform.GetComponent<Rigidbody>().angularVelocity = m_Liam.transform.right * strength;
        }
        /// <summary>
        /// 更新目标区域的位置偏移量
        /// </summary>
        private void UpdateTargetPositionOffset()
        {
            // Snaps the body's world x to the target area's x when they differ by 0.02 or more,
            // leaving y and z untouched; for example, target x 5.0 and body x 4.9 give 5.0 in one
            // step.
            Vector3 tempPos = m_Liam.transform.position;
            Vector3 tempMainPos = GetTargetPosition() - m_Liam.transform.position;
            if (Mathf.Abs(tempMainPos.x) < 0.02f) return;
            tempPos.x += tempMainPos.x;
            m_Liam.transform.position = tempPos;
        }
        /// <summary>
        /// 返回总的得分
        /// </summary>
        public int ReturnTotalScore(bool force)
        {
            // The score is 100 per flip plus the step timer, so 2 flips over 50 steps give 200 +
            // 100 = 300. Without force, -1 signals that the run has ended.
            if (force)
            {
                return m_rotateTotalCount * 100 + (int)m_timerScore;
            }
            else
            {
                if (m_isDied || m_isLand)
                    return -1;
                return m_rotateTotalCount * 100 + (int)m_timerScore;
            }
        }

        public float ReturnStep()
        {
            // Returns only the bonus part of the score, divided by 40: a total of 300 with
            // multiple 1.5 gives 300 × 0.5 / 40 = 3.75, and multiple 1 gives 0.
            return (m_rotateTotalCount * 100 + (int)m_timerScore) * (m_multiple - 1) / 40;
        }

        public void SetGem(int levelIndex)
        {
            // The level ID is the digits of terrain and level joined together: terrain 2, level 3
            // gives 23, and terrain 1, level 10 gives 110.
            int ID = int.Parse(m_CurrentTerrainIndex.ToString() + levelIndex.ToString());
            m_LevelInfo = DataClassHandler<PlayerInfo>.data.GetLevelInfoByID(ID);
            // An uneaten gem is placed at this level's slot and shown; an eaten one stays hidden.
            if (!m_LevelInfo.GetIsEatGem())
            {
                PlayerControl.S.SetGem(levelIndex);
                PlayerControl.S.m_gem.gameObject.SetActive(true);
            }
            else
            {
                PlayerControl.S.m_gem.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 重置角色在当前地图上的状态
        /// </summary>
        public void ResetPlayer(int key, params object[] param)
        {
            // The signature matches the event handler, and key and param are not read. Queued
            // panels are cancelled first so a pending callback cannot open one after the restart.
            StopShowScorePanel();
            StopShowLastPanel();
            // Freezes all motion, turns Grounder off, returns the puppet to Alive and Kinematic,
            // moves the character back to the level's spawn point and re-enables animation.
            m_Liam.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            m_Liam.transform.GetComponent<Animator>().SetTrigger("Reset");
            m_Liam.transform.GetComponent<RootMotion.FinalIK.Grounder>().enabled = false;
            PlayerControl.S.isCameraFollow = true;

            puppetMaster.state = PuppetMaster.State.Alive;
            puppetMaster.mode = PuppetMaster.Mode.Kinematic;
            PlayerControl.S.SetPlayerPosition();
            m_Liam.transform.GetComponent<Animator>().enabled = true;
            // Every per-attempt flag and counter is cleared, so the once-only forces in
            // JudgeState, the flip count and the time score all start over.
            m_isChangeState = false;
            m_isTapDown = false;
            m_isDied = false;
            m_isLand = false;
            m_isSuccess = false;
            m_tapCount = 0;
            m_isBeginJudgeState = true;
            m_timerScore = 0;
            m_turnScore = 0;
            m_isBeginCalculateScore = false;
            m_multiple = 1;

            m_isAddUpForce = false;
            m_isAddPushForwardForce = false;
            m_isBeginCalculateScore = false;
            m_isSetMultiple = false;
            m_isAddUpBounceForce = false;
            m_currentStateHash = 0;
            m_rotateTotalAngle = 0;
            m_rotateAngleBefore = 0;
            m_tempRotateAngle = 0;
            m_rotateTotalCount = 0;
            m_isEatGem = false;

            // The gem and camera are placed again for m_CurrentLevelIndex; the gem reappears
            // unless this level's saved info marks it as eaten.
            SetGem(m_CurrentLevelIndex);

            InitCameraPosition(m_CurrentLevelIndex);
        }
        /// <summary>
        /// 添加力
        /// </summary>
        public void AddForce(Rigidbody targetRigidbody, float strength, Vector3 dir, ForceMode forcemode = ForceMode.Force)
        {
            // Applies strength times dir through Rigidbody.AddForce with its default mode.
            targetRigidbody.AddForce(strength * dir);
        }
        /// <summary>
        /// 添加弹力
        /// </summary>
        public void AddBounceForce(Rigidbody targetRigidbody, float strength, Vector3 dir, ForceMode forcemode = ForceMode.Force)
        {
            // Applies at most once per attempt; m_isAddUpBounceForce is cleared only in
            // ResetPlayer.
            if (!m_isAddUpBounceForce)
            {
                targetRigidbody.AddForce(strength * dir);
                m_isAddUpBounceForce = true;
            }
        }
        public void StopShowScorePanel()
        {
            if (m_showScorePanelId != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_showScorePanelId);
            }
        }
        /// <summary>
        /// 返回角色得分的倍频
        /// </summary>
        public float ReturnPlayerMultiple()
        {
            // Uses nested boxes on |dx| and |dz| between the target area and the body. Inside 0.7
            // by 1.2 gives 2, inside 1.9 by 3.3 gives 1.5, inside 3.3 by 5.6 gives 1.2, and
            // anything else gives 1. For example, dx 1.0 and dz 2.0 miss only the innermost box
            // and give 1.5. Height is ignored.
            Vector3 tempMainV3 = PlayerControl.S.m_targetArea.transform.position - m_Liam.transform.position;
            if (Mathf.Abs(tempMainV3.x) <= 3.3f)
            {
                if (Mathf.Abs(tempMainV3.z) <= 5.6f)
                {
                    if (Mathf.Abs(tempMainV3.x) <= 1.9f)
                    {
                        if (Mathf.Abs(tempMainV3.z) <= 3.3f)
                        {
                            if (Mathf.Abs(tempMainV3.x) <= 0.7f)
                            {
                                if (Mathf.Abs(tempMainV3.z) <= 1.2f)
                                {
                                    return 2;
                                }
                                else
                                    return 1.5f;
                            }
                            else
                                return 1.5f;
                        }
                        else
                            return 1.2f;
                    }
                    else
                        return 1.2f;
                }
                else
                    return 1;
            }
            else
                return 1;
        }

        public bool IsLand(bool isFoot, string name)
        {
            // isFoot tells whether the contact was a foot. The method returns false once the run
            // has landed or died, and before any tap.
            if (m_isLand || m_tapCount == 0) return false;
            // In the pre-jump ground states only a non-foot contact matters, and it kills; foot
            // contacts there are normal.
            if (Animator.StringToHash("Idle") == m_currentStateHash || Animator.StringToHash("Idle2Hold") == m_currentStateHash
                || Animator.StringToHash("Hold_ing") == m_currentStateHash || Animator.StringToHash("Hold2Jump") == m_currentStateHash)
            {
                if (!isFoot)
                {
                    PlayerDie();
                    return false;
                }
                else
                    return false;
            }
            else if (!isFoot)
            {
                // Once in the air, a non-foot contact also kills.
                PlayerDie();
                return false;
            }

            // A foot contact in any other state counts as a landing: it sets m_isLand and runs
            // Finish(true), and only this path returns true.
            if (m_tapCount > 0)
            {
                m_isLand = true;
                Finish(true);
            }

            return true;
        }

        public void SetHeadScale(float size)
        {
            puppetMaster.transform.GetComponent<RootMotion.Demos.PuppetScaling>().muscleScale = size;
        }

        public void Finish(bool isSuccess)
        {
            // Stops all motion, freezes position and y/z rotation, and turns off animation and
            // camera follow. It then tweens the local rotation to zero over 0.5s; only when that
            // tween completes is the y position freed, all rotation frozen and ShowEnd called.
            m_isSuccess = isSuccess;
            m_Liam.transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            m_Liam.transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            m_Liam.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ; ;
            m_Liam.transform.GetComponent<Animator>().enabled = false;
            PlayerControl.S.isCameraFollow = false;
            m_Liam.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(() =>
            {
                m_Liam.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation; ;
                ShowEnd();
            });

            RaycastHit hitInfo;
            // Casts down along the body's own down axis for up to 42 units with layer mask 15,
            // then tweens the y position onto the hit point over the same 0.5s. With no hit, the
            // height is left as it is.
            bool result = Physics.Raycast(m_Liam.transform.position, -m_Liam.transform.up, out hitInfo, 42, 15);
            Debug.DrawRay(m_Liam.transform.position, -m_Liam.transform.up, Color.red, 30);
            if (result)
            {
                m_Liam.transform.DOMoveY(hitInfo.point.y, 0.5f);
            }
        }

    }

}
