/*
 * Sways its object: X stays at 50 degrees while Y swings between -50 and 50 along a sine with a
 * period of about 3.14 seconds.
 */
using UnityEngine;

namespace OToon
{
    public class Rotator : MonoBehaviour
    {
        public Vector3 Rotation;
        private float Elapsed;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Elapsed += Time.deltaTime;
            // Elapsed restarts every 100 seconds so it stays small.
            if(Elapsed >= 100)
            {
                Elapsed = 0;
            }
            transform.rotation = Quaternion.Euler(50f, 50f * Mathf.Sin(Elapsed * 2f) ,0f);
        }
    }
}
