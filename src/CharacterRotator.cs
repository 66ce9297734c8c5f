/*
 * Lets the player spin a character about its up axis by dragging with the left mouse button.
 * Update starts a drag on press, ends it on release and feeds each frame's horizontal mouse
 * movement to RotateCharacter. The public setters let other code change speed, inversion and
 * whether dragging works.
 */
using UnityEngine;

public class CharacterRotator : MonoBehaviour
{
    public float rotationSpeed = 1f;
    public bool rotationEnabled = true;
    public bool invertRotation;

    private bool isRotating;
    private Vector3 lastMousePosition;

    private void Update()
    {
        if (rotationEnabled)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isRotating = true;
                lastMousePosition = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isRotating = false;
            }

            if (isRotating)
            {
                Vector3 currentMousePosition = Input.mousePosition;
                // Only horizontal movement counts, measured in pixels since the last frame.
                float mouseDelta = currentMousePosition.x - lastMousePosition.x;

                RotateCharacter(mouseDelta);

                lastMousePosition = currentMousePosition;
            }
        }
    }

    private void RotateCharacter(float rotationAmount)
    {
        // Pixels become degrees: a 30 pixel drag at speed 1 turns 30 degrees, or -30 when
        // inverted.
        rotationAmount *= rotationSpeed;

        if (invertRotation)
        {
            rotationAmount *= -1f;
        }

        transform.Rotate(Vector3.up, rotationAmount);
    }

    public void ResetRotation()
    {
        transform.rotation = Quaternion.identity;
    }

    public void SetRotationEnabled(bool enabled)
    {
        rotationEnabled = enabled;
    }

    public void SetRotationSpeed(float speed)
    {
        rotationSpeed = speed;
    }

    public void SetInvertRotation(bool invert)
    {
        invertRotation = invert;
    }
}
