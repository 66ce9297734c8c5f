/*
 * Each frame it sets every child renderer's dither threshold from the distance to the main camera,
 * along with a fixed texel size.
 */
using UnityEngine;

public class DitherByCameraDistance : MonoBehaviour
{
    public float MinDistance;
    public float MaxDistance;
    public float DitherSize;

    private void Update()
    {
        var distanceToCamera = (Camera.main.transform.position - this.transform.position).magnitude;
        // The threshold grows linearly, reaching MaxDistance at 1000 units: Min 0.2, Max 1 and
        // distance 250 give 0.2 + 250 × 0.8 / 1000 = 0.4.
        var threshold = MinDistance + distanceToCamera * (MaxDistance - MinDistance) / 1000;
        var renderers = GetComponentsInChildren<Renderer>();
        foreach (var rend in renderers)
        {
            rend.material.SetFloat("_DitherThreshold", threshold);
            rend.material.SetFloat("_DitherTexelSize", DitherSize);
        }
    }
}
