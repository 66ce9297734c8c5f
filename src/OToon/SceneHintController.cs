/*
 * Hides its own object as soon as the scene starts.
 */
using UnityEngine;

namespace OToon
{
    public class SceneHintController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            gameObject.SetActive(false);
        }

    }
}
