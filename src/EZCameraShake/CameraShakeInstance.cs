/*
 * One shake: a wobble of magnitude whose speed grows with roughness, faded in over fadeInTime and
 * out over fadeOutTime, after which it is Inactive.
 */
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public CameraShakeState state = CameraShakeState.FadingIn;

        float magnitude, roughness, fadeInTime, fadeOutTime, fade, tick;

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
        }

        // Moves the shake on by this frame and returns its offset.
        public Vector3 UpdateShake()
        {
            if (state == CameraShakeState.FadingIn)
            {
                fade += Time.deltaTime / fadeInTime;
                if (fade >= 1) { fade = 1; state = CameraShakeState.FadingOut; }
            }
            else if (state == CameraShakeState.FadingOut)
            {
                fade -= Time.deltaTime / fadeOutTime;
                if (fade <= 0) { fade = 0; state = CameraShakeState.Inactive; }
            }

            // Roughness 1 wobbles about three times a second.
            tick += Time.deltaTime * roughness * 20f;
            return new Vector3(Mathf.Sin(tick), Mathf.Sin(tick * 1.3f + 1f), Mathf.Sin(tick * 1.7f + 2f)) * magnitude * fade;
        }
    }
}
