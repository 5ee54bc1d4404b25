/*
 * Sizes an hp text label to eighteen times the local scale of the transform it is bound to.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class BallHpHandler : WorldUIBindTransform
    {
        public Text hpLabel;

        public void UpdateScale()
        {
            transform.localScale = followTransform.localScale * 18;
        }
    }
}
