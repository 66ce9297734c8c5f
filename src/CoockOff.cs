/*
 * Runs one cook-and-serve objective. On start it blocks the next wave, shows the capture bar and
 * spawns one fridge and one stove at spawn points away from the player. The fridge gives the
 * player raw food, and the stove cooks it while this script copies the stove's timer into the bar
 * every frame. When the player picks up the cooked food, the stove calls ServeFoodNotif here, and
 * entering this object's trigger with that food serves it. Complete then reopens waves, hides the
 * bar and destroys the fridge, the stove and this object, with the public flags gotUncookedFood
 * and gotCookedFood carrying progress between the three scripts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoockOff : MonoBehaviour
{
    public GameObject Frigde;
    public GameObject Stove;
    public List<Transform> Spawns;
    /// <summary>
    /// Overwritten in Start from the current difficulty, so a value set in the Inspector is not
    /// used.
    /// </summary>
    public int TimeToCook;
    public int foodNeeded;
    /// <summary>
    /// Set by the fridge on pickup and cleared by the stove once the raw food is placed on it.
    /// </summary>
    public bool gotUncookedFood;
    /// <summary>
    /// Set when the player takes food from the stove; it stops the bar updates in Update and allows
    /// serving in OnTriggerEnter.
    /// </summary>
    public bool gotCookedFood;
    public GameObject foodDone;
    public Transform targetObjectIcon;
    public GameObject icon;
    public Sprite sprite;
    bool done;
    GameObject ui_interact;
    GameObject currentStove;
    GameObject currentFrigde;
    UIManager uiMan;

    void Start()
    {
        TimeToCook = SetDifficulty.currentDifficulty.TimeToCook;
        // Any list assigned in the Inspector is replaced by the WaveManager's cook-off spawn
        // points.
        Spawns = GameObject.Find("GameManager").GetComponent<WaveManager>().cookOffSpawns;

        uiMan = GameObject.Find("UIManager").GetComponent<UIManager>();
        // Stays false until Complete runs, so the next wave waits until the food is served.
        GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = false;
        uiMan.ui_capture.SetActive(true);
        // One unit above the cook time: with TimeToCook 10 the max is 11, and the stove stops
        // counting at about 10, so the bar sits near 10 of 11 when the food is ready.
        uiMan.ui_captureSlider.maxValue = TimeToCook + 1;
        uiMan.ui_captureTitle.text = "Serve some good food";

        SpawnStuff();
    }

    void Update()
    {
        if (!gotCookedFood)
        {
            // Reads the stove's timer every frame, so SpawnStuff must have placed a stove before
            // the first Update.
            uiMan.ui_captureSlider.value = currentStove.GetComponent<CookOff_Stove>().currentTimeToCook;
        }
    }

    void SpawnStuff()
    {
        List<Transform> validSpawns = new List<Transform>();
        validSpawns.Clear(); // Clear the list before each wave


        // Check each spawn point
        foreach (Transform spawn in Spawns)
        {
            // A spawn point is free only when no collider on the whatIsPlayer layers lies within
            // its sightRange.
            if (!Physics.CheckSphere(spawn.position, spawn.GetComponent<EnemySpawnPlayerCheck>().sightRange, spawn.GetComponent<EnemySpawnPlayerCheck>().whatIsPlayer))
            {
                validSpawns.Add(spawn);
            }
        }

        // With fewer than two points free, the fridge and the stove may go near the player.
        if (validSpawns.Count < 2)
            validSpawns = new List<Transform>(Spawns);


        // Each loop runs once, so exactly one fridge and then one stove are placed.
        int stationCount = 1;
        for (int i = 0; i < stationCount; i++)
        {

            // Ensure there are enough valid spawns
            if (validSpawns.Count > 0)
            {
                // Select a random position from the valid spawns
                int randomSpawnIndex = UnityEngine.Random.Range(0, validSpawns.Count);
                currentFrigde = Instantiate(Frigde.gameObject, validSpawns[randomSpawnIndex].position, validSpawns[randomSpawnIndex].rotation);
                // Removing the used point keeps the stove off the fridge's spot.
                validSpawns.Remove(validSpawns[randomSpawnIndex]);
            }
            else
            {
                Debug.LogError("No valid spawns found.");
            }
        }


        for (int i = 0; i < stationCount; i++)
        {

            // Ensure there are enough valid spawns
            if (validSpawns.Count > 0)
            {
                // Select a random position from the valid spawns
                int randomSpawnIndex = UnityEngine.Random.Range(0, validSpawns.Count);
                currentStove = Instantiate(Stove.gameObject, validSpawns[randomSpawnIndex].position, validSpawns[randomSpawnIndex].rotation);
                validSpawns.Remove(validSpawns[randomSpawnIndex]);
            }
            else
            {
                Debug.LogError("No valid spawns found.");
            }
        }
    }

    /// <summary>
    /// Called by the stove when the player takes the cooked food; it puts a follow icon over
    /// targetObjectIcon and raises an alert.
    /// </summary>
    public void ServeFoodNotif()
    {
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObjectIcon;
        ui_interact.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
        GameObject.Find("GameManager").GetComponent<Alert>().ShowGoodAlert("Serve the food!");

        gotCookedFood = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Serving needs both a player and cooked food, once; a player without cooked food passes
        // through with no effect.
        if (other.gameObject.GetComponent<PlayerHealth>() && gotCookedFood && !done)
        {
            done = true;
            foodDone.SetActive(true);
            // Removes the dish the stove spawned into the weapon holder, then restores the weapon
            // that was hidden while carrying it.
            Destroy(FindObjectOfType<CookOff_Stove>().currentFood);
            other.gameObject.GetComponent<Weapon>().currentWeapon.SetActive(true);
            other.gameObject.GetComponent<Weapon>().enabled = true;
            Destroy(ui_interact);
            // Pushes the stove's timer one more unit, to at least TimeToCook + 1, the slider's
            // max.
            FindObjectOfType<CookOff_Stove>().currentTimeToCook += 1;
            // Started by name, so the string must match the Complete method.
            StartCoroutine("Complete");
        }
    }

    IEnumerator Complete()
    {
        SoundManager.instance.CompleteObjective(transform.position);
        GameObject.Find("GameManager").GetComponent<Alert>().ShowGoodAlert("The food was on Time!");
        Destroy(ui_interact);

        // Waits two seconds after the success alert before reopening waves and removing the
        // objective objects.
        yield return new WaitForSeconds(2);
        GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = true;
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_capture.SetActive(false);
        Destroy(currentFrigde);
        Destroy(currentStove);
        // Destroyed last because this coroutine runs on this object.
        Destroy(this.gameObject);
    }
}
