/*
 * On a shotgun model. Its reload clip calls LoadShell once a shell: one round goes from the stash
 * into the clip, then Weapon's Reload coroutine carries on with the next shell or ends the reload.
 */
using UnityEngine;

public class ShotgunReloading : MonoBehaviour
{
    public Weapon weapon;

    public void LoadShell()
    {
        Gun gun = weapon.currentGun;
        gun.stash--;
        gun.clip++;

        // Reload sets it again while there are shells to load; with the stash empty it never runs, so the clip ends here.
        gun.isReloading = false;
        if (gun.stash == 0) GetComponent<Animator>().SetBool("Reload", false);
        weapon.StartCoroutine("Reload", gun.reload);
    }
}
