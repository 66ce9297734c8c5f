/*
 * Holds the HUD references that other scripts update, and runs the boss intro. StartBossTransition
 * restarts the boss music and shows the child intro named for the boss. StopBossTransition hides
 * that intro again and leaves the music playing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{
    [Header("Icons")]
    public Transform bossIconParent;

    [Header("Objective")]
    public GameObject ui_capture;
    public Slider ui_captureSlider;
    public TextMeshProUGUI ui_captureTitle;

    [Header("Pizza Boxes")]
    public TextMeshProUGUI pizzaBoxes_ui;
    public GameObject pizzaBoxes_alert;
    public GameObject pizzaBoxes_alertMoreAmmo;

    [Header("Health and Armor")]
    public TextMeshProUGUI ui_currentHealth;
    public TextMeshProUGUI ui_maxHealth;
    public TextMeshProUGUI ui_currentArmor;
    public TextMeshProUGUI ui_maxArmor;
    public Slider ui_healthSlider;
    public Slider ui_armorSlider;
    public GameObject hurt1;
    public GameObject hurt2;
    public GameObject hurtArmor;

    [Header("Weapon")]
    public TextMeshProUGUI ui_clip;
    public TextMeshProUGUI ui_ammo;
    public Image ui_Primary;
    public Image ui_Secondary;
    public GameObject crosshair;
    public GameObject hitMarker;
    public GameObject aliveHUD;

    [Header("Wave")]
    public TextMeshProUGUI ui_wave;
    public Animation wave_anim;

    [Header("Boss")]
    public GameObject bossMusic;
    // Holds one intro per boss, named after its introName.
    public Transform bossIntroParent;
    /// <summary>
    /// Set only by StartBossTransition, so StopBossTransition relies on an earlier start call.
    /// </summary>
    private GameObject currentIntro;

    /// <summary>
    /// introName must be the name of a direct child of bossIntroParent. Transform.Find with a plain
    /// name searches only direct children and gives null for a name it does not find.
    /// </summary>
    public void StartBossTransition(string introName)
    {
        // Off and on again so the music starts from the top.
        bossMusic.SetActive(false);
        bossMusic.SetActive(true);

        // The intro's clip ends by calling BossIntro.EndIntro, which spawns the boss.
        currentIntro = bossIntroParent.Find(introName).gameObject;
        currentIntro.SetActive(true);
    }

    public void StopBossTransition()
    {
        // Only the intro is hidden; bossMusic stays active until other code turns it off.
        currentIntro.SetActive(false);
    }
}
