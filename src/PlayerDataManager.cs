/*
 * Holds the player's unlocks and bean bucks behind a static instance. When no save file exists,
 * Awake first writes the inspector values as a save, so the load that follows has a file to read.
 * It then replaces every field with the loaded data.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataManager : MonoBehaviour
{
    public List<string> unlockedPrimaryGuns;
    public List<string> unlockedSecondaryGuns;
    public List<string> unlockedRecipes;
    public int beanBucks;
    public static PlayerDataManager instance;

    private void Awake()
    {
        instance = this;
        if (!SaveSystem.HasSaveFile())
        {
            SaveSystem.SaveData(this);
        }

        PlayerData saveData = SaveSystem.LoadPlayer();
        beanBucks = saveData.beanBucks;
        unlockedPrimaryGuns = saveData.unlockedPrimaryGuns;
        unlockedSecondaryGuns = saveData.unlockedSecondaryGuns;
        unlockedRecipes = saveData.unlockedRecipes;
    }
}
