/*
 * Vector helpers for camera shake: angle smoothing for each axis and multiplication by component.
 */
using UnityEngine;

namespace EZCameraShake
{
    public class CameraUtilities
    {
        /// <summary>
        /// Uses SmoothDampAngle on each axis so the angle takes the short way around 360, for
        /// example 350 to 10 goes through 0; velocity keeps each axis's speed between calls.
        /// </summary>
        public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            Vector3 result;
            result.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
            result.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
            result.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);
            return result;
        }

        /// <summary>
        /// Example: (1,2,3) times (2,0,1) gives (2,0,3); v is a copied struct, so the caller's
        /// vector is unchanged.
        /// </summary>
        public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
        {
            v.x *= w.x;
            v.y *= w.y;
            v.z *= w.z;
            return v;
        }
    }
}
