/*
 * Gun kinds: Pistol, AR and Shotgun.
 */
using UnityEngine;

public enum GunType
{
    Pistol,
    AR,
    Shotgun,
}
