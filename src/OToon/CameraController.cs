/*
 * Demo camera control. The Left and Right arrows turn the Target, if one is set, and every Rotator
 * about their local Y axis at Speed degrees per second, in opposite directions. The Up and Down
 * arrows move the camera along world forward at a fixed 5 units per second.
 */
using UnityEngine;

namespace OToon
{
    public class CameraController : MonoBehaviour
    {
        public float Speed = 50f;

        public Transform Target;

        public Transform[] Rotator;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // At Speed 50, holding the key for two seconds turns each transform 100 degrees.
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                if (Target != null)
                    Target.Rotate(new Vector3(0, Speed, 0) * Time.deltaTime);
                foreach(Transform rotator in Rotator)
                {
                    rotator.Rotate(new Vector3(0, Speed, 0) * Time.deltaTime);
                }
            }

            if(Input.GetKey(KeyCode.RightArrow))
            {
                if (Target != null)
                    Target.Rotate(new Vector3(0, -Speed, 0) * Time.deltaTime);
                foreach(Transform rotator in Rotator)
                {
                    rotator.Rotate(new Vector3(0, -Speed, 0) * Time.deltaTime);
                }
            }


            if (Input.GetKey(KeyCode.UpArrow))
            {
                // Moves along world forward, not the camera's own facing, so the movement ignores
                // any rotation.
                transform.position += (Vector3.forward * 5f) * Time.deltaTime;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                transform.position -= (Vector3.forward * 5f) * Time.deltaTime;
            }

        }
    }
}
