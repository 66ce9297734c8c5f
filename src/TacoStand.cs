/*
 * Runs the taco objective. Start blocks the next wave, reads the ingredient count from the
 * difficulty and sets the capture bar's maximum to that count plus one. It then spawns ingredients
 * at the WaveManager's taco points. TacoFood pickups raise foodCollected; touching the stand after
 * all of them adds the final step. Update mirrors the count into the bar and, at foodToSpawn + 1,
 * runs Complete once. Complete plays a sound and an alert and removes the icon. Two seconds later
 * it unblocks waves, hides the bar and destroys the stand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TacoStand : MonoBehaviour
{
    public int foodToSpawn;
    public int foodCollected;
    public List<TacoFood> foodList;
    public List<Transform> foodSpawns;
    public GameObject finishedTaco;
    public Transform targetObjectIcon;
    public GameObject icon;
    public Sprite sprite;

    bool done;

    GameObject ui_interact;

    void Start()
    {
        foodToSpawn = SetDifficulty.currentDifficulty.TacoFood;
        foodSpawns = GameObject.Find("GameManager").GetComponent<WaveManager>().tacoSpawns;

        GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = false;

        GameObject.Find("UIManager").GetComponent<UIManager>().ui_capture.SetActive(true);
        // The extra step is the assembly at the stand: 3 ingredients give a maximum of 4.
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureSlider.maxValue = foodToSpawn + 1;
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureTitle.text = "Finish the Taco before Taco-Tuesday";

        Spawnfood(foodList);
    }

    void Update()
    {
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureSlider.value = foodCollected;

        // done keeps Complete from being started on every later frame.
        if (foodCollected == foodToSpawn + 1 && !done)
        {
            StartCoroutine(Complete());

            done = true;
        }
    }

    IEnumerator Complete()
    {
        SoundManager.instance.CompleteObjective(transform.position);
        GameObject.Find("GameManager").GetComponent<Alert>().ShowGoodAlert("The Taco is Complete!");

        Destroy(ui_interact);

        // Scaled time, so a pause stretches this delay.
        yield return new WaitForSeconds(2);

        GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = true;

        GameObject.Find("UIManager").GetComponent<UIManager>().ui_capture.SetActive(false);

        Destroy(gameObject);
    }

    void Spawnfood(List<TacoFood> foods)
    {
        List<Transform> validSpawns = new List<Transform>();
        validSpawns.Clear();

        foreach (Transform i in foodSpawns)
        {
            // A point is free only if no collider on the check's whatIsPlayer layers lies within
            // its sightRange. Every spawn point needs an EnemySpawnPlayerCheck.
            if (!Physics.CheckSphere(i.position, i.GetComponent<EnemySpawnPlayerCheck>().sightRange, i.GetComponent<EnemySpawnPlayerCheck>().whatIsPlayer))
            {
                validSpawns.Add(i);
            }
        }

        // With too few points free, the food may go near the player.
        if (validSpawns.Count < foodToSpawn)
            validSpawns = new List<Transform>(foodSpawns);

        // Each used point is removed, so no two ingredients share a point. Ingredient types are
        // drawn with replacement and may repeat.
        for (int i = 0; i < foodToSpawn; i++)
        {
            if (validSpawns.Count > 0)
            {
                int spawnIndex = Random.Range(0, validSpawns.Count);
                int foodIndex = Random.Range(0, foods.Count);

                Instantiate(foods[foodIndex].gameObject, validSpawns[spawnIndex].position, validSpawns[spawnIndex].rotation);

                validSpawns.Remove(validSpawns[spawnIndex]);
            }
            else
            {
                // Reached only when foodSpawns holds fewer points than foodToSpawn; one error is
                // logged for each ingredient not placed.
                Debug.LogError("No valid spawns found.");
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Fires only once every ingredient is held. The increment moves foodCollected past
        // foodToSpawn, so further touches do nothing and Update sees the finished count.
        if (other.gameObject.GetComponent<PlayerMovement>() && foodCollected == foodToSpawn && !done)
        {
            finishedTaco.SetActive(true);
            foodCollected += 1;
        }
    }

    /// <summary>
    /// Called by TacoFood on the last pickup. It points a new follow icon at targetObjectIcon;
    /// Complete later destroys that icon.
    /// </summary>
    public void AssembleTacoNotif()
    {
        ui_interact = Instantiate(icon);
        ui_interact.transform.SetParent(GameObject.Find("UIManager").GetComponent<UIManager>().bossIconParent);
        ui_interact.GetComponent<ButtonFollowObject>().targetObject = targetObjectIcon;
        ui_interact.transform.Find("Icon").GetComponent<Image>().sprite = sprite;

        GameObject.Find("GameManager").GetComponent<Alert>().ShowGoodAlert("Assemble the Taco!");
    }
}
