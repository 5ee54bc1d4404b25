/*
 * Declares an empty class whose constructor does nothing and holds no state.
 */
using UnityEngine;
using DG.Tweening;
using Ixberex;
namespace SydaTia.Game
{
    public class BasicHandler
    {
        public BasicHandler()
        {

        }    
    }
}
