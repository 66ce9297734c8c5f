/*
 * Runs a capture-zone objective. Start blocks the next wave, takes the capture time from the
 * current difficulty and opens the shared capture bar. Each frame, progress rises at
 * captureSpeedMultiplier while the player is inside the trigger and drains at outOfCaptureSpeed
 * otherwise. The value is mirrored to the slider and the zone shrinks toward minSize. When
 * progress is full, waves are unblocked, the bar is hidden, an alert and a sound play, and the
 * parent is destroyed. Entering or staying in the zone also sets every listed Enemy's sightRange
 * to 1000.
 */
using UnityEngine;

public class CaptureObjective : MonoBehaviour
{
    [Header("Other")]
    public float captureTime;
    public float currentCaptureTime;
    public float captureSpeedMultiplier;
    public float outOfCaptureSpeed;
    public bool capturing;
    public float maxSize;
    public float minSize;
    public string ui_title;

    private float originalSize;
    private Vector3 originalScale;

    public GameObject parent;
    GameManager gameMan;

    bool shownAlert;

    void Start()
    {
        originalSize = maxSize;
        originalScale = transform.localScale;

        GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = false;

        // Overwrites any value set in the Inspector.
        captureTime = SetDifficulty.currentDifficulty.CaptureTime;

        GameObject.Find("UIManager").GetComponent<UIManager>().ui_capture.SetActive(true);
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureSlider.maxValue = captureTime;
        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureTitle.text = ui_title;

        gameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void Update()
    {
        // Checked before this frame's progress step. Destroy takes effect at the end of the frame,
        // so the rest of Update still runs once.
        if (currentCaptureTime >= captureTime)
        {
            GameObject.Find("GameManager").GetComponent<WaveManager>().canStartNextWave = true;

            GameObject.Find("UIManager").GetComponent<UIManager>().ui_capture.SetActive(false);

            GameObject.Find("GameManager").GetComponent<Alert>().ShowGoodAlert("Objective Complete");

            SoundManager.instance.CompleteObjective(transform.position);

            Destroy(parent);
        }

        GameObject.Find("UIManager").GetComponent<UIManager>().ui_captureSlider.value = currentCaptureTime;

        if (capturing)
        {
            if (currentCaptureTime < captureTime)
            {
                // Can overshoot by one frame's step, for example 9.99 + 0.05 = 10.04 against a
                // captureTime of 10. The >= check on the next frame catches it.
                currentCaptureTime += Time.deltaTime * captureSpeedMultiplier;
            }
        }
        else if (currentCaptureTime > 0)
        {
            // Can end slightly below zero, for example 0.01 - 0.05 = -0.04, and then stops
            // draining. Lerp clamps t, so the size stays at maxSize.
            currentCaptureTime -= Time.deltaTime * outOfCaptureSpeed;
        }

        // With captureTime 10 and progress 5, t is 0.5. With maxSize 2 and minSize 1 that gives
        // newSize 1.5, so the scale becomes originalScale * 0.75.
        float normalizedTime = currentCaptureTime / captureTime;

        // Interpolate size from maxSize to minSize
        float newSize = Mathf.Lerp(maxSize, minSize, normalizedTime);

        // Apply the new size to the GameObject
        transform.localScale = originalScale * newSize / maxSize;
    }

    /// <summary>
    /// Runs on every physics step while the player is inside. It keeps capturing true and also
    /// widens sight for enemies that were added to gameMan.enemies after the player entered.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<PlayerMovement>())
        {
            capturing = true;

            foreach (GameObject i in gameMan.enemies)
            {
                if (i.GetComponent<Enemy>())
                {
                    if (i.GetComponent<Enemy>().sightRange != 1000)
                    {
                        i.GetComponent<Enemy>().sightRange = 1000;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerMovement>())
        {
            capturing = true;

            // The warning appears once for each objective instance, however often the player
            // re-enters.
            if (!shownAlert)
            {
                GameObject.Find("GameManager").GetComponent<Alert>().ShowAlert("Mad Chefs incomming");

                shownAlert = true;
            }

            foreach (GameObject i in gameMan.enemies)
            {
                if (i.GetComponent<Enemy>())
                {
                    i.GetComponent<Enemy>().sightRange = 1000;
                }
            }
        }
    }

    /// <summary>
    /// Once capturing is false, Update starts draining progress.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PlayerMovement>())
        {
            capturing = false;
        }
    }
}
