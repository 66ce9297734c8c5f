/*
 * Drives the player's first-person guns. It picks a primary and a secondary gun from saved
 * preferences, keeps a runtime copy of each, and every frame turns mouse and key input into
 * aiming, firing, reloading, melee and weapon swaps. Start fills base_loadout and loadout and then
 * calls Equip, which spawns the model and sets currentGun. Update gates input on the pause menu, a
 * chosen recipe and melee, runs HandleCooldown, and on a shot calls Shoot, which raycasts each
 * pellet, applies damage and status effects, then starts ApplyRecoil. Bloom, fire cooldown and
 * recoil-return timers are fields shared by these methods, and Reload is always started by its
 * string name so StopCoroutine("Reload") can stop it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using EZCameraShake;

public class Weapon : MonoBehaviour
{
    [Header("Gun Variables")]
    public List<Gun> base_loadout;
    /// <summary>
    /// Runtime clones of base_loadout that carry clip, stash and reload state. Index 0 is the
    /// primary slot and index 1 the secondary. Start writes both indices, so the list needs at
    /// least two entries.
    /// </summary>
    public List<Gun> loadout;
    public GameObject melee;
    public Transform weaponParent, shootPoint;
    public GameObject currentWeapon;
    public Gun currentGun;
    /// <summary>
    /// Seconds left before the next shot is allowed. It is set to the gun's firerate after each
    /// shot, and to 0.25 when Equip switches to a different Gun instance.
    /// </summary>
    public float currentCooldown;
    float recoilCooldown;
    public bool canShoot, isShooting, isReloading;

    [Header("Camera and Recoil Variables")]
    public Transform cam;
    public Camera netCam;
    public Transform recoilCam;
    public Transform anotherRecoilCam;
    public CameraShakeInstance camShake;
    public bool isAim;
    public float defFOV;
    /// <summary>
    /// Seconds before bloom starts shrinking. Each shot adds 0.2, so rapid fire keeps bloom from
    /// recovering.
    /// </summary>
    float currentBloomCool;
    Vector3 hipOriPos;
    Quaternion hipOriRot;

    [Header("Animation Variables")]
    public Animator weaponHolderAnimator;
    public Animator hitAnim;

    [Header("Sway and Bob Variables")]
    public SwayNBobScript sway;
    /// <summary>
    /// Sway limits captured from the sway component in Start. Aim shrinks them while aiming and
    /// eases them back toward these values afterwards.
    /// </summary>
    Vector3 travelLimit, bobLimit;
    float rotationStep;

    [Header("Miscellaneous Variables")]
    public LayerMask canBeShot;
    public LineRender bulletTrail;
    public GameObject playerDesign;
    /// <summary>
    /// Spread in world units around a point 1000 units ahead of the camera. Each shot raises it,
    /// and HandleCooldown caps and decays it.
    /// </summary>
    public float currentBloom;
    public bool justShot;

    [Header("Current Index and Other Gun Variables")]
    public int currentIndex;
    Gun otherGun;

    PlayerStatsManager playerStats;
    RecipeUIManager recipeUI;
    UIManager uiMan;

    /// <summary>
    /// Recoil-return timer. ApplyRecoil resets elapsedTime to 0 and duration to 2, and Update eases
    /// the camera back only while elapsedTime is below duration.
    /// </summary>
    float elapsedTime;
    float duration;
    /// <summary>
    /// True for the 0.66 s melee window. Update ignores all weapon input while it is set.
    /// </summary>
    bool meleeing;
    /// <summary>
    /// Cleared on each shot and set again after the gun's recoilReturndelay, so the recoil return
    /// in Update waits for that delay.
    /// </summary>
    bool recoilCanReturn;

    // Start is called before the first frame update
    void Start()
    {
        uiMan = FindObjectOfType<UIManager>();

        // Saved weapon names are matched against gun names. When the key is missing or no name
        // matches, Find returns null and the first gun of each list is used instead.
        string primaryWeapon = PlayerPrefs.GetString("PrimaryWeapon");
        string secondaryWeapon = PlayerPrefs.GetString("SecondaryWeapon");

        base_loadout[0] = StaticGunHolder.instance.primaryGuns.Find(gun => gun.name == primaryWeapon) ?? StaticGunHolder.instance.primaryGuns[0];
        base_loadout[1] = StaticGunHolder.instance.secondaryGuns.Find(gun => gun.name == secondaryWeapon) ?? StaticGunHolder.instance.secondaryGuns[0];

        // Requires a scene object named RecipeManager that carries a PlayerStatsManager, because
        // GameObject.Find returns null when no object has that name.
        playerStats = GameObject.Find("RecipeManager").GetComponent<PlayerStatsManager>();
        recipeUI = FindObjectOfType<RecipeUIManager>();

        netCam.gameObject.SetActive(true);
        recoilCam.GetComponent<CameraShaker>().enabled = true;

        cam.gameObject.GetComponent<Camera>().fieldOfView = defFOV;

        travelLimit = sway.travelLimit;
        bobLimit = sway.bobLimit;
        rotationStep = sway.rotationStep;

        // Set loadouts and equip
        if (base_loadout.Count != 0)
        {
            // Each slot gets its own Clone of the definition plus the definition's name, so ammo
            // and reload state live on the copy. Equip later compares these names to detect a
            // changed definition.
            loadout[0] = base_loadout[0].Clone(); loadout[0].name = base_loadout[0].name;
            loadout[1] = base_loadout[1].Clone(); loadout[1].name = base_loadout[1].name;

            GetComponent<PlayerSetStats>().canUpdateGuns = true;

            foreach (Gun gun in loadout)
            {
                // Every runtime copy is initialized before Equip(0), which reads loadout[0] to set
                // currentGun.
                gun.Initialize();
            }
            Equip(0);
        }
    }

    void Update()
    {
        if (PauseMenu.paused)
            return;

        // Slot icons follow loadout. With only one gun, the secondary icon is hidden.
        if (loadout.Count == 1)
        {
            uiMan.ui_Primary.sprite = loadout[0].icon;

            uiMan.ui_Secondary.gameObject.SetActive(false);
        }
        else if (loadout.Count == 2)
        {
            uiMan.ui_Primary.sprite = loadout[0].icon;
            uiMan.ui_Secondary.sprite = loadout[1].icon;
        }

        // Re-reads the saved field of view every frame, so a settings change applies at once. Aim
        // lerps the camera toward defFOV.
        if (defFOV != PlayerPrefs.GetFloat("fov"))
            defFOV = PlayerPrefs.GetFloat("fov");

        // Runs before the recipe and melee checks, so cooldown and bloom keep decaying while input
        // is blocked.
        HandleCooldown();

        // The active slot's icon is drawn fully opaque and the other at alpha 0.2.
        if (currentIndex == 0)
        {
            uiMan.ui_Primary.color = new Color(1, 1, 1, 1);
            uiMan.ui_Secondary.color = new Color(1, 1, 1, 0.2f);
        }
        else if (currentIndex == 1)
        {
            uiMan.ui_Primary.color = new Color(1, 1, 1, 0.2f);
            uiMan.ui_Secondary.color = new Color(1, 1, 1, 1);
        }

        if (PauseMenu.paused)
            return;

        // No weapon input is read until a recipe has been chosen, and none while a melee is
        // playing.
        if (!recipeUI.chosenRecipe)
            return;

        if (meleeing)
            return;

        // Melee sets meleeing, so later frames return above until it ends.
        if (Input.GetKeyDown(KeyCode.F)) StartCoroutine(Melee());

        if (Input.GetKeyDown(KeyCode.Alpha1) && loadout[0] != null)
            Equip(0);

        if (Input.GetKeyDown(KeyCode.Alpha2) && loadout[1] != null)
            Equip(1);

        if (!isReloading)
        {
            Aim(Input.GetMouseButton(1), gameObject.GetComponent<PlayerMovement>().sprinting);
            if (Input.GetKeyDown(KeyCode.I))
            {
                currentWeapon.GetComponent<Animator>().Play("Inspect", 0, 0);
            }
        }

        // switch weapons back and forth
        int scroll = (int)Input.mouseScrollDelta.y;

        // Scrolling wraps around two slots. From slot 1 a scroll of +1 gives 2, which wraps to 0;
        // from slot 0 a scroll of -1 gives -1, which wraps to 1. The delta is truncated to int, so
        // a scroll of 0.5 becomes 0 and is ignored.
        if (scroll != 0)
        {
            int size = 2;
            int newIndex = currentIndex + scroll;

            if (newIndex < 0)
                newIndex = size - 1;

            else if (newIndex >= size)
                newIndex = 0;

            Equip(newIndex);
        }

        if (loadout.Count != 0)
        {
            if (currentGun != null)
            {
                if (currentGun.clip > currentGun.clipsize)
                {
                    Application.Quit();
                }

                // Mirrors the flag on the current Gun copy, which Reload sets and clears.
                isReloading = currentGun.isReloading;

                // recoil return
                if (elapsedTime < duration && recoilCanReturn == true)
                {
                    // The Slerp factor grows with elapsedTime/duration, so the return starts slow
                    // and speeds up. With recoilReturnSpeed 10 at 60 fps and one second elapsed,
                    // the step is about 0.016 × 0.5 × 10 = 0.08 of the remaining angle. Easing
                    // stops once two seconds have passed.
                    anotherRecoilCam.localRotation = Quaternion.Slerp(anotherRecoilCam.localRotation, Quaternion.identity, Time.deltaTime * (elapsedTime / duration) * currentGun.recoilReturnSpeed);

                    elapsedTime += Time.deltaTime;
                }

                uiMan.ui_clip.text = currentGun.clip.ToString();
                uiMan.ui_ammo.text = currentGun.stash.ToString();

                // A full clip while not reloading stops any running Reload. This works only
                // because Reload is started by its string name.
                if (!currentGun.isReloading && currentGun.clip == currentGun.clipsize)
                {
                    StopCoroutine("Reload");
                }

                if (gameObject.GetComponent<PlayerMovement>().sprinting == false || gameObject.GetComponent<PlayerMovement>().sprinting == true && isAim == true)
                {
                    canShoot = true;

                }
                else if (gameObject.GetComponent<PlayerMovement>().sprinting == true)
                {
                    canShoot = true;

                }

                if (isReloading == false)
                {
                    // The hip crosshair is hidden while aiming. During a reload, Reload controls
                    // it instead.
                    uiMan.crosshair.SetActive(!isAim);
                }

                if (canShoot == true && isReloading == false)
                {
                    // Burst 0 fires once per click through GetMouseButtonDown. Burst 1 fires
                    // repeatedly while the button is held, spaced by currentCooldown.
                    if (currentGun.burst == 0)
                    {
                        if (Input.GetMouseButtonDown(0) && currentCooldown <= 0)
                        {
                            // A false result means no round was fired. In that case a reload
                            // starts, unless the clip is already full.
                            if (currentGun.FireBullet() == true)
                            {
                                // Each shot adds 0.2 s to the bloom delay. It also adds a share of
                                // the mode's accuracy cap to bloom: half for multi-pellet guns, a
                                // fifth for single-pellet ones. With accuracy 10 from the hip, a
                                // single-pellet gun gains 2 per shot and reaches the cap of 10
                                // after five shots. A gun with pellets 0 adds no bloom, yet Shoot
                                // still casts one ray for it.
                                currentBloomCool += 0.2f;

                                if (currentGun.pellets > 1)
                                {
                                    if (isAim == false) currentBloom += currentGun.accuracy / 2f;
                                    if (isAim == true) currentBloom += currentGun.aimAccuracy / 2f;
                                }
                                else if (currentGun.pellets == 1)
                                {
                                    if (isAim == false) currentBloom += currentGun.accuracy / 5f;
                                    if (isAim == true) currentBloom += currentGun.aimAccuracy / 5f;
                                }

                                // Bloom is raised before Shoot reads it, so even the first shot
                                // after a rest is spread.
                                Shoot(currentBloom);

                                GameObject ammoBorder = uiMan.aliveHUD.transform.Find("AMMO").GetComponent<Animator>().gameObject;
                                // Random.Range with ints excludes the upper bound, so this plays
                                // Shoot1, Shoot2 or Shoot3.
                                ammoBorder.GetComponent<Animator>().Play("Shoot" + UnityEngine.Random.Range(1, 4));

                                recoilCooldown = 0.2f;
                                currentCooldown = currentGun.firerate;

                            }
                            else if (!isReloading && currentGun.clip != currentGun.clipsize) StartCoroutine("Reload", currentGun.reload);
                        }
                        else recoilCooldown -= Time.deltaTime;
                    }
                    else if (currentGun.burst == 1)
                    {
                        // Same shot sequence as the click branch above, repeated every frame the
                        // button is held once the cooldown reaches zero.
                        if (Input.GetMouseButton(0) && currentCooldown <= 0)
                        {
                            if (currentGun.FireBullet() == true)
                            {
                                currentBloomCool += 0.2f;

                                if (currentGun.pellets > 1)
                                {
                                    if (isAim == false) currentBloom += currentGun.accuracy / 2f;
                                    if (isAim == true) currentBloom += currentGun.aimAccuracy / 2f;
                                }
                                else if (currentGun.pellets == 1)
                                {
                                    if (isAim == false) currentBloom += currentGun.accuracy / 5f;
                                    if (isAim == true) currentBloom += currentGun.aimAccuracy / 5f;
                                }

                                Shoot(currentBloom);

                                GameObject ammoBorder = uiMan.aliveHUD.transform.Find("AMMO").GetComponent<Animator>().gameObject;
                                ammoBorder.GetComponent<Animator>().Play("Shoot" + UnityEngine.Random.Range(1, 4));

                                recoilCooldown = 0.2f;
                                currentCooldown = currentGun.firerate;
                            }
                            else if (!isReloading && currentGun.clip != currentGun.clipsize) StartCoroutine("Reload", currentGun.reload);
                        }
                        else recoilCooldown -= Time.deltaTime;
                    }

                    // A manual reload starts only when the clip is not already full.
                    if (Input.GetKeyDown(KeyCode.R) && !isReloading)
                    {
                        if (currentGun.clip != currentGun.clipsize)
                        {
                            StartCoroutine("Reload", currentGun.reload);
                        }
                    }
                }
            }
        }

        if (isReloading == true)
        {
            // Aim is not called while reloading. This block instead pulls the weapon anchor back
            // to the hip pose and the field of view back to defFOV, and cancels the sprint pose.
            Transform anch = currentWeapon.transform.Find("Anchor");
            Transform hip = currentWeapon.transform.Find("States/HIP");

            // aim
            anch.position = Vector3.Lerp(anch.position, hip.position, loadout[currentIndex].aimSpeed * Time.deltaTime);
            anch.rotation = Quaternion.Slerp(anch.rotation, hip.rotation, loadout[currentIndex].aimSpeed * Time.deltaTime);
            cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV, currentGun.aimSpeed * Time.deltaTime);


            weaponHolderAnimator.SetBool("Sprint", false);
        }

        // Walk is driven from movement only when not aiming. Aim clears it while aiming.
        if (isAim == false)
        {
            WeaponAnim();
        }

    }

    /// <summary>
    /// Hides the gun, spawns the melee prefab under weaponParent and blocks weapon input for 0.66
    /// s. Equip on the same slot then destroys the hidden model and spawns a fresh one. The current
    /// Gun copy stays the same instance, so Equip adds no switch cooldown.
    /// </summary>
    IEnumerator Melee()
    {
        currentWeapon.SetActive(false);

        Instantiate(melee, weaponParent);

        meleeing = true;
        yield return new WaitForSeconds(0.66f);
        meleeing = false;

        Equip(currentIndex);
    }

    /// <summary>
    /// Called from Update every unpaused frame and skipped entirely when currentIndex is 2.
    /// isShooting reports whether the fire cooldown is still running.
    /// </summary>
    public void HandleCooldown()
    {
        if (currentIndex != 2)
        {
            if (currentCooldown > 0)
            {
                currentCooldown -= Time.deltaTime;
                isShooting = true;
            }
            else if (currentCooldown <= 0)
                isShooting = false;

            // max bloom
            if (isAim == false && currentBloom > currentGun.accuracy)
            {
                currentBloom = currentGun.accuracy;
            }

            // Each mode has its own cap. Entering aim with bloom 8 and aimAccuracy 3 drops bloom
            // straight to 3.
            if (isAim == true && currentBloom > currentGun.aimAccuracy)
            {
                currentBloom = currentGun.aimAccuracy;
            }

            // bloom return to rest
            if (currentBloomCool > 0)
            {
                currentBloomCool -= Time.deltaTime;
            }
            // Bloom decays at stabilizeSpeed units per second, and only after currentBloomCool has
            // run out. With stabilizeSpeed 5, a bloom of 2 falls to zero in about 0.4 s.
            if (currentBloomCool <= 0 && currentBloom > 0)
            {
                currentBloom -= Time.deltaTime * currentGun.stabilizeSpeed;
            }
        }
    }

    /// <summary>
    /// Copies the movement component's walking flag into the weapon holder's Walk animator
    /// parameter.
    /// </summary>
    public void WeaponAnim()
    {
        if (GetComponent<PlayerMovement>().walking == true)
        {
            weaponHolderAnimator.SetBool("Walk", true);
        }
        else if (GetComponent<PlayerMovement>().walking == false)
        {
            weaponHolderAnimator.SetBool("Walk", false);
        }
    }

    /// <summary>
    /// Chooses the fire animation on the current model and restarts it from time 0. With shootAnims
    /// 1 it plays AimShoot or Shoot. With more, aimed fire picks from AimShoot0 up to
    /// AimShoot(n-1), for example AimShoot0 to AimShoot2 when n is 3, while hip fire always plays
    /// Shoot. With 0, nothing plays.
    /// </summary>
    public void AnimShoot()
    {
        if (currentGun.shootAnims == 1)
        {

            if (isAim == true)
            {
                currentWeapon.GetComponent<Animator>().Play("AimShoot", 0, 0);
            }
            else if (isAim == false)
            {
                currentWeapon.GetComponent<Animator>().Play("Shoot", 0, 0);
            }


        }

        if (currentGun.shootAnims > 1)
        {

            if (isAim == true)
            {
                currentWeapon.GetComponent<Animator>().Play("AimShoot" + UnityEngine.Random.Range(0, currentGun.shootAnims), 0, 0);
            }
            else if (isAim == false)
            {
                currentWeapon.GetComponent<Animator>().Play("Shoot", 0, 0);
            }


        }
    }

    /// <summary>
    /// Casts one ray per pellet, at least one, from the camera. Each ray damages what it hits and
    /// gets a trail. The animation, muzzle effect, sound and recoil then run once per call.
    /// </summary>
    public void Shoot(float p_currentBloom)
    {
        List<Vector3> eachPelletDirection = new List<Vector3>();

        // The three effect rolls are drawn once per shot and shared by every pellet. hasShocked
        // lets only the first qualifying pellet apply a status effect.
        float roll = UnityEngine.Random.value;
        float roll2 = UnityEngine.Random.value;
        float roll3 = UnityEngine.Random.value;
        bool hasShocked = false;
        for (int i = 0; i < Mathf.Max(1, currentGun.pellets); i++)
        {
            Transform camTransform = cam.transform;
            Vector3 direction = camTransform.position + (camTransform.forward * 1000f);

            // The aim point 1000 units ahead is shifted by up to ±bloom along the camera's up and
            // right axes before normalizing. Bloom 10 therefore tilts a pellet by at most
            // atan(10/1000), about 0.57 degrees, on each axis.
            direction = direction + (Random.Range(-p_currentBloom, p_currentBloom) * camTransform.up);
            direction = direction + (Random.Range(-p_currentBloom, p_currentBloom) * camTransform.right);
            direction = direction - camTransform.position;
            direction.Normalize();
            eachPelletDirection.Add(direction);

            RaycastHit hit = new RaycastHit();
            // Only layers in canBeShot are hit, out to 1000 units.
            if (Physics.Raycast(camTransform.position, direction, out hit, 1000, canBeShot))
            {
                // Colliders on layer 7 get the hitmarker and the enemy bullet hole; everything
                // else gets the plain hole. The hole sits 0.001 units off the surface along the
                // normal, faces outward and is destroyed after 5 seconds.
                if (hit.collider.gameObject.layer == 7)
                {
                    ShowHitmarker();

                    GameObject newHole = Instantiate(currentGun.enemyHitBulletHole, hit.point + hit.normal * 0.001f, Quaternion.identity);
                    newHole.transform.LookAt(hit.point + hit.normal);
                    Destroy(newHole, 5);

                    if (hit.collider.gameObject.GetComponent<EnemyHealth>())
                    {
                        // Spawns a damage number from the enemy's own prefab, parents it under the
                        // UI manager's bossIconParent, and pins it to the hit point showing
                        // currentGun.damage.
                        GameObject dm = Instantiate(hit.collider.gameObject.GetComponent<EnemyHealth>().damageNumberPrefab);
                        dm.transform.SetParent(FindObjectOfType<UIManager>().bossIconParent);
                        DamageNumber dmN = dm.GetComponent<DamageNumber>();
                        dmN.SetDamage(currentGun.damage);
                        dmN.targetObject = hit.point;
                        // Effects are tried in order: fire, then frost, then electricity, each
                        // against its own roll. A target without an Effects child, or a later
                        // pellet after an effect has applied, takes plain damage. For example,
                        // fire_chance 0.1 with roll 0.05 gives fire even if frost would also
                        // qualify.
                        if (hit.collider.transform.Find("Effects") && !hasShocked)
                        {
                            if (roll <= PlayerEffectManager.fire_chance)
                            {
                                GameObject fireEffect = Instantiate(PlayerEffectManager.instance.Def_Fire, hit.collider.transform.Find("Effects").position, hit.collider.transform.Find("Effects").rotation);
                                fireEffect.transform.SetParent(hit.collider.transform.Find("Effects"));
                                // Fire and electricity reduce direct damage by a fraction, then
                                // truncate to int. Damage 25 with a takeoff of 0.3 gives 25 - 7.5
                                // = 17.5, which becomes 17. Frost deals full damage.
                                hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage((int)(currentGun.damage - (currentGun.damage * PlayerEffectManager.fire_damageTakeoff)));
                                fireEffect.GetComponent<Fire_Effect>().SetStats(PlayerEffectManager.fire_damage, PlayerEffectManager.fire_lifetime);
                                hasShocked = true;
                            }
                            else if (roll2 <= PlayerEffectManager.frost_chance)
                            {
                                GameObject frostEffect = Instantiate(PlayerEffectManager.instance.Def_Frost, hit.collider.transform.Find("Effects").position, hit.collider.transform.Find("Effects").rotation);
                                frostEffect.transform.SetParent(hit.collider.transform.Find("Effects"));
                                hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage(currentGun.damage);
                                frostEffect.GetComponent<Frost_Effect>().SetStats(PlayerEffectManager.frost_slowdownRate, PlayerEffectManager.frost_lifetime);
                                hasShocked = true;
                            }
                            else if (roll3 <= PlayerEffectManager.electricity_chance)
                            {
                                GameObject electricityEffect = Instantiate(PlayerEffectManager.instance.Def_Electricity, hit.collider.transform.Find("Effects").position, hit.collider.transform.Find("Effects").rotation);
                                electricityEffect.transform.SetParent(hit.collider.transform.Find("Effects"));
                                hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage((int)(currentGun.damage - (currentGun.damage * PlayerEffectManager.electricity_damageTakeoff)));
                                electricityEffect.GetComponent<Electricity_Effect>().SetStats(PlayerEffectManager.electricity_damage, PlayerEffectManager.electricity_lifetime, PlayerEffectManager.electricity_size);
                                hasShocked = true;
                            }
                            else
                            {
                                hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage(currentGun.damage);
                            }
                        }
                        else
                        {
                            hit.collider.gameObject.GetComponent<EnemyHealth>().TakeDamage(currentGun.damage);
                        }
                    }
                }
                else
                {
                    GameObject newHole = Instantiate(currentGun.bulletHole, hit.point + hit.normal * 0.001f, Quaternion.identity);
                    newHole.transform.LookAt(hit.point + hit.normal);
                    Destroy(newHole, 5);
                }
            }
            GameObject bulletObj = Instantiate(bulletTrail.gameObject, shootPoint.transform.position, Quaternion.identity);
            // The trail runs from the muzzle to the hit point. When nothing was hit, it runs to
            // 1000 units along the pellet direction from the camera.
            bulletObj.GetComponent<LineRender>().MakeLine(shootPoint.transform.position, hit.collider != null ? hit.point : camTransform.position + direction * 1000f);
            bulletObj.transform.position = new Vector3(0, 0, 0);
        }

        // The muzzle effect is destroyed after 1 s and the sound object after 3 s.
        AnimShoot();

        GameObject fx = Instantiate(currentGun.effect, shootPoint.transform.position, shootPoint.transform.rotation);
        Destroy(fx, 1);
        GameObject sofx = Instantiate(currentGun.localSFX, shootPoint.transform.position, shootPoint.transform.rotation);
        Destroy(sofx, 3);

        // Each shot starts its own ApplyRecoil.
        StartCoroutine("ApplyRecoil");
    }

    /// <summary>
    /// Shakes and pitches the camera once per shot. After the gun's recoilReturndelay, it arms the
    /// two-second return easing in Update. Aimed shots use 1 instead of 3 as the shake's first
    /// argument, and AIMrecoilAmount instead of recoilAmount for the kick.
    /// </summary>
    IEnumerator ApplyRecoil()
    {

        recoilCanReturn = false;

        if (isAim == false)
        {
            recoilCam.GetComponent<CameraShaker>().ShakeOnce(3f, 1f, 0.1f, 0.4f);
            anotherRecoilCam.Rotate(anotherRecoilCam.rotation.x - currentGun.recoilAmount, 0, 0);
        }
        else if (isAim == true)
        {
            recoilCam.GetComponent<CameraShaker>().ShakeOnce(1f, 1f, 0.1f, 0.4f);
            anotherRecoilCam.Rotate(anotherRecoilCam.rotation.x - currentGun.AIMrecoilAmount, 0, 0);
        }

        yield return new WaitForSeconds(currentGun.recoilReturndelay);

        recoilCanReturn = true;

        elapsedTime = 0;
        duration = 2f;
    }

    /// <summary>
    /// Turning the hitmarker off first makes SetActive(true) take effect even when it is already
    /// showing, so anything run on enable runs again for every hit.
    /// </summary>
    public void ShowHitmarker()
    {
        uiMan.hitMarker.SetActive(false);
        uiMan.hitMarker.SetActive(true);
    }

    /// <summary>
    /// Does nothing when the stash is empty. Pistols, SMGs and ARs play the reload animation, wait
    /// p_wait seconds, refill through Gun.Reload and clear isReloading. If Equip stops the
    /// coroutine during the wait, isReloading stays set on that copy, and Equip checks the flag to
    /// start Reload again.
    /// </summary>
    IEnumerator Reload(float p_wait)
    {
        if (currentGun.stash > 0)
        {
            uiMan.crosshair.SetActive(false);

            if (currentGun.gunType == GunType.Pistol || currentGun.gunType == GunType.SMG || currentGun.gunType == GunType.AR)
            {
                currentGun.isReloading = true;

                AnimReload();

                currentWeapon.GetComponent<Animator>().Play("Reload", 0, 0);

                yield return new WaitForSeconds(p_wait);

                currentGun.Reload();

                currentGun.isReloading = false;

                uiMan.crosshair.SetActive(true);
            }
            else if (currentGun.gunType == GunType.Shotgun)
            {
                // For shotguns this only hands this Weapon to the model's ShotgunReloading
                // component and sets the animator's Reload bool. This method neither calls
                // Gun.Reload nor clears isReloading for them.
                if (currentGun.stash > 0 && currentGun.clip < currentGun.clipsize)
                {
                    currentGun.isReloading = true;

                    currentWeapon.GetComponent<ShotgunReloading>().weapon = this;

                    currentWeapon.GetComponent<Animator>().SetBool("Reload", true);
                }
                else
                {
                    currentWeapon.GetComponent<Animator>().SetBool("Reload", false);
                    uiMan.crosshair.SetActive(true);
                }

            }
        }
    }

    public void AnimReload()
    {
        currentWeapon.GetComponent<Animator>().Play("Reload", 0, 0);
    }

    /// <summary>
    /// Swaps to slot p_ind. It destroys the old model, spawns base_loadout's model at weaponParent,
    /// finds its ShootPoint and HIP state, and sets currentGun. canUpdateGuns stays false for the
    /// whole swap: it is set back at the end, or 0.1 s later in NewWeapon when the definition
    /// changed.
    /// </summary>
    public void Equip(int p_ind)
    {
        GetComponent<PlayerSetStats>().canUpdateGuns = false;

        // Stops a running reload so the old gun's timer cannot refill the new gun. Equip starts it
        // again from the beginning when that gun is equipped later.
        StopCoroutine("Reload");

        if (currentWeapon != null)
            Destroy(currentWeapon);

        // Compared before loadout is reassigned. Re-equipping the slot already held keeps the same
        // instance and skips the cooldown, while a real switch waits 0.25 s before firing.
        if (currentGun != loadout[p_ind])
            currentCooldown = 0.25f;

        currentIndex = p_ind;

        GameObject t_newEquipment = Instantiate(base_loadout[p_ind].model, weaponParent.position, weaponParent.rotation, weaponParent);
        t_newEquipment.transform.localPosition = Vector3.zero;
        t_newEquipment.transform.localEulerAngles = Vector3.zero;

        currentWeapon = t_newEquipment;

        // The model must contain Anchor/Design/ShootPoint and States/HIP. Aim also looks up
        // States/ADS and States/Crouch.
        shootPoint = currentWeapon.transform.Find("Anchor/Design/ShootPoint");
        Transform hip = currentWeapon.transform.Find("States/HIP");
        hipOriPos = hip.position;
        hipOriRot = hip.rotation;

        if (currentWeapon.GetComponent<SniperCamera>())
            currentWeapon.GetComponent<SniperCamera>().sniperCam.gameObject.SetActive(true);
        
        // A name mismatch means the base_loadout definition now differs from the runtime copy. A
        // fresh copy is taken and NewWeapon applies its stats. Otherwise the existing copy is
        // cloned again.
        if (loadout[p_ind].name != base_loadout[p_ind].name)
        {
            loadout[p_ind] = base_loadout[p_ind].Clone(); loadout[p_ind].name = base_loadout[p_ind].name;
            StartCoroutine(NewWeapon(p_ind));
        }
        else
        {
            loadout[p_ind] = loadout[p_ind].Clone(); loadout[p_ind].name = base_loadout[p_ind].name;
            currentGun = loadout[p_ind];

            if (currentGun.isReloading) StartCoroutine("Reload", currentGun.reload);

            GetComponent<PlayerSetStats>().canUpdateGuns = true;

            // make sure does not want to update guns during weapon swap or it will assess wrong gun over and over again.
        }
        
    }

    /// <summary>
    /// Makes the new copy current, restarts a pending reload, and has PlayerSetStats apply stats
    /// for the slot. It then waits 0.1 s before allowing gun updates again.
    /// </summary>
    IEnumerator NewWeapon(int p_ind)
    {
        currentGun = loadout[p_ind];

        if (currentGun.isReloading)
            StartCoroutine("Reload", currentGun.reload);

        GetComponent<PlayerSetStats>().NewWeaponStats(p_ind);


        yield return new WaitForSeconds(0.1f);

        GetComponent<PlayerSetStats>().canUpdateGuns = true;
    }

    /// <summary>
    /// Called every unpaused frame when not reloading. It moves the model's Anchor toward the ADS,
    /// crouch or HIP state and the camera's FOV toward a target. Lerp factors are scaled by
    /// Time.deltaTime, so each frame closes part of the gap.
    /// </summary>
    public void Aim(bool isAiming, bool sprint)
    {
        Transform anch = currentWeapon.transform.Find("Anchor");
        Transform hip = currentWeapon.transform.Find("States/HIP");
        Transform ads = currentWeapon.transform.Find("States/ADS");
        Transform crouch = currentWeapon.transform.Find("States/Crouch");

        isAim = isAiming;

        // Aiming removes bob, cuts travel to a tenth of the limits captured in Start and stops
        // rotation. It also eases the anchor and FOV to the gun's ADS pose and aimFOV at the gun's
        // aimSpeed.
        if (isAiming)
        {
            // aim
            sway.bobLimit.y = 0;
            sway.bobLimit.x = 0;
            sway.bobLimit.z = 0;
            sway.travelLimit.y = travelLimit.y / 10;
            sway.travelLimit.x = travelLimit.x / 10;
            sway.travelLimit.z = travelLimit.z / 10;
            sway.rotationStep = 0;


            if (currentGun != null)
            {
                anch.position = Vector3.Lerp(anch.position, ads.position, loadout[currentIndex].aimSpeed * Time.deltaTime);
                anch.rotation = Quaternion.Slerp(anch.rotation, ads.rotation, loadout[currentIndex].aimSpeed * Time.deltaTime);
            }


            weaponHolderAnimator.SetBool("Sprint", false);
            weaponHolderAnimator.SetBool("Walk", false);

            if (currentGun != null)
            {
                cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, currentGun.aimFOV, currentGun.aimSpeed * Time.deltaTime);
            }
            else
            {
                cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, 90, 0);
            }
        }
        else
        {
            // When not aiming, sway limits ease back toward the captured values at rate 8 per
            // second. Crouching holds the crouch pose instead of hip and clears both Sprint and
            // Walk.
            if (GetComponent<PlayerMovement>().isCrouching == true)
            {
                // enable sway and bob
                sway.bobLimit.y = Mathf.Lerp(sway.bobLimit.y, bobLimit.y, 8 * Time.deltaTime);
                sway.bobLimit.x = Mathf.Lerp(sway.bobLimit.x, bobLimit.x, 8 * Time.deltaTime);
                sway.bobLimit.z = Mathf.Lerp(sway.bobLimit.z, bobLimit.z, 8 * Time.deltaTime);
                sway.travelLimit.y = Mathf.Lerp(sway.travelLimit.y, travelLimit.y, 8 * Time.deltaTime);
                sway.travelLimit.x = Mathf.Lerp(sway.travelLimit.x, travelLimit.x, 8 * Time.deltaTime);
                sway.travelLimit.z = Mathf.Lerp(sway.travelLimit.z, travelLimit.z, 8 * Time.deltaTime);
                sway.rotationStep = rotationStep;

                // isAim was just set from isAiming, so in this branch the test reduces to sprint.
                // Sprinting widens the target FOV to defFOV + 10, for example 100 when defFOV is
                // 90.
                if (isAim == false & sprint == true)
                {
                    weaponHolderAnimator.SetBool("Sprint", false);
                    weaponHolderAnimator.SetBool("Walk", false);
                    anch.position = Vector3.Lerp(anch.position, crouch.position, 8 * Time.deltaTime);
                    anch.rotation = Quaternion.Slerp(anch.rotation, crouch.rotation, 8 * Time.deltaTime);
                    if (currentGun != null)
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV + 10, currentGun.aimSpeed * Time.deltaTime);
                    }
                    else
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV + 10, 8 * Time.deltaTime);
                    }
                }
                else
                {
                    weaponHolderAnimator.SetBool("Sprint", false);
                    weaponHolderAnimator.SetBool("Walk", false);
                    anch.position = Vector3.Lerp(anch.position, crouch.position, 8 * Time.deltaTime);
                    anch.rotation = Quaternion.Slerp(anch.rotation, crouch.rotation, 8 * Time.deltaTime);
                    if (currentGun != null)
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV, currentGun.aimSpeed * Time.deltaTime);
                    }
                    else
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV, 8 * Time.deltaTime);
                    }
                }
            }
            else
            {
                // enable sway and bob
                sway.bobLimit.y = Mathf.Lerp(sway.bobLimit.y, bobLimit.y, 8 * Time.deltaTime);
                sway.bobLimit.x = Mathf.Lerp(sway.bobLimit.x, bobLimit.x, 8 * Time.deltaTime);
                sway.bobLimit.z = Mathf.Lerp(sway.bobLimit.z, bobLimit.z, 8 * Time.deltaTime);
                sway.travelLimit.y = Mathf.Lerp(sway.travelLimit.y, travelLimit.y, 8 * Time.deltaTime);
                sway.travelLimit.x = Mathf.Lerp(sway.travelLimit.x, travelLimit.x, 8 * Time.deltaTime);
                sway.travelLimit.z = Mathf.Lerp(sway.travelLimit.z, travelLimit.z, 8 * Time.deltaTime);
                sway.rotationStep = rotationStep;

                // A standing sprint also sets the animator's Sprint flag.
                if (isAim == false & sprint == true)
                {
                    weaponHolderAnimator.SetBool("Sprint", true);

                    if (currentGun != null)
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV + 10, currentGun.aimSpeed * Time.deltaTime);
                    }
                    else
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV + 10, 8 * Time.deltaTime);
                    }
                }
                else
                {
                    weaponHolderAnimator.SetBool("Sprint", false);
                    if (currentGun != null)
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV, currentGun.aimSpeed * Time.deltaTime);
                    }
                    else
                    {
                        cam.gameObject.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cam.gameObject.GetComponent<Camera>().fieldOfView, defFOV, 8 * Time.deltaTime);
                    }
                }

                // When standing, the anchor always eases back to the hip pose, whether sprinting
                // or not.
                anch.position = Vector3.Lerp(anch.position, hip.position, 8 * Time.deltaTime);
                anch.rotation = Quaternion.Slerp(anch.rotation, hip.rotation, 8 * Time.deltaTime);
            }
        }
    }
}
