/*
 * Swings the object sinusoidally about its start position along m_movement, with one full cycle
 * every 2π / m_speed seconds.
 */
using UnityEngine;

public class PingPongMove : MonoBehaviour
{
    public float m_speed = 1f;
    public Vector3 m_movement;
    private Vector3 m_originPos;

    void Start()
    {
        m_originPos = transform.position;
    }

    void Update()
    {
        transform.position = Mathf.Sin(Time.time * m_speed) * m_movement + m_originPos;
    }
}
