/*
 * Moves this object toward the first target one fixed step every 0.01 s, pausing at each target
 * reached. The coroutine then rotates the four targets so the saw visits them in a cycle. It stops
 * when the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SawMove : MonoBehaviour
{
    [SerializeField] private Transform target1;
    [SerializeField] private Transform target2;
    [SerializeField] private Transform target3;
    [SerializeField] private Transform target4;
    /// <summary>
    /// Distance per step, not per second, since it is not scaled by time.
    /// </summary>
    [SerializeField] private float speed;
    [SerializeField] private float delay1;
    [SerializeField] private float delay2;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SawMoving(target1, target2, target3, target4));
    }
    /// <summary>
    /// Tracing targets A, B, C, D: reaching A swaps A through slots 2, 3 and 4, leaving B, C, D, A.
    /// So the saw loops A to B to C to D and waits delay1 + delay2 + delay1 at each stop.
    /// </summary>
    IEnumerator SawMoving(Transform target1, Transform target2, Transform target3, Transform target4)
    {
        while (true)
        {
            transform.position = Vector3.MoveTowards(transform.position, target1.transform.position, speed);
            // MoveTowards lands exactly on the target, so this equality holds on arrival.
            if(transform.position == target1.transform.position)
            {
                yield return new WaitForSeconds(delay1);
                var t = target1;
                target1 = target2;
                target2 = t;
            }
            if (transform.position == target2.transform.position)
            {
                yield return new WaitForSeconds(delay2);
                var t2 = target2;
                target2 = target3;
                target3 = t2;
            }
            if (transform.position == target3.transform.position)
            {
                yield return new WaitForSeconds(delay1);
                var t3 = target3;
                target3 = target4;
                target4 = t3;
            }
            // Sets the step rate; the real interval is at least one frame.
            yield return new WaitForSeconds(0.01f);
        }
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
