/*
 * ScriptableObject asset storing two color arrays, Colors and StockColors, editable in the
 * inspector.
 */
using UnityEngine;

namespace SydaTia.Game
{
    [System.Serializable]
    public class CustomColorConfig : ScriptableObject
    {
        [SerializeField]
        public Color[] Colors;

        [SerializeField]
        public Color[] StockColors;
    }
}
