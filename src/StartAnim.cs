/*
 * Plays "Animation" on the first collision with the object named Player, and "Idle" on any
 * collision with an object not tagged Player.
 */
using UnityEngine;

public class StartAnim : MonoBehaviour
{
    [SerializeField] private Animator animator;
    int indexAnimation;

    void OnCollisionEnter2D(Collision2D collision)
    {
        // indexAnimation reaches 1 after the first play, so the animation runs once.
        if (collision.gameObject.name == "Player" && indexAnimation < 1)
        {
            animator.StopPlayback();
            animator.Play("Animation");
            indexAnimation++;
        }
        if (collision.gameObject.tag != "Player")
        {
            animator.StopPlayback();
            animator.Play("Idle");
        }
    }
}
