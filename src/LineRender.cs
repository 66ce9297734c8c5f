/*
 * Sets the two end points of the attached LineRenderer. MakeLine fetches the component itself, so
 * it works even when called before Start.
 */
using UnityEngine;

public class LineRender : MonoBehaviour
{
    LineRenderer lr;

    private void Start()
    {
        lr = GetComponent<LineRenderer>();
    }

    public void MakeLine(Vector3 points0, Vector3 points1)
    {
        lr = GetComponent<LineRenderer>();
        lr.SetPosition(0, points0);
        lr.SetPosition(1, points1);
    }
}
