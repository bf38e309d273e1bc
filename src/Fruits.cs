/*
 * A collectible fruit. When its trigger touches an object with PlayerControl, it disables its
 * collider, freezes its body, plays Collected and destroys itself 180 ms later.
 */
using System.Threading.Tasks;
using UnityEngine;

public class Fruits : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private CircleCollider2D circleCollider;

    void Start()
    {
        circleCollider.GetComponent<CircleCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    private async void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.GetComponent<PlayerControl>())
        {
            // Turning the collider off first keeps the pickup from firing again while the
            // animation plays.
            circleCollider.enabled = false;
            rb.bodyType = RigidbodyType2D.Static;
            animator.Play("Collected");
            await Task.Delay(180);
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        Debug.Log("Destroyed");
    }
}
