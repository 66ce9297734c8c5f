/*
 * Eases the menu camera toward restPos when pos is 0, or toward otherPos[pos - 1] when pos is
 * positive. A negative pos leaves the camera where it is. GoToPoint only changes the target.
 */
using UnityEngine;

public class MenuCameraMover : MonoBehaviour
{
    public Transform cam;
    public Transform restPos;
    public Transform[] otherPos;
    public int pos;

    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (pos == 0)
        {
            // A factor of 8 * deltaTime closes about 13% of the remaining gap per frame at 60 fps.
            // The approach is exponential and never lands exactly.
            cam.position = Vector3.Lerp(cam.position, restPos.position, 8 * Time.deltaTime);
            cam.rotation = Quaternion.Slerp(cam.rotation, restPos.rotation, 8 * Time.deltaTime);
        }
        else if (pos > 0)
        {
            cam.position = Vector3.Lerp(cam.position, otherPos[pos - 1].position, 8 * Time.deltaTime);
            cam.rotation = Quaternion.Slerp(cam.rotation, otherPos[pos - 1].rotation, 8 * Time.deltaTime);
        }
    }

    public void GoToPoint(int t_pos)
    {
        pos = t_pos;
    }
}
