/*
 * Keeps its game object alive across scene loads, starting from Awake.
 */
using Ixberex;
using ToolFramework;
using UnityEngine;

namespace SydaTia.Game
{
    public class GameplayRoot : MonoBehaviour
    {
        bool m_IsGame = false;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
