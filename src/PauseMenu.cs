/*
 * Toggles a static paused flag that other scripts read. Pausing freezes Time.timeScale, frees the
 * cursor and shows the panel in the first child with the "Pause" animation. Unpausing plays
 * "UnPause" and hides the panel after a third of a real second. The flag is reset on every scene
 * load through a sceneLoaded subscription held while this object is enabled. Quit and Restart load
 * scenes and restore the time scale.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public static bool paused;
    public GameObject options;

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The static flag outlives scenes; without this reset a new scene would start with look
        // input blocked.
        paused = false;
    }

    public void TogglePause()
    {
        paused = !paused;
        // Any open options panel is closed on every toggle.
        options.SetActive(false);

        Cursor.lockState = paused ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = paused;

        if (paused)
        {
            GetComponent<Animator>().Play("Pause");

            transform.GetChild(0).gameObject.SetActive(true);

            Time.timeScale = 0;
        }
        else if (!paused)
        {
            GetComponent<Animator>().Play("UnPause");

            StartCoroutine(SetFalse());

            Time.timeScale = 1;
        }
    }

    IEnumerator SetFalse()
    {
        // Real time, so the wait runs even though timeScale is frozen. The check keeps the panel
        // if the player paused again during the delay.
        yield return new WaitForSecondsRealtime(1/3f);
        if (!paused)
            transform.GetChild(0).gameObject.SetActive(false);
    }

    public void Quit()
    {
        SceneManager.LoadScene(0);
        // Restored after the call; the scene itself loads later, so the order is fine.
        Time.timeScale = 1;
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1;
    }
}
