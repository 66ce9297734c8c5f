/*
 * A gun asset: its looks, prefabs and stats, and the rounds in its clip and stash. Weapon plays a
 * Clone of it, so the asset itself keeps its scene values.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Gun", menuName = "Gun")]
public class Gun : ScriptableObject
{
    [Header("Info")]
    public Sprite icon;
    public LoadoutButtonType loadoutType;
    public GunType gunType;

    [Header("Prefabs")]
    public GameObject model;
    public GameObject effect;
    public GameObject localSFX;
    public GameObject bulletHole;
    public GameObject enemyHitBulletHole;

    [Header("Ammo")]
    public int clipsize;
    public int ammo;
    public int clip;
    public int stash;
    public bool isReloading;

    [Header("Shooting")]
    public int damage;
    public int pellets;
    public int burst;
    public int shootAnims;
    public float firerate;
    public float reload;
    public float accuracy;
    public float aimAccuracy;
    public float stabilizeSpeed;

    [Header("Aiming and Recoil")]
    public float aimSpeed;
    public float aimFOV;
    public float recoilAmount;
    public float AIMrecoilAmount;
    public float recoilReturnSpeed;
    public float recoilReturndelay;

    // Full clip and a stash of ammo rounds.
    public void Initialize()
    {
        clip = clipsize;
        stash = ammo;
    }

    // Takes one round from the clip; false when it is empty.
    public bool FireBullet()
    {
        if (clip <= 0)
            return false;

        clip--;
        return true;
    }

    // Fills the clip from the stash as far as the stash goes.
    public void Reload()
    {
        int rounds = Mathf.Min(clipsize - clip, stash);
        stash -= rounds;
        clip += rounds;
    }

    public Gun Clone()
    {
        return Instantiate(this);
    }
}
