/*
 * Holds inspector-assigned references to the player object, its pelvis and both feet.
 */
using Ixberex;
using UnityEngine;
using SydaTia.Game;

public class PlayerComponentInfo : MonoBehaviour
{
    public GameObject liamplayer;
    public GameObject liamplayerPelvis;
    public GameObject leftFoot;
    public GameObject rightFoot;

}
