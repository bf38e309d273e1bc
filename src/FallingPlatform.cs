/*
 * When the Player lands, the platform parents it, dips, rises and plays its off animation. After
 * another second it turns dynamic, disables its collider and unparents the Player.
 */
using System.Threading.Tasks;
using UnityEngine;

public class FallingPlatform : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Collider2D collider2d;

    private float speed = 5f;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        collider2d = GetComponent<Collider2D>();
    }

    private async void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            GameObject col = collision.gameObject;
            col.transform.parent = transform;
            // Quaternion.identity.z is 0, so only y changes; at 60 fps the dip is about 1 × 0.0167
            // × 5 ≈ 0.083 units.
            transform.position -= new Vector3(0, 1f, Quaternion.identity.z) * Time.deltaTime * speed;
            await Task.Delay(70);
            // A restart during a delay destroys the platform, and its continuation then stops.
            if (this == null) return;
            transform.position += new Vector3(0, 3.6f, Quaternion.identity.z) * Time.deltaTime * speed;
            animator.StopPlayback();
            animator.Play("FallingPlatformOff");
            await Task.Delay(1000);
            if (this == null) return;
            // With a dynamic body and no collider, the platform falls through everything;
            // unparenting the Player keeps it from being carried down.
            rb.bodyType = RigidbodyType2D.Dynamic;
            collider2d.enabled = false;
            col.transform.parent = null;
        }
    }
}
