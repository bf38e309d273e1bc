/*
 * A moving hazard that travels toward firstPoint. On arrival it plays the animation chosen by
 * index and holds for two seconds with Speed at 1. Then it swaps points and sets Speed back to 0
 * while it travels. Objects entering its trigger are parented to it until they leave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Heads : MonoBehaviour
{
    [SerializeField] Animator animator;
    /// <summary>
    /// Public, so an Inspector value overrides 0.4; it is the distance moved per step.
    /// </summary>
    public float speed = 0.4f;
    [SerializeField] private Transform firstPoint;
    [SerializeField] private Transform secondPoint;
    [SerializeField] private int index;

    void Start()
    {
        StartCoroutine(PlatformMoving());
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        collision.gameObject.transform.parent = transform;
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        collision.gameObject.transform.parent = null;
    }

    IEnumerator PlatformMoving()
    {
        while(true)
        {
            transform.position = Vector3.MoveTowards(transform.position, firstPoint.transform.position, speed);

            if (transform.position == firstPoint.transform.position)
            {
                // Index chooses the arrival animation: 0 top hit, 1 left hit, 2 saw idle. Other
                // values play nothing but still hold for two seconds.
                if (index == 0)
                {
                    animator.Play("HeadTopHit");
                    animator.Play("SpikeHeadTopHit");
                }

                else if (index == 1)
                {
                    animator.Play("HeadLeftHit");
                    animator.Play("SpikeHeadLeftHit");
                }

                else if(index == 2)
                {
                    animator.Play("SawIdle");
                }
                
                animator.SetFloat("Speed", 1);

                // The loop is suspended here, so the object stays at firstPoint for the two
                // seconds.
                yield return new WaitForSeconds(2);

                var point = firstPoint;
                firstPoint = secondPoint;
                secondPoint = point;

                animator.SetFloat("Speed", 0);
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
}
