/*
 * Reads and writes PlayerData as JSON in a single file under Application.persistentDataPath.
 * SaveData overwrites the file, and HasSaveFile checks that it exists. LoadPlayer returns null
 * when the file is missing or its JSON cannot be parsed.
 */
using System;
using System.IO;
using UnityEngine;

public static class SaveSystem
{
    public static void SaveData(PlayerDataManager playerDataManager)
    {
        string path = Application.persistentDataPath + "/player.fooddata";
        PlayerData data = new PlayerData(playerDataManager);

        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    public static PlayerData LoadPlayer()
    {
        string path = Application.persistentDataPath + "/player.fooddata";
        if (File.Exists(path))
        {
            try
            {
                PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(path));
                return data;
            }
            catch (ArgumentException)
            {
                Debug.LogError("SaveFile could not be read in " + path);
                return null;
            }
        }
        Debug.LogError("SaveFile was not found in " + path);
        return null;
    }
    
    public static bool HasSaveFile()
    {
        return File.Exists(Application.persistentDataPath + "/player.fooddata");
    }
}
