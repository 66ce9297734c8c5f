/*
 * Tracks the player's health and armour, copies their limits and regeneration settings from
 * PlayerStatsManager every frame, and mirrors both values into the UIManager sliders, texts and a
 * red hurt overlay. TakeDamage is the entry point for incoming damage: armour is reduced first,
 * and only what remains is taken from health. A death screen is triggered when health reaches
 * zero. Any hit that reaches health restarts the armour regeneration timer. Update then clamps
 * armour into 0..maxArmor, so armour pushed negative by a hit is corrected on the next frame. The
 * M key unlocks the cursor and loads scene 0 at any time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    //HEALTH AND ARMOR
    public int maxHealth;
    public int health;
    public int maxArmor;
    public int armor;
    public float armorRegenSpeed;
    public int armorRegen;
    public float armorPenetration = 1f;
    public bool dead = false;

    private GameManager gameMan;
    private UIManager uiMan;
    private PlayerStatsManager playerStats;
    /// <summary>
    /// Seconds left until the next armour regeneration tick; it counts down in Update and is reset
    /// by regen ticks and by damage.
    /// </summary>
    private float currentArmorSpeed;
    // Start is called before the first frame update
    void Start()
    {
        playerStats = GameObject.Find("RecipeManager").GetComponent<PlayerStatsManager>();
        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
        uiMan = GameObject.Find("UIManager").GetComponent<UIManager>();

        currentArmorSpeed = armorRegenSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            SceneManager.LoadScene(0);
        }

        //HURT SCREEN FADE
        if (!dead)
        {
            // The overlay's opacity follows the fraction of health missing. For example, 25 of 100
            // health gives a target alpha of 0.75, and the current alpha is eased toward it at a
            // rate of 13 per second.
            float targetAlpha = 1f - (float)health / maxHealth;
            float newAlpha = Mathf.Lerp(uiMan.hurt2.GetComponent<Image>().color.a, targetAlpha, Time.deltaTime*13f);
            uiMan.hurt2.GetComponent<Image>().color = new Color(1f, 1f, 1f, newAlpha);
        }
        else if (dead)
            uiMan.hurt2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

        //HEALTH UI
        if (uiMan.ui_healthSlider != null)
            uiMan.ui_healthSlider.value = Mathf.Lerp(uiMan.ui_healthSlider.value, health, Time.deltaTime * 15f);
        if (uiMan.ui_healthSlider != null)
            uiMan.ui_healthSlider.maxValue = maxHealth;
        if (uiMan.ui_currentHealth != null)
            uiMan.ui_currentHealth.text = health.ToString();
        if (uiMan.ui_maxHealth != null)
            uiMan.ui_maxHealth.text = maxHealth.ToString();

        //ARMOR UI
        if (uiMan.ui_armorSlider != null)
            uiMan.ui_armorSlider.value = Mathf.Lerp(uiMan.ui_armorSlider.value, armor, Time.deltaTime * 15f);
        if (uiMan.ui_armorSlider != null)
            uiMan.ui_armorSlider.maxValue = maxArmor;
        if (uiMan.ui_currentArmor != null)
            uiMan.ui_currentArmor.text = armor.ToString();
        if (uiMan.ui_maxArmor != null)
            uiMan.ui_maxArmor.text = maxArmor.ToString();

        //STAT READOUTS
        maxHealth = (int)playerStats.currentStats.maxHealth;

        // These values are overwritten from the stats manager every frame, so values set in the
        // Inspector are replaced. Because the UI above is written first, a changed maximum appears
        // one frame late.
        maxArmor = (int)playerStats.currentStats.maxArmor;
        armorRegen = (int)playerStats.currentStats.armorRegen;
        armorRegenSpeed = playerStats.currentStats.armorRegenSpeed;
        armorPenetration = playerStats.currentStats.armorPenetration;

        //ARMOR REGEN
        if (armorRegen > 0 && armor < maxArmor)
        {
            // Each time the countdown runs out, armorRegen is added and the countdown restarts.
            // With armorRegenSpeed 2 and armorRegen 5, armour gains 5 every 2 seconds until it
            // reaches maxArmor.
            if(currentArmorSpeed > 0f)
                currentArmorSpeed -= Time.deltaTime;
            else if (currentArmorSpeed <= 0f)
            {
                armor += armorRegen;
                currentArmorSpeed = armorRegenSpeed;
            }
        }

        if (armor > maxArmor)
            armor = maxArmor;
        if (armor < 0)
            armor = 0;
    }

    /// <summary>
    /// Zero or negative damage is ignored entirely. Damage is added to the death screen's total
    /// before any armour reduction.
    /// </summary>
    public void TakeDamage(int dmg)
    {
        if (dmg > 0)
        {
            gameMan.deathScreen.DamageTaken += dmg;
            int dmgLft = dmg;
            if (armor > 0)
            {
                
                // armorPenetration scales how much armour the hit removes, and the result is
                // truncated to an int.
                int armorBefore = armor;
                armor -= (int)(dmgLft * armorPenetration);
                uiMan.hurtArmor.SetActive(false);
                uiMan.hurtArmor.SetActive(true);

                // What is left for health is the part of the hit beyond the armour the player had.
                // When that leaves zero or less, the method returns early, so health stays
                // untouched and the regen timer is not reset.
                dmgLft -= armorBefore;
                if (dmgLft <= 0)
                    return;
            }

            else
            {
                uiMan.hurt1.SetActive(false);
                uiMan.hurt1.SetActive(true);
            }
            health -= dmgLft;

            if (health <= 0)
            {
                FindObjectOfType<DeathScreen>().OnDeath();
            }

            //reset timer
            currentArmorSpeed = 10f;
        }

    }
}
