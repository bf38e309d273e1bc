/*
 * A breakable box. While its health is above zero, each Player collision with a box of index 1 or
 * 2 spends one point and plays that index's hit animation. Once health is zero, the next collision
 * spawns random prefabs at the first one, two or three positions, for index 0, 1 or 2, and makes
 * them dynamic. The box then bursts its particles, hides its sprite and collider, and stops the
 * particles 800 ms later.
 */
using UnityEngine;
using System.Threading.Tasks;

public class Boxes : MonoBehaviour
{
    [SerializeField] private GameObject[] prefabs;
    [SerializeField] private Transform[] positions;
    /// <summary>
    /// Hits absorbed before breaking. For example, index 1 with health 2 takes two Player hits with
    /// Box2Hited, and the third collision breaks it.
    /// </summary>
    [SerializeField] private int health;
    /// <summary>
    /// Chooses the hit animation and spawn count: index 0, 1 or 2 spawns one, two or three prefabs,
    /// so positions needs at least index + 1 entries.
    /// </summary>
    [SerializeField] private int index;
    private Animator animator;
    private ParticleSystem particles;
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D boxCollider;
    
    void Awake()
    {
        particles = GetComponentInChildren<ParticleSystem>();

        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();

        animator = GetComponent<Animator>();
    }
    
    private async void OnCollisionEnter2D(Collision2D collision)
    {
        // A box of index 0 with health above zero ignores collisions; only index 1 and 2 spend
        // health, and only on the Player.
        if(health > 0)
        {
            if (collision.gameObject.name == "Player" && index == 1)
            {
                health--;
                animator.Play("Box2Hited");            
            }

            else if(collision.gameObject.name == "Player" && index == 2)
            {
                health--;
                animator.Play("Box3Hited");
            }
        }

        else {
            // Once health is spent, a collision with any object, not only the Player, breaks the
            // box.
            if (index == 0)
            {
                var box1 = Instantiate(prefabs[Random.Range(0, prefabs.Length)], positions[0].transform.position, Quaternion.identity);
                var rb = box1.gameObject.GetComponent<Rigidbody2D>();
                // The spawned prefabs become Dynamic so they fall under physics.
                rb.bodyType = RigidbodyType2D.Dynamic;
            }

            else if(index == 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    var box2 = Instantiate(prefabs[Random.Range(0, prefabs.Length)], positions[i].transform.position, Quaternion.identity);
                    var rb = box2.gameObject.GetComponent<Rigidbody2D>();
                    rb.bodyType = RigidbodyType2D.Dynamic;
                } 
            }

            else if(index == 2)
            {
                for (int i = 0; i < 3; i++)
                {
                    var box3 = Instantiate(prefabs[Random.Range(0, prefabs.Length)], positions[i].transform.position, Quaternion.identity);
                    var rb = box3.gameObject.GetComponent<Rigidbody2D>();
                    rb.bodyType = RigidbodyType2D.Dynamic;
                }  
            }

            particles.Play();

            // Hiding the sprite and collider instead of destroying the object lets the child
            // particles keep playing and stops further collisions from breaking it again.
            spriteRenderer.enabled = false;
            boxCollider.enabled = false;

            // The await hands control back to Unity, so the particles run for 800 ms before
            // stopping.
            await Task.Delay(800);

            particles.Stop();
        }
    }
}
