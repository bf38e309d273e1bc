/*
 * Plays the Activated animation when an object named Player enters the trigger; PlayerControl
 * applies the bounce itself.
 */
using UnityEngine;

public class Trampline : MonoBehaviour
{
    [SerializeField] private Animator animator;

    private void OnTriggerEnter2D(Collider2D collision){

        if ( collision.gameObject.name == "Player"){
            animator.StopPlayback();
            animator.Play("Activated");
        }
    }
}
