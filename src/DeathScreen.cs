/*
 * Collects run statistics and, when OnDeath is called, turns them into the end-of-run panel. Other
 * code adds to the public stat fields during play. OnDeath updates the Discord activity text,
 * frees the cursor, freezes and disarms the player, hides the object named Canvas and stops the
 * timer. It then fills the panel with weapon icons, stats, difficulty, collected recipes and a
 * random quote. OnDeath uses gameMan, so Start must have run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DeathScreen : MonoBehaviour
{
    [Header("Stats")]
    public float TimeAlive;
    public int Kills;
    public int DamageDone;
    public int MostDamageDone;
    public int DamageTaken;
    public int RecipesCollected;
    public int WavesCleared;
    public int PointsCollected;
    public int BeanBucksCollected;
    
    [Header("UI")]
    public TextMeshProUGUI stats;
    public UnityEngine.UI.Image primaryWeapon_ui;
    public UnityEngine.UI.Image secondaryWeapon_ui;
    public TextMeshProUGUI difficulty;
    public UnityEngine.UI.Image difficultyIcon;
    public Transform recipesParent;
    public GameObject recipe_ui;
    public TextMeshProUGUI RandomQuote;
    
    string TimeAlive_string;

    private GameManager gameMan;

    private void Start() {
        gameMan = FindObjectOfType<GameManager>();
    }

    private string[] deathQuotes = {
            "RIP.",
            "Gone.",
            "Trash + L bozo",
            "bro fell",
            "Doomed Eternal.",
            "Consider lowering the difficulty..",
            "You have passed away. Try again?.",
            "Fate comes for us all, wait no, only you.",
            "Sucks to suck.",
            "get rekt u n00b",
            "ded",
            "Take a shower",
            "ratio",
            "Touch some grass will you",
            "Dead from blunt trauma to the face.",
            "Smashed.",
            "DEAD"
        };

    public void OnDeath(){
        FindObjectOfType<DiscordActivitySetter>().state = "Died on wave " + FindObjectOfType<WaveManager>().waveCount.ToString();
        FindObjectOfType<DiscordActivitySetter>().details = "Was Playing on " + SetDifficulty.currentDifficulty.dificultyName + " Difficulty";
        Cursor.lockState = CursorLockMode.None;
	    Cursor.visible = true;
        // The wave in progress at death is not counted, so dying on wave 5 records 4 cleared.
        WavesCleared = gameMan.GetComponent<WaveManager>().waveCount - 1;
        transform.GetChild(0).gameObject.SetActive(true);

        GameObject player = FindObjectOfType<PlayerHealth>().gameObject;

        //ui
        primaryWeapon_ui.sprite = player.GetComponent<Weapon>().loadout[0].icon;
        secondaryWeapon_ui.sprite = player.GetComponent<Weapon>().loadout[1].icon; 

        //disable UI
        GameObject.Find("Canvas").SetActive(false);
        player.GetComponent<CapsuleCollider>().enabled = false;
        player.GetComponent<Weapon>().canShoot = false;
        player.GetComponent<Look>().enabled = false;
        player.GetComponent<Weapon>().weaponParent.gameObject.SetActive(false);
        player.GetComponent<Weapon>().enabled = false;
        // Making the body kinematic stops physics from moving it once its collider and controls
        // are off.
        player.GetComponent<Rigidbody>().isKinematic = true;

        FindObjectOfType<Timer>().canCount = false;
        TimeAlive = FindObjectOfType<Timer>().elapsedTime;

        // The third field is hundredths of a second. For example, 125.678 seconds gives 2, 5 and
        // 67, shown as 02:05.67.
        float elapsedMinutes = Mathf.FloorToInt(TimeAlive / 60F);
        float elapsedSeconds = Mathf.FloorToInt(TimeAlive % 60F);
        float elapsedMilliseconds = Mathf.FloorToInt(TimeAlive * 100F % 100F);

        TimeAlive_string = string.Format("{0:00}:{1:00}.{2:00}", elapsedMinutes, elapsedSeconds, elapsedMilliseconds);
        // Values go one per line in this fixed order, so reordering shifts which row each value
        // lands on.
        stats.text = TimeAlive_string + "\n" + Kills.ToString() + "\n" + DamageDone.ToString() + "\n" + MostDamageDone.ToString() + "\n" + DamageTaken.ToString() + "\n" + RecipesCollected.ToString() + "\n" + WavesCleared.ToString() + "\n" + PointsCollected.ToString() + "\n" + BeanBucksCollected.ToString();
        difficultyIcon.sprite = SetDifficulty.currentDifficulty.dificultyIcon;
        difficulty.text = SetDifficulty.currentDifficulty.dificultyName;

        // playerRecipes may repeat a recipe, and each repeat updates the count on the existing
        // entry.
        foreach (Recipe r in FindObjectOfType<RecipeManager>().playerRecipes){
            AddRecipeUI(r);
        }

        // Random.Range with ints excludes the upper bound, so every quote can be picked.
        int randomIndex = Random.Range(0, deathQuotes.Length);
        RandomQuote.text = deathQuotes[randomIndex];
    }

    private void AddRecipeUI(Recipe recipe)
    {
        // The search covers all descendants and recipesParent itself. An entry matches when its
        // Icon child shows the same sprite, so recipes sharing a sprite share one entry.
        Transform[] recipesChildren = recipesParent.GetComponentsInChildren<Transform>();
        Transform recipeUI = null;
        foreach (Transform child in recipesChildren)
        {
            Transform childIcon = child.Find("Icon");
            if (childIcon != null && childIcon.GetComponent<Image>().sprite == recipe.icon)
            {
                recipeUI = child;
                break;
            }
        }
        if (recipeUI == null)
        {
            GameObject newRecipeUi = Instantiate(recipe_ui, recipesParent);
            Transform uiIcon = newRecipeUi.transform.Find("Icon");
            uiIcon.GetComponent<Image>().sprite = recipe.icon;
        }
        else
        {
            // For recipes A, A, B, the first A creates an entry, the second A sets its Amount to
            // 2, and B creates its own entry. A recipe seen once keeps the prefab's Amount text.
            Transform amount = recipeUI.Find("Amount");
            int duplicates = ObjectCounter.CountOccurrences(FindObjectOfType<RecipeManager>().playerRecipes, recipe);
            amount.GetComponent<TextMeshProUGUI>().text = duplicates.ToString();
        }
    }
}
