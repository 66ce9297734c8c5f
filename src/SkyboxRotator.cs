/*
 * While toggled on, rotation comes from total game time rather than accumulating, so resuming
 * jumps to Time.time × RotationPerSecond instead of continuing.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour
{
    public float RotationPerSecond = 1f;

    private bool _rotate = false;

    protected void Update()
    {
        if (_rotate)
        {
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
        }
    }

    public void ToggleSkyboxRotation()
    {
        _rotate = !_rotate;
    }
}
