/*
 * Shared game constants: ad placement keys, the note movement speed, reward-wheel settings and a
 * double-speed time limit.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class Define
    {
        /// <summary>
        /// Holds the same string as AD_SHOP_REWARD, so both names resolve to one placement key.
        /// </summary>
        public const string AD_REWARD_VIDEO = "ShopReward";                     //跳关视频广告
        public const string AD_BONUS_REWARD = "BounsReward";                    //免费金币视频广告
        public const string AD_HOME_BANNER = "MainBanner";                      //主页面
        public const string AD_BACK_REWARD = "BackReward";                      //返回视频广告
        public const string AD_SHOP_REWARD = "ShopReward";                      //商店视频广告
        public const string AD_MAIN_INTER = "MainInter";                        //插页广告

        public const float NOTE_SPEED = 10.07f;                                      //单位时间内音符移动速度

        public const int MIN_WHEEL_CHANCE = 3;                                      //奖励转盘最低奖励次数
        public const string START_WHEEL = "StartWheel";                             //开启奖励界面的次数记录

        /// <summary>
        /// This is a static field rather than a const, so it can be changed at runtime.
        /// </summary>
        internal static float MAX_DOUBLE_SPEED_TIME = 5;
    }
}
