/*
 * Stores the chosen difficulty in a static field, so it outlasts the load of scene index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SetDifficulty : MonoBehaviour
{
    public static Difficulty currentDifficulty;

    // Called by the menu's difficulty buttons.
    public void ChooseDifficulty(Difficulty difficulty)
    {
        currentDifficulty = difficulty;
        SceneManager.LoadScene(1);
    }
}
