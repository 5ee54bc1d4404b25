/*
 * String constants naming upgrade keys, grouped by game area: general modes, the asteroid, the
 * shop, the hammer factory, the furnace and the turntable.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public class UpgradeKey
    {
        //=============================通用=====================
        public const string SuperMode = "SuperMode";
        public const string WaveMode = "WaveMode";
        public const string DoublePriceMode = "DoublePriceMode";
        //============小行星==================
        public const string ToothCount = "ToothCount";
        public const string StoneProduction = "StoneProduction";
        public const string RotateSpeed = "RotateSpeed";
        public const string StarPrice = "StarPrice";

        //==========商店=====================
        public const string Gravity = "Gravity";
        public const string TransportSpeed = "TransportSpeed";

        //==========================锤子厂=========================
        public const string HammerHeight = "HammerHeight";
        public const string HammerSpeed = "HammerSpeed";
        /// <summary>
        /// AllcateSpeed holds the same string as StoneProduction, so the two keys compare equal
        /// wherever they are used.
        /// </summary>
        public const string AllcateSpeed = "StoneProduction";

        //==============================熔炉======================
        public const string PipeCount = "PipeCount";

        //===============================转盘===================
        public const string Turntable = "Turntable";
    }
}
