/*
 * A platform that moves back and forth between two points forever. It steps 0.05 units per
 * 0.01-second wait and swaps targets on arrival. Anything that collides with it is parented until
 * contact ends.
 */
using System.Collections;
using UnityEngine;

public class GreyPlatformMove : MonoBehaviour
{
    private float speed = 1;
    [SerializeField] private Animator animator;
    [SerializeField] private Transform firstPoint;
    [SerializeField] private Transform secondPoint;

    void Start()
    {
        StartCoroutine(PlatformMoving());
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        collision.gameObject.transform.parent = transform;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        collision.gameObject.transform.parent = null;
    }

    IEnumerator PlatformMoving()
    {
        while(true)
        {
            transform.position = Vector3.MoveTowards(transform.position, firstPoint.transform.position, speed / 20);

            // Exact equality holds because MoveTowards returns the target itself once it is within
            // one step.
            if (transform.position == firstPoint.transform.position)
            {
                var point = firstPoint;
                firstPoint = secondPoint;
                secondPoint = point;
            }

            // A wait this short ends each frame, so the platform moves at most one step per frame.
            yield return new WaitForSeconds(0.01f);
        }
    }
}
