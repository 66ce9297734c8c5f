/*
 * Cycles through a list of scene objects, keeping one active at a time and showing its name and
 * description. Start shows the first entry; ChooseObject steps the index by an offset and wraps
 * around at either end.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// One exhibit: a scene object plus its display texts.
/// </summary>
[System.Serializable]
public class ObjectData
{
    public GameObject Prefab;
    public string Name;
    public string Desc;
}

public class Museum : MonoBehaviour
{
    public List<ObjectData> objects;
    private int objectIndex = 0;

    public TextMeshProUGUI Name;
    public TextMeshProUGUI Desc;

    private void Start()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (i == 0)
            {
                // Prefab is toggled directly rather than instantiated.
                objects[i].Prefab.SetActive(true);

                Name.text = objects[i].Name;
                Desc.text = objects[i].Desc;
            }
            else
            {
                objects[i].Prefab.SetActive(false);
            }
        }
    }

    public void ChooseObject(int nextOne)
    {
        objectIndex += nextOne;

        // Wraps only to the far end. With 5 objects, index 0 and -1 give 4, but index 4 and +7
        // give 11, which resets to 0 rather than 1.
        if (objectIndex < 0)
        {
            objectIndex = objects.Count - 1;
        }
        else if (objectIndex >= objects.Count)
        {
            objectIndex = 0;
        }

        for (int i = 0; i < objects.Count; i++)
        {
            if (i == objectIndex)
            {
                objects[i].Prefab.SetActive(true);

                Name.text = objects[i].Name;
                Desc.text = objects[i].Desc;
            }
            else
            {
                objects[i].Prefab.SetActive(false);
            }
        }
    }
}
