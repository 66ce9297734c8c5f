// Part of the engine stand-in: a perspective camera (fieldOfView is the vertical angle), in pixels of Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Pixels from the centre to the edge of the view at distance 1, vertically.
        float Focal => Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward), f = Focal / z;
            return new Vector3(Screen.width * 0.5f + x * f, Screen.height * 0.5f + y * f, z);
        }

        Vector3 Through(Vector3 screen) =>
            transform.forward + (transform.right * (screen.x - Screen.width * 0.5f) + transform.up * (screen.y - Screen.height * 0.5f)) / Focal;

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, Through(pos));
    }
}
