/*
 * Activates a fire trap 200 ms after an object with PlayerControl touches it. It plays FireHited,
 * then FireActivated, and enables the serialized collider for 50 ms.
 */
using System.Threading.Tasks;
using UnityEngine;

public class Fire : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private Collider2D collider2d;

    void Start()
    {
        // The serialized collider stays off except during the 50 ms window after activation.
        collider2d.enabled = false;
    }

    private async void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.GetComponent<PlayerControl>() != null)
        {
            await Task.Delay(200);
            animator.StopPlayback();
            animator.Play("FireHited");
            await Task.Delay(200);
            animator.Play("FireActivated");
            collider2d.enabled = true;
            await Task.Delay(50);
            collider2d.enabled = false;
        }
    }

    void OnDestroy()
    {
        Debug.Log("");
    }
}
