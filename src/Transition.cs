/*
 * Exposes a static Instance whose two methods play the transition-in and transition-out animations
 * on one animator.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
    public static Transition Instance;
    [SerializeField] private Animator animatorTransition;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void TransitionOn()
    {
        animatorTransition.Play("Transition");
    }

    public void TransitionOut()
    {
        animatorTransition.Play("TransitionOut");
    }
}
