/*
 * Drives the wave loop. StartNextWave is one coroutine per wave: it waits for spawning to finish,
 * runs optional recipe and dealer interludes, clears leftover enemies, advances waveCount and
 * updates each enemy type's spawn multiplier. It then starts a normal, boss or objective wave and
 * restarts itself when the wave is over. Spawning runs in separate coroutines that set isSpawning
 * and shorten waitDelay, which StartNextWave sets as a 100-second hold and Update counts down.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// A keyframe: at wave Wave the enemy's multiplier is set to SpawnCountMultiplier. Entries are read
/// in list order, and waves[0].Wave is taken as the first wave the enemy spawns.
/// </summary>
[System.Serializable]
public class WaveData
{
    public int Wave;
    public float SpawnCountMultiplier;
}

[System.Serializable]
public class EnemyWaveData
{
    public GameObject enemyPrefab;
    public List<WaveData> waves;
    /// <summary>
    /// Rewritten by StartNextWave every wave: the current multiplier and the step subtracted from
    /// it each wave.
    /// </summary>
    public float CurrentSpawnCountMultiplier;
    public float spawnCounterDiffrence;
}

/// <summary>
/// introName picks the UIManager boss transition and is the key SpawnBosses matches to find the
/// prefab.
/// </summary>
[System.Serializable]
public class BossWaveData
{
    public GameObject enemyPrefab;
    public int startWave;
    public string introName;
}


public class WaveManager : MonoBehaviour
{
    [Header("Floats")]
    public int wavesPerBoss = 5;
    public float initialSpawnDelay = 2.0f;
    public float enemySpawnDelay = 1.0f;
    /// <summary>
    /// One-in-dealerChance odds per wave, from wave 5 on, that the dealer appears; 5 gives 20%.
    /// </summary>
    public int dealerChance = 5;
    public bool canStartNextWave = true;
    public int maxEnemiesAtOnce = 100;

    [Header("Things to spawn")]
    public List<EnemyWaveData> normalEnemies;
    public List<EnemyWaveData> chefEnemies;
    public List<BossWaveData> bossEnemies;
    public List<GameObject> objectiveEvents;

    [Header("Spawns")]
    public List<Transform> objectiveEventsSpawns;
    public List<Transform> moveEvents;
    public List<Transform> normalEnemiesSpawns;
    public List<Transform> bossEnemiesSpawns;
    public List<Transform> tacoSpawns;
    public List<Transform> cookOffSpawns;

    [Header("UpgradeBench")]
    public GameObject upgradeBench;
    public int waveCount = 0;

    private bool isSpawning = false;

    [Header("Enemies Active")]
    public List<GameObject> enemies;

    private bool startedNewWave;

    private UIManager uiMan;

    /// <summary>
    /// Minimum remaining wave time; Update stops counting once it drops below zero.
    /// </summary>
    public float waitDelay;

    public List<EnemyWaveData> ChilliMode;

    /// <summary>
    /// Built once in Start for inspection; needs EnemyHealth on every normal and chef prefab.
    /// </summary>
    public string test_allEnemyInfo;
    bool wasLastWaveBoss;

    void Start()
    {
        uiMan = GameObject.Find("UIManager").GetComponent<UIManager>();

        List<EnemyWaveData> allEnemys = new List<EnemyWaveData>();

        foreach (EnemyWaveData enemy in normalEnemies)
        {
            allEnemys.Add(enemy);
        }
        foreach (EnemyWaveData enemy in chefEnemies)
        {
            allEnemys.Add(enemy);
        }

        foreach (EnemyWaveData enemy in allEnemys)
        {
            List<string> waveDescriptions = new List<string>();
            for (int i = 0; i < enemy.waves.Count; i++)
            {
                string waveDescription = "WaveData " + i + ", Wave : " + enemy.waves[i].Wave + ", SpawnCountMultiplier : " + enemy.waves[i].SpawnCountMultiplier;
                waveDescriptions.Add(waveDescription);
            }
            string waveText = string.Join(", ", waveDescriptions);

            string result = "Name of enemy : " + enemy.enemyPrefab.name + ", Enemy points : " + enemy.enemyPrefab.gameObject.GetComponent<EnemyHealth>().pointsToGive + ", WaveDatas : " + waveText;
            test_allEnemyInfo += result + "\n";
        }
    }

    void Update()
    {
        uiMan.ui_wave.text = waveCount.ToString();
        if (waitDelay >= 0 )
        {
            waitDelay -= Time.deltaTime;
        }
    }

    public IEnumerator StartNextWave()
    {
        GetComponent<GameManager>().enemies.Clear();
        yield return new WaitUntil(() => !isSpawning);
        // Runs before waveCount increments, so a recipe choice holds every wave from 4 on, and the
        // dealer check applies from wave 5.
        if (waveCount >= 3)
        {
            FindObjectOfType<RecipeUIManager>().StartRecipeChoosing();
            yield return new WaitUntil(() => FindObjectOfType<RecipeUIManager>().chosenRecipe == true);
        }
        if (waveCount >= 4)
        {
            int random = Random.Range(0, dealerChance);
            if (random == 0)
            {
                FindObjectOfType<Dealer>().StartDealing();
                yield return new WaitUntil(() => FindObjectOfType<Dealer>().stoppedDealing == true);
            }
        }

        foreach (Enemy enemy in FindObjectsOfType<Enemy>())
        {
            Destroy(enemy.gameObject);
        }

        if (wasLastWaveBoss)
        {
            uiMan.bossMusic.GetComponent<Animator>().Play("Outro");
        }
        else
        {
            uiMan.bossMusic.SetActive(false);
        }

        // The spawn coroutines cut this hold to initialSpawnDelay + 3 for regular spawns and to 1
        // after a boss spawns.
        waitDelay = 100;
        startedNewWave = true;
        waveCount += 1;
        uiMan.wave_anim.Play();

        FindObjectOfType<DiscordActivitySetter>().state = "On wave " + waveCount.ToString();
        FindObjectOfType<DiscordActivitySetter>().details = "Playing on " + SetDifficulty.currentDifficulty.dificultyName + " Difficulty";

        var allEnemys = new List<EnemyWaveData>();

        foreach (EnemyWaveData enemy in normalEnemies)
        {
            allEnemys.Add(enemy);
        }
        foreach (EnemyWaveData enemy in chefEnemies)
        {
            allEnemys.Add(enemy);
        }

        // Subtracting before matching keyframes lets a keyframe wave take its listed value
        // exactly. With keyframes (2, 1.0) and (6, 2.0), wave 2 gives waveSpan −4 and step −0.25.
        // The multiplier then reads 1.0, 1.25, 1.5 and 1.75 on waves 2–5 and is set to 2.0 at wave
        // 6.
        foreach (EnemyWaveData enemy in allEnemys)
        {
            if (enemy.spawnCounterDiffrence != 0)
                enemy.CurrentSpawnCountMultiplier -= enemy.spawnCounterDiffrence;
            for (int index = 0; index < enemy.waves.Count; ++index)
            {
                if (enemy.waves[index].Wave == waveCount)
                {
                    if (enemy.waves.Count > index + 1)
                    {
                        int waveSpan = waveCount - enemy.waves[index + 1].Wave;
                        float multiplierSpan = enemy.waves[index + 1].SpawnCountMultiplier - enemy.waves[index].SpawnCountMultiplier;
                        enemy.spawnCounterDiffrence = multiplierSpan / waveSpan;
                        enemy.CurrentSpawnCountMultiplier = enemy.waves[index].SpawnCountMultiplier;
                    }
                    else
                    {
                        enemy.spawnCounterDiffrence = 0.0f;
                        enemy.CurrentSpawnCountMultiplier = enemy.waves[index].SpawnCountMultiplier;
                    }
                }
            }
        }

        yield return new WaitForSeconds(2.5f);

        // Multiples of wavesPerBoss are boss waves. Other multiples of 3 get an objective event
        // plus chef enemies, and the rest get normal enemies. With wavesPerBoss 5, wave 15 is a
        // boss wave and wave 6 an objective wave. When rallaraOn is set, ChilliMode replaces
        // either list.
        if (waveCount % wavesPerBoss != 0 && waveCount % 3 != 0)
        {
            wasLastWaveBoss = false;

            if (ChackRallara.instance.rallaraOn)
            {
                SpawnEnemies(ChilliMode);
            }
            else
            {
                SpawnEnemies(normalEnemies);
            }
        }
        else if(waveCount % wavesPerBoss == 0)
        {
            // Only bosses whose startWave is reached are candidates; this branch starts the
            // transition and spawns nothing itself.
            List<BossWaveData> validBossEnemies = new List<BossWaveData>();
            validBossEnemies.Clear();

            for (int i = 0; i < bossEnemies.Count; i++)
            {
                if (waveCount >= bossEnemies[i].startWave)
                {
                    validBossEnemies.Add(bossEnemies[i]);
                }
            }

            int random = Random.Range(0, validBossEnemies.Count);

            uiMan.StartBossTransition(validBossEnemies[random].introName);

            wasLastWaveBoss = true;
        }
        else
        {
            wasLastWaveBoss = false;
        }

        if (waveCount % 3 == 0 && waveCount % wavesPerBoss != 0)
        {
            SpawnEvents(objectiveEvents);

            if (ChackRallara.instance.rallaraOn)
            {
                SpawnEnemies(ChilliMode);
            }
            else
            {
                SpawnEnemies(chefEnemies);
            }
        }
        // Even waves, boss waves included, relocate the upgrade bench.
        if (waveCount % 2 == 0)
        {
            MoveEvent();
        }

        // The wave ends once the minimum time is up, no object tagged Enemy remains, and
        // canStartNextWave is true.
        yield return new WaitUntil(() => waitDelay <= 0);

        yield return new WaitUntil(() => GameObject.FindGameObjectsWithTag("Enemy").Length == 0);

        yield return new WaitUntil(() => canStartNextWave);

        StartCoroutine(StartNextWave());
    }

    void SpawnEnemies(List<EnemyWaveData> enemyList)
    {
        StartCoroutine(SpawnEnemiesCoroutine(enemyList));
    }

    private IEnumerator SpawnEnemiesCoroutine(List<EnemyWaveData> enemyList)
    {
        waitDelay = initialSpawnDelay + 3.0f;

        isSpawning = true;
        // The enemy cap is checked once before spawning starts, not before each spawn.
        yield return new WaitUntil(() => GameObject.FindGameObjectsWithTag("Enemy").Length < maxEnemiesAtOnce);
        yield return new WaitForSeconds(initialSpawnDelay);
        for (int index = 0; index < enemyList.Count; ++index)
        {
            if (waveCount >= enemyList[index].waves[0].Wave)
            {
                // Wave 5, multiplier 1.0 and enemyAmountScaling 1 give round(5 × 1.0 × 2.2 × 1) =
                // 11 spawns, one every enemySpawnDelay seconds.
                int spawnCount = Mathf.RoundToInt(waveCount * enemyList[index].CurrentSpawnCountMultiplier * 2.2f * SetDifficulty.currentDifficulty.enemyAmountScaling);
                for (int i = 0; i < spawnCount; ++i)
                {
                    List<Transform> validSpawnLocations = new List<Transform>();
                    validSpawnLocations.Clear();

                    // Points whose check sphere holds a player-layer collider are excluded. If all
                    // are excluded, this spawn logs an error and is skipped, but the delay still
                    // runs.
                    foreach (Transform spawnLocation in normalEnemiesSpawns)
                    {
                        EnemySpawnPlayerCheck check = spawnLocation.GetComponent<EnemySpawnPlayerCheck>();
                        bool playerInSight = Physics.CheckSphere(spawnLocation.position, check.sightRange, check.whatIsPlayer);
                        if (!playerInSight)
                        {
                            validSpawnLocations.Add(spawnLocation);
                        }
                    }

                    if (validSpawnLocations.Count > 0)
                    {
                        int random = Random.Range(0, validSpawnLocations.Count);
                        GameObject spawnedEnemy = Instantiate(enemyList[index].enemyPrefab, validSpawnLocations[random].position, validSpawnLocations[random].rotation);
                        // Integer division: sight range is ×1 on waves 1–4, ×2 on 5–9 and ×3 on
                        // 10–14.
                        spawnedEnemy.GetComponent<Enemy>().sightRange = spawnedEnemy.GetComponent<Enemy>().sightRange * (1 + (waveCount / 5));
                        // Base health 100 on wave 10 with multiplier 1 becomes 110, truncated to
                        // int.
                        spawnedEnemy.GetComponent<EnemyHealth>().health = (int)(spawnedEnemy.GetComponent<EnemyHealth>().health + spawnedEnemy.GetComponent<EnemyHealth>().health / 100f * waveCount * SetDifficulty.currentDifficulty.enemyhealthMultiplier);
                    }
                    else
                    {
                        Debug.LogError("No valid spawns found.");
                    }
                    yield return new WaitForSeconds(enemySpawnDelay);
                }
            }
        }
        isSpawning = false;
    }

    /// <summary>
    /// Spawns one of each boss whose introName matches, then sets a 1-second minimum and
    /// canStartNextWave.
    /// </summary>
    public void SpawnBosses(string boss)
    {
        StartCoroutine(SpawnBossesCoroutine(boss));
    }

    private IEnumerator SpawnBossesCoroutine(string boss)
    {
        isSpawning = true;
        for (int index = 0; index < bossEnemies.Count; ++index)
        {
            if (bossEnemies[index].introName == boss)
            {
                int spawnCount = 1;
                for (int i = 0; i < spawnCount; ++i)
                {
                    List<Transform> validSpawnLocations = new List<Transform>();
                    validSpawnLocations.Clear();

                    foreach (Transform spawnLocation in bossEnemiesSpawns)
                    {
                        EnemySpawnPlayerCheck check = spawnLocation.GetComponent<EnemySpawnPlayerCheck>();
                        bool playerInSight = Physics.CheckSphere(spawnLocation.position, check.sightRange, check.whatIsPlayer);
                        if (!playerInSight)
                        {
                            validSpawnLocations.Add(spawnLocation);
                        }
                    }

                    // With the player near every boss spawn point, any of them will do.
                    if (validSpawnLocations.Count == 0)
                        validSpawnLocations = bossEnemiesSpawns;

                    int random = Random.Range(0, validSpawnLocations.Count);
                    Instantiate(bossEnemies[index].enemyPrefab, validSpawnLocations[random].position, validSpawnLocations[random].rotation);
                    yield return new WaitForSeconds(enemySpawnDelay);
                }
            }
        }
        waitDelay = 1.0f;
        isSpawning = false;
        canStartNextWave = true;
    }

    void SpawnEvents(List<GameObject> eventList)
    {
        StartCoroutine(SpawnEventsCoroutine(eventList));
    }

    /// <summary>
    /// The spawn point and the event are picked independently, and the alert shows the event's name
    /// two seconds before it appears.
    /// </summary>
    private IEnumerator SpawnEventsCoroutine(List<GameObject> eventList)
    {
        int random = Random.Range(0, objectiveEventsSpawns.Count);
        int randomEvent = Random.Range(0, eventList.Count);

        GameObject.Find("GameManager").GetComponent<Alert>().ShowAlert(eventList[randomEvent].name);
        yield return new WaitForSeconds(2.0f);
        Instantiate(eventList[randomEvent], objectiveEventsSpawns[random].position, objectiveEventsSpawns[random].rotation);
    }

    /// <summary>
    /// A random pick may leave the bench where it already is.
    /// </summary>
    void MoveEvent()
    {
        int random = Random.Range(0, moveEvents.Count);
        upgradeBench.transform.rotation = moveEvents[random].rotation;
        upgradeBench.transform.position = moveEvents[random].position;
    }
}
