/*
 * Loadout button slots, one primary and one secondary.
 */
using UnityEngine;

public enum LoadoutButtonType
{
    Primary,
    Secondary
}
