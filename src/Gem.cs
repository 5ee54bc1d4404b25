/*
 * A pickup that, when Liam enters its trigger after at least one tap, marks the gem as eaten on
 * LevelControl and hides itself.
 */
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
    public class Gem : MonoBehaviour
    {

        private void OnTriggerEnter(Collider other)
        {



            if ((other.tag) == "Liam" && TMonoSingleton<LevelControl>.S.m_tapCount > 0)
            {

                TMonoSingleton<LevelControl>.S.m_isEatGem = true;
                this.gameObject.SetActive(false);


            }

        }

    }
}
