/*
 * Plays pooled particle effects: each public Play method takes a named object from
 * GameObjectPoolMgr and hands it to a PlayParticleSystem overload. The position-taking overload
 * parents the object under m_EffectRoot, moves it to the given world position, activates it and
 * restarts every child particle system. PlayExplosionParticle first recolors the explosion's
 * particle systems with a gradient built from the given color. InitMgr must be called to create
 * m_ResLoader, which stays null until then.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        /// <summary>
        /// Assigned in the Inspector; every played effect is reparented under this transform.
        /// </summary>
        [SerializeField]
        private Transform m_EffectRoot;

        private ResLoader m_ResLoader;

        public void InitMgr()
        {
            m_ResLoader = ResLoader.Allocate("EffectControl");
        }

        public void PlayBallParticle(Vector3 position)
        {
            var effect = GameObjectPoolMgr.S.Allocate("BallParticle");
            PlayParticleSystem(effect, position, m_EffectRoot);
        }
        public void PlayLightningParticle(Vector3 position)
        {
            var effect = GameObjectPoolMgr.S.Allocate("LightningParticle");
            PlayParticleSystem(effect, position, m_EffectRoot);
        }

        public void PlayExplosionParticle(Vector3 position, int state, Color color)
        {
            GradientColorKey[] colorKeys = new GradientColorKey[2];
            colorKeys[0] = new GradientColorKey(Color.white, 0f);
            colorKeys[1] = new GradientColorKey(color, 1.0f);
            GradientAlphaKey[] alpha = new GradientAlphaKey[2];
            alpha[0] = new GradientAlphaKey(1.0f, 0.0f);
            alpha[1] = new GradientAlphaKey(1.0f, 1.0f);
            var effect = GameObjectPoolMgr.S.Allocate("ExplosionParticle");
            // Passing true includes inactive children, so disabled systems inside the pooled
            // object are found too. Indices 0 to 4 are used below, so the explosion object must
            // hold at least five particle systems, in hierarchy order.
            ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>(true);
            // The first four systems each get their own Gradient that runs from white at the start
            // of a particle's life to the given color at its end, fully opaque throughout because
            // both alpha keys are 1.
            for (int i = 0; i < 4; i++)
            {
                var colorOverLifetime = particles[i].colorOverLifetime;
                colorOverLifetime.enabled = true;
                Gradient grad = new Gradient();
                grad.SetKeys(colorKeys, alpha);
                colorOverLifetime.color = grad;
            }

            // The fifth system takes the color directly as its start color instead of a lifetime
            // gradient.
            var main4 = particles[4].main;
            main4.startColor = color;
            PlayParticleSystem(effect, position, m_EffectRoot, state);
        }

        public void PlayEvilDeathParticle(Vector3 position)
        {
            var effect = GameObjectPoolMgr.S.Allocate("EvilDeathParticle");
            PlayParticleSystem(effect, position, m_EffectRoot);
        }

        public void PlayBallShow(Vector3 position)
        {
            var effect = GameObjectPoolMgr.S.Allocate("BallShowParticle");
            PlayParticleSystem(effect, position, m_EffectRoot);
        }

        protected void PlayParticleSystem(GameObject effect, Vector3 position, Transform root)
        {
            effect.transform.SetParent(root);
            // This sets world position, so the root's own offset does not shift where the effect
            // appears.
            effect.transform.position = position;
            effect.SetActive(true);
            ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particles.Length; i++)
            {
                // Clear before Play drops particles left from the object's previous use in the
                // pool, so a reused effect starts fresh.
                particles[i].Clear();
                particles[i].Play();
            }
        }

        protected void PlayParticleSystem(GameObject effect, Vector3 position, Transform root, int state)
        {
        }

        /// <summary>
        /// This variant places the effect at the root's position and never calls SetActive. It also
        /// searches only active child systems, since includeInactive is not passed, so the object
        /// must already be active.
        /// </summary>
        protected void PlayParticleSystem(GameObject effect, Transform root)
        {
            effect.transform.SetParent(root);
            effect.transform.position = root.position;
            var particles = effect.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Clear();
                particles[i].Play();
            }
        }
    }
}
