/*
 * Sways its object against the mouse within travelLimit, turns it by rotationStep degrees per unit
 * of mouse move, and bobs it within bobLimit while the player walks on the ground. Weapon narrows
 * the three while aiming.
 */
using UnityEngine;

public class SwayNBobScript : MonoBehaviour
{
    [Header("Sway")]
    public Vector3 travelLimit = new Vector3(0.025f, 0.025f, 0.025f);
    public float rotationStep = 4f;

    [Header("Bob")]
    public Vector3 bobLimit = new Vector3(0.01f, 0.01f, 0.01f);

    PlayerMovement player;
    Vector3 restPos;
    Quaternion restRot;
    float bobTime;

    void Start()
    {
        player = FindObjectOfType<PlayerMovement>();
        restPos = transform.localPosition;
        restRot = transform.localRotation;
    }

    void Update()
    {
        float mouseX = Mathf.Clamp(Input.GetAxis("Mouse X"), -1f, 1f);
        float mouseY = Mathf.Clamp(Input.GetAxis("Mouse Y"), -1f, 1f);

        Vector3 sway = new Vector3(-mouseX * travelLimit.x, -mouseY * travelLimit.y, -Mathf.Abs(mouseX) * travelLimit.z);

        // A step about every 0.3 s; back to rest when standing still.
        if (player.walking && player.grounded) bobTime += Time.deltaTime * 10f;
        else bobTime = 0;

        Vector3 bob = new Vector3(Mathf.Sin(bobTime) * bobLimit.x, Mathf.Sin(bobTime * 2f) * bobLimit.y, Mathf.Sin(bobTime) * bobLimit.z);

        transform.localPosition = Vector3.Lerp(transform.localPosition, restPos + sway + bob, Time.deltaTime * 10f);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, restRot * Quaternion.Euler(mouseY * rotationStep, -mouseX * rotationStep, -mouseX * rotationStep), Time.deltaTime * 10f);
    }
}
