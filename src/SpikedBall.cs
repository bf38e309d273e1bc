/*
 * Spins the ball around z at speed degrees per second; in FixedUpdate, deltaTime is the fixed
 * step.
 */
using UnityEngine;

public class SpikedBall : MonoBehaviour
{
    [SerializeField] private GameObject ball;
    [SerializeField] private float speed;

    void FixedUpdate()
    {
        ball.transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
