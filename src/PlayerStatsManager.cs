/*
 * Holds two PlayerStats components, one with the base values and one with the recipe-modified
 * values, and on reset copies every numeric field from the first to the second. It also tracks run
 * points and the saved bean-buck balance. Both counters are redrawn every frame, and each change
 * flashes a signed popup. Bean-buck changes are written through SaveSystem.
 */
using System;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Plain container of stat fields; ResetStats copies them by reflection, so a new numeric field
/// added here is reset without further code.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    public float maxHealth;

    public float walkingSpeed;
    public float sprintingSpeed;

    public float maxSpeed;
    public float jumpHeight;

    public float maxArmor;
    public float armorRegen;
    public float armorPenetration;
    public float armorRegenSpeed;

    public int primaryWeaponStashSize;
    public int primaryWeaponClipSize;

    public float primaryWeaponFireRate;
    public float primaryWeaponDamage;
    public float primaryWeaponRecoil;
    public float primaryWeaponAimRecoil;
    public float primaryWeaponAimSpeed;

    public int secondaryWeaponStashSize;
    public int secondaryWeaponClipSize;

    public float secondaryWeaponFireRate;
    public float secondaryWeaponDamage;
    public float secondaryWeaponRecoil;
    public float secondaryWeaponAimRecoil;
    public float secondaryWeaponAimSpeed;
}


public class PlayerStatsManager : MonoBehaviour
{
    /// <summary>
    /// Base values written by PlayerSetStats; currentStats is overwritten from these and then
    /// modified by recipes.
    /// </summary>
    public PlayerStats defStats;
    public PlayerStats currentStats;

    public int points = 0;

    public TextMeshProUGUI ui_points;
    public TextMeshProUGUI ui_newpoints;

    public TextMeshProUGUI ui_beanBucks;
    public TextMeshProUGUI ui_newbeanBucks;

    void Start()
    {
        ui_points = GameObject.Find("Canvas/Points/Points").GetComponent<TextMeshProUGUI>();
        ui_newpoints = GameObject.Find("Canvas/Points/NewPoints/NewPoints").GetComponent<TextMeshProUGUI>();
        // Popups start hidden; the gain and lose methods show them.
        ui_newpoints.transform.parent.gameObject.SetActive(false);
        // Replaces whatever multiplier was set in the inspector with the one from the selected
        // difficulty.
        pointMult = SetDifficulty.currentDifficulty.pointMultiplier;

        ui_beanBucks = GameObject.Find("Canvas/Points/BeanBucks").GetComponent<TextMeshProUGUI>();
        ui_newbeanBucks = GameObject.Find("Canvas/Points/NewBeanBucks/NewPoints").GetComponent<TextMeshProUGUI>();
        ui_newbeanBucks.transform.parent.gameObject.SetActive(false);
    }

    private void Update()
    {
        ui_points.text = "p " + points.ToString();
        ui_beanBucks.text = "b " + PlayerDataManager.instance.beanBucks.ToString();
    }

    public float pointMult = 1f;
    public void GainPoints(int point)
    {
        // The multiplied result is truncated toward zero: 15 points at 1.5 adds 22, and the popup
        // shows the same 22.
        points += (int)(point * pointMult);
        ui_newpoints.text = "+" + ((int)(point * pointMult)).ToString();
        // Turning the popup off and on again re-enables it even when it is already showing, so
        // each change triggers it anew.
        ui_newpoints.transform.parent.gameObject.SetActive(false);
        ui_newpoints.transform.parent.gameObject.SetActive(true);
    }
    public void LosePoints(int point)
    {
        // Losses skip the multiplier, and points are not clamped at zero.
        points -= point;
        ui_newpoints.text = "-" + point.ToString();
        ui_newpoints.transform.parent.gameObject.SetActive(false);
        ui_newpoints.transform.parent.gameObject.SetActive(true);
    }
    public void GainBeanBucks(int beanbuck)
    {
        PlayerDataManager.instance.beanBucks += beanbuck;
        ui_newbeanBucks.text = "+" + beanbuck.ToString();
        ui_newbeanBucks.transform.parent.gameObject.SetActive(false);
        ui_newbeanBucks.transform.parent.gameObject.SetActive(true);

        // Each gain saves the whole player data at once.
        SaveSystem.SaveData(PlayerDataManager.instance);
    }
    public void LoseBeanBucks(int beanbuck)
    {
        // Only a positive balance is reduced and saved; the popup below shows the loss either way.
        if (PlayerDataManager.instance.beanBucks > 0)
        {
            PlayerDataManager.instance.beanBucks -= beanbuck;
            SaveSystem.SaveData(PlayerDataManager.instance);
        }
        ui_newbeanBucks.text = "-" + beanbuck.ToString();
        ui_newbeanBucks.transform.parent.gameObject.SetActive(false);
        ui_newbeanBucks.transform.parent.gameObject.SetActive(true);
    }

    public void ResetStats()
    {
        // Walks the public fields of PlayerStats and copies each numeric one from defStats to
        // currentStats. Every field declared there is an int or a float, so all of them are
        // copied.
        var fields = typeof(PlayerStats).GetFields();
        foreach (var field in fields)
        {
            if (IsNumericType(field.FieldType))
            {
                field.SetValue(currentStats, field.GetValue(defStats));
            }
        }
    }

    private bool IsNumericType(System.Type type)
    {
        return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort) ||
               type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) ||
               type == typeof(float) || type == typeof(double) || type == typeof(decimal);
    }
}
