/*
 * A singleton that exposes the gameplay camera assigned in the inspector, its orthographic size,
 * and a width ratio and a height ratio.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class CameraControl : TMonoSingleton<CameraControl>
    {
        /// <summary>
        /// Both ratios start at 1 and this class never writes them, so their getters return 1.
        /// </summary>
        private float m_HeightRatio = 1f;
        private float m_WidthRatio = 1f;

        [SerializeField]
        private Camera m_GameplayCamera;

        public float heightRatio
        {
            get
            {
                return m_HeightRatio;
            }
        }

        public float widthRatio
        {
            get
            {
                return m_WidthRatio;
            }
        }

        public Camera gameplayCamera
        {
            get
            {
                return m_GameplayCamera;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the camera, so m_GameplayCamera must be assigned before
        /// either is used.
        /// </summary>
        public float cameraOrthographicSize
        {
            set
            {
                m_GameplayCamera.orthographicSize = value;
            }
            get
            {
                return m_GameplayCamera.orthographicSize;
            }
        }
    }
}
