/*
 * Shakes its object: each frame the offsets of the live shakes are summed and added to its rest
 * local position (scaled by posInfluence) and rotation (degrees, scaled by rotInfluence); ended
 * shakes are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public Vector3 posInfluence = new Vector3(0.05f, 0.05f, 0.05f);
        public Vector3 rotInfluence = new Vector3(0.5f, 0.5f, 0.5f);

        List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 restPos;
        Quaternion restRot;

        void Start()
        {
            restPos = transform.localPosition;
            restRot = transform.localRotation;
        }

        void Update()
        {
            Vector3 posOffset = Vector3.zero;
            Vector3 rotOffset = Vector3.zero;

            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                Vector3 offset = shakes[i].UpdateShake();
                posOffset += CameraUtilities.MultiplyVectors(offset, posInfluence);
                rotOffset += CameraUtilities.MultiplyVectors(offset, rotInfluence);

                if (shakes[i].state == CameraShakeState.Inactive)
                    shakes.RemoveAt(i);
            }

            transform.localPosition = restPos + posOffset;
            transform.localRotation = restRot * Quaternion.Euler(rotOffset);
        }

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
            shakes.Add(shake);
            return shake;
        }
    }
}
