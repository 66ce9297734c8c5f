/*
 * On a scoped gun model: the scope's camera, which Weapon switches on when the gun is equipped.
 */
using UnityEngine;

public class SniperCamera : MonoBehaviour
{
    public Camera sniperCam;
}
