/*
 * Moves a platform toward secondPoint while something on platformMask rides it, and eases it back
 * to firstPoint otherwise. Each Update box-casts the collider upward to set onPlatform and switch
 * between the EnabledB and IdleB animations. While onPlatform is set, each contact callback
 * parents the Player so it rides along and starts one movement step; ending contact unparents the
 * Player.
 */
using System.Collections;
using UnityEngine;

public class BrownPlatformMove : MonoBehaviour
{
    private float speed = 0.1f;
    [SerializeField] private Animator animator;
    [SerializeField] private BoxCollider2D colliderG;
    [SerializeField] private Transform firstPoint;
    [SerializeField] private Transform secondPoint;
    [SerializeField] private LayerMask platformMask;

    bool onPlatform;

    void Start()
    {
        animator.Play("EnabledB");
    }

    void Update()
    {
        CheckingOnPlatform();
        ReturnPosPlatform();
    }

    void CheckingOnPlatform()
    {
        // Sweeps the collider's own bounds 0.2 units up, so only a platformMask object at or just
        // above the top counts as riding.
        onPlatform = Physics2D.BoxCast(colliderG.bounds.center, colliderG.bounds.size, 0f, Vector2.up, 0.2f, platformMask);

        if (onPlatform)
        {
            animator.SetBool("OnPlatform", true);
            animator.StopPlayback();
            animator.Play("EnabledB");
        }

        else
        {
            animator.SetBool("OnPlatform", false);
            animator.StopPlayback();
            animator.Play("IdleB");
        }  
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if(onPlatform)
        {
            if(collision.gameObject.name == "Player")
            {
                collision.gameObject.transform.SetParent(transform);
            }

            // Each stay callback starts a new coroutine that moves the platform 0.1 units toward
            // secondPoint at once, so it advances once per contact callback, not once per frame.
            StartCoroutine(PlatformMoving());
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            collision.gameObject.transform.SetParent(null);
        }
    }

    void ReturnPosPlatform()
    {
        if(!onPlatform)
        {
            // The return step is speed / 5 = 0.02 units per frame, a fifth of the forward step.
            transform.position = Vector3.MoveTowards(transform.position, firstPoint.transform.position, speed / 5);
        }
    }

    IEnumerator PlatformMoving()
    {
        transform.position = Vector3.MoveTowards(transform.position, secondPoint.transform.position, speed);

        // The move happens before this wait, on the same frame the coroutine starts.
        yield return new WaitForSeconds(1);
    }
}
