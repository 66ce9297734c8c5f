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
            // Elapsed goes back by 32 periods (about 100 seconds) so it stays small.
            if(Elapsed >= 32 * Mathf.PI)
            {
                Elapsed -= 32 * Mathf.PI;
            }
            transform.rotation = Quaternion.Euler(50f, 50f * Mathf.Sin(Elapsed * 2f) ,0f);
        }
    }
}
