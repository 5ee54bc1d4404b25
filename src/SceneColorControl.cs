/*
 * Switches the scene's ambient lighting to a fixed three-color gradient while this component is
 * enabled, and restores the previous lighting when it is disabled. Awake saves the original
 * RenderSettings once, before the first OnEnable. Because of this, later disable and enable cycles
 * always restore those first saved values rather than the overridden ones.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.Rendering;


//***********************************************
//Description:场景中的环境光相关控制
//***********************************************
namespace SydaTia.Game
{
    public class SceneColorControl : MonoBehaviour
    {
        private AmbientMode m_OriginAmbientMode;
        private Color m_SkyColor;
        private Color m_EquatorColor;
        private Color m_GroundColor;

        private void Awake()
        {
            m_OriginAmbientMode = RenderSettings.ambientMode;
            m_SkyColor = RenderSettings.ambientSkyColor;
            m_EquatorColor = RenderSettings.ambientEquatorColor;
            m_GroundColor = RenderSettings.ambientGroundColor;
        }

        private void OnEnable()
        {
            // Trilight mode is needed for the sky, equator and ground colors set below to take
            // effect.
            RenderSettings.ambientMode = AmbientMode.Trilight;
            RenderSettings.ambientSkyColor = Helper.String2ColorHex("F7FFAC");
            RenderSettings.ambientGroundColor = Helper.String2ColorHex("6E00B4");
            RenderSettings.ambientEquatorColor = Helper.String2ColorHex("760090");
        }

        private void OnDisable()
        {
            RenderSettings.ambientMode = m_OriginAmbientMode;
            RenderSettings.ambientSkyColor = m_SkyColor;
            RenderSettings.ambientGroundColor = m_GroundColor;
            RenderSettings.ambientEquatorColor = m_EquatorColor;
        }
    }
}
