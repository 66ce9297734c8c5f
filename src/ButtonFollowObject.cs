/*
 * Keeps this UI element over a 3D target by projecting the target's world position through a
 * camera each frame. The camera comes from the player's Weapon, reached through the GameManager.
 * The child "Icon" is shown only while the target's MeshRenderer is visible and the target is
 * farther than maxDistance from that camera.
 */
using UnityEngine;

public class ButtonFollowObject : MonoBehaviour
{
    public Transform targetObject; // The 3D object to follow
    public float maxDistance = 20f;

    private RectTransform buttonRectTransform;
    private GameObject icon;
    private Camera mainCamera;

    void Awake()
    {
        buttonRectTransform = GetComponent<RectTransform>();
        icon = transform.Find("Icon").gameObject;

        // Resolved once in Awake, so the GameManager object, its player and that player's Weapon
        // camera must already exist when this element is created.
        mainCamera = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<Weapon>().netCam;
    }

    void Update()
    {
        // Convert 3D object position to screen position
        Vector3 screenPosition = mainCamera.WorldToScreenPoint(targetObject.position);

        // Set the button's position
        buttonRectTransform.position = screenPosition;

        bool active;
        // Distance is measured from the camera's position, not from the player's body.
        float distanceToObject = Vector3.Distance(mainCamera.transform.position, targetObject.position);

        if (distanceToObject <= maxDistance)
        {
            active = true;
        }
        else
        {
            active = false;
        }

        // A target without a MeshRenderer never changes the icon, which keeps whatever state it
        // had.
        if (targetObject.GetComponent<MeshRenderer>())
        {
            if (targetObject.GetComponent<MeshRenderer>().isVisible)
            {
                // The flag is inverted here: with maxDistance 20, a target 25 units away gives
                // active false and the icon shows, while at 15 units the icon hides.
                icon.SetActive(!active);
            }
            else
            {
                icon.SetActive(false);
            }
        }
    }
}
