/*
 * Editor-created asset holding one difficulty's settings: name and icon, starting armor, enemy
 * scaling and multipliers, and objective values. DeathScreen reads its name and icon through
 * SetDifficulty.currentDifficulty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Dificulty", menuName = "Dificulty")]
public class Difficulty : ScriptableObject
{
    public string dificultyName;
    public Sprite dificultyIcon;

    public int startArmor;
    public float startArmorRegenRate;

    public float enemyAmountScaling;
    public float pointMultiplier;

    public float enemyAggressiveness;
    public float enemyfirerateMultiplier;
    public float enemyhealthMultiplier;

    [Header("Objectives")]
    public int TacoFood;
    public int TimeToCook;
    public float CaptureTime;
}
