using UnityEngine;

public class ModelRotation : MonoBehaviour
{
    public float rotationSpeed = 1f; // Adjust the speed of rotation
    public float sensitivity = 2f; // Adjust the sensitivity of mouse input

    public Quaternion originalRotation;

    private bool rotateModel = false;

    void Start()
    {
    }

    void Update()
    {
        // Check if the left mouse button is pressed
        if (Input.GetMouseButtonDown(0))
        {
            rotateModel = true;
        }
        // Check if the left mouse button is released
        else if (Input.GetMouseButtonUp(0))
        {
            rotateModel = false;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            ResetPosition();
        }

        if (rotateModel)
        {
            // Get mouse input
            float mouseX = Input.GetAxis("Mouse X") * sensitivity;
            float mouseY = Input.GetAxis("Mouse Y") * sensitivity;

            // Calculate rotation quaternion based on mouse input
            Quaternion newRotation = Quaternion.Euler(mouseY, -mouseX, 0) * transform.rotation;

            // Interpolate between current rotation and new rotation
            transform.rotation = Quaternion.Lerp(transform.rotation, newRotation, rotationSpeed * Time.deltaTime);
        }
    }

    public void ResetPosition()
    {
        rotateModel = false;
        transform.rotation = originalRotation;
    }
}       
