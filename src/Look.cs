/*
 * Mouse look. Start locks and hides the cursor. Each frame, the sensitivity is re-read from the
 * "sens" preference. Input is ignored while PauseMenu.paused is set or until RecipeUIManager
 * reports a chosen recipe. After that, the camera is pitched within maxAngle of its starting local
 * rotation and the player body is yawed.
 */
using UnityEngine;

public class Look : MonoBehaviour
{
    public static bool cursorLocked;
    public Transform player;
    public Transform cam;
    public Transform weapon;
    public float sens;
    public float maxAngle;
    private Quaternion camCenter;

    RecipeUIManager recipeUI;

    void Start()
    {
        cursorLocked = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        camCenter = cam.localRotation;

        recipeUI = FindObjectOfType<RecipeUIManager>();
    }

    void Update()
    {
        // Options writes this key. A missing key reads as 0, which stops all rotation.
        if (sens != PlayerPrefs.GetFloat("sens"))
        {
            sens = PlayerPrefs.GetFloat("sens");
        }

        if (PauseMenu.paused)
        {
            return;
        }

        if (!recipeUI.chosenRecipe)
        {
            return;
        }

        SetY();
        SetX();
    }

    void SetY()
    {
        float input = Input.GetAxis("Mouse Y") * sens * Time.deltaTime;
        Quaternion adj = Quaternion.AngleAxis(input, -Vector3.right);
        Quaternion delta = cam.localRotation * adj;

        // A step that would cross the limit is rejected rather than clamped. For example, with
        // maxAngle 80, at 79 degrees a 2-degree step is dropped, so pitch stops just short of the
        // edge.
        if (Quaternion.Angle(camCenter, delta) < maxAngle)
        {
            cam.localRotation = delta;
        }
        // The weapon copies the camera's pitch even when the step was rejected.
        weapon.localRotation = cam.localRotation;
    }

    void SetX()
    {
        float input = Input.GetAxis("Mouse X") * sens * Time.deltaTime;
        Quaternion adj = Quaternion.AngleAxis(input, Vector3.up);
        // Yaw has no limit.
        Quaternion delta = player.localRotation * adj;
        player.localRotation = delta;
    }
}
