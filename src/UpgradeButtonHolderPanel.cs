/*
 * Holds the upgrade screen's sprite and colour lookups and drives two effects. The first is a
 * burst that restarts every particle system under m_ParticleSystem at a given point; the second is
 * a coin rain that flows to a target. PlayDoubleCoin stores the target, sizes a particle buffer
 * from maxParticles and calls Play, which starts the rain only when it is stopped. Update then
 * follows a timeline: for 3 s coins fall with z velocity 3 in local space; after that they are
 * simulated in the target's space, stopped in z and tweened to its origin over 3 s. Emission stops
 * at 6 s, and Update stops acting at 9 s.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeButtonHolderPanel : AbstractPanel
    {
        [SerializeField]
        Sprite[] m_BgSprites;
        [SerializeField]
        Sprite[] m_ButtonBgSprites;
        [SerializeField]
        private Color[] m_SuperModeColor;

        [SerializeField]
        private ParticleSystem m_ParticleSystem;

        [SerializeField]
        private ParticleSystem m_CoinRain;

        [SerializeField]
        private ParticleSystem m_CoinRainTrail;
        private ParticleSystem.Particle[] m_ArrPar;
        private int m_arrCount = 0;

        /// <summary>
        /// Indexes the serialized arrays directly, so index must be within their length.
        /// </summary>
        public Sprite GetBgSprite(int index)
        {
            return m_BgSprites[index];
        }

        public Sprite GetButtonBgSprite(int index)
        {
            return m_ButtonBgSprites[index];
        }

        public Color GetColorByIndex(int index)
        {
            return m_SuperModeColor[index];
        }



        public void PlayParticle(Vector3 pos)
        {
            m_ParticleSystem.transform.position = pos;
            Vector3 localPos = m_ParticleSystem.transform.localPosition;
            // Moves the system to the world point, then fixes local z at -30 while keeping local x
            // and y.
            m_ParticleSystem.transform.localPosition = new Vector3(localPos.x, localPos.y, -30);
            // Passing true includes inactive children and the root system itself; each one is
            // cleared before playing so the burst starts fresh.
            var par = m_ParticleSystem.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < par.Length; i++)
            {
                par[i].Clear();
                par[i].Play();
            }
        }

        private float m_Speed = 0.001f;

        private float m_Timer = -1;
        private float m_DelayTimer = 0;
        private RectTransform m_Target;

        float m_TempTime;
        bool m_IsLerp;
        public void Update()
        {
            // m_Timer and m_DelayTimer count down from the values Play sets, 9 and 6; this block
            // runs while m_Timer is above 0.
            if (m_Timer > 0)
            {
                // True once 3 s have passed (6 minus 3); from then on, velocity and space are set
                // again every frame.
                if (m_DelayTimer < 3.0f)
                {
                    SetVelocityOverLifeTime(0);
                    SetTarget(m_Target);
                    // The particle steps need a target, which only PlayDoubleCoin sets, and a coin
                    // rain that is playing.
                    if (m_Target && m_CoinRain && m_CoinRain.isPlaying)
                    {
                        // The buffer is filled and the 3-second position tweens are set up only
                        // once per Play, because m_IsLerp is cleared right after.
                        if (m_IsLerp)
                        {
                            m_arrCount = m_CoinRain.GetParticles(m_ArrPar);
                            for (int i = 0; i < m_arrCount; i++)
                            {
                                int index = i;
                                // index is copied so each tween keeps its own slot; the tweens
                                // move positions to Vector3.zero, the origin of the target's
                                // custom space.
                                DOTween.To(() => m_ArrPar[index].position, x => m_ArrPar[index].position = x, Vector3.zero, 3.0f);
                            }
                            m_IsLerp = false;
                        }
                        // Writes the particle buffer back every frame so that the tweened
                        // positions take effect.
                        m_CoinRain.SetParticles(m_ArrPar, m_arrCount);
                    }
                }
                // After 6 s, emission is switched off.
                if (m_DelayTimer < 0)
                {
                    m_CoinRain.enableEmission = false;
                }
                m_Timer -= Time.deltaTime;
                m_DelayTimer -= Time.deltaTime;
            }
        }


        public void Play()
        {
            // A call while the rain is not stopped does nothing, so the running timers are not
            // reset.
            if (m_CoinRain.isStopped)
            {
                SetLocal();
                SetVelocityOverLifeTime(3);
                m_CoinRain.enableEmission = true;
                m_CoinRain.Play(true);
                m_Timer = 9;
                m_DelayTimer = 6;
                m_IsLerp = true;
                m_TempTime = Time.time;
            }
        }

        public void PlayDoubleCoin(RectTransform target)
        {
            m_Target = target;
            // The buffer is sized to maxParticles so GetParticles can hold every live coin; it has
            // to exist before Update's particle step.
            m_ArrPar = new ParticleSystem.Particle[m_CoinRain.main.maxParticles];
            this.Play();
        }



        private void SetTarget(RectTransform transform)
        {

            ParticleSystem.MainModule main = m_CoinRain.main;
            main.simulationSpace = ParticleSystemSimulationSpace.Custom;
            main.customSimulationSpace = transform;
        }
        private void SetVelocityOverLifeTime(float zVelocity)
        {
            ParticleSystem.VelocityOverLifetimeModule vel = m_CoinRain.velocityOverLifetime;

            // Sets a constant z velocity: 3 while the coins fall, and 0 once they head to the
            // target.
            vel.z = new ParticleSystem.MinMaxCurve() { constant = zVelocity };
        }


        private void SetLocal()
        {
            ParticleSystem.MainModule main = m_CoinRain.main;
            main.simulationSpace = ParticleSystemSimulationSpace.Local;
            main.customSimulationSpace = transform;
        }
    }
}
