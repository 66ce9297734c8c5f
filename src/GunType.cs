/*
 * Gun kinds: Pistol, AR, SMG and Shotgun.
 */
using UnityEngine;

public enum GunType
{
    Pistol,
    AR,
    SMG,
    Shotgun,
}
