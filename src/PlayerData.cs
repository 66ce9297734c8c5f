/*
 * Serializable snapshot of the save data that SaveSystem writes as JSON. The constructor takes the
 * manager's list references as they are, so the lists are shared, not copied.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    public List<string> unlockedPrimaryGuns;
    public List<string> unlockedSecondaryGuns;
    public List<string> unlockedRecipes;
    public int beanBucks;

    public PlayerData(PlayerDataManager data)
    {
        unlockedPrimaryGuns = data.unlockedPrimaryGuns;
        unlockedSecondaryGuns = data.unlockedSecondaryGuns;
        unlockedRecipes = data.unlockedRecipes;
        beanBucks = data.beanBucks;
    }
}
