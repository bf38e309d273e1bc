/*
 * Drives a 2D platformer character. Walking runs in FixedUpdate, while Update reads jump input,
 * casts for ground and wall, handles wall sliding and runs the wall-jump timer. Static counters
 * (deaths, fruits, completed levels) and the two static movement locks are shared by every
 * instance and outlive scene loads. Wall jumps, boosters and fans set the locks, and Walk, Jump,
 * Slide and WallJump read them. Trigger and collision handlers apply boosts, kill the player
 * through Death, slow walking on Sand, and on an end object count the level and then load a scene
 * or show the final panel.
 */
using System.Threading.Tasks;
using UnityEngine;

[System.Serializable]

public class PlayerControl : MonoBehaviour
{
    #region values
    [SerializeField] private Animator animator;
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private LayerMask wallLayer;
    [SerializeField] private CircleCollider2D colliderW;
    [SerializeField] private BoxCollider2D colliderG;

    private Rigidbody2D rb;
    float speed = 8.0f;
    float jumpStrength = 18.0f;
    Vector2 direction;
    /// <summary>
    /// x is the horizontal speed of a wall jump, signed by the facing after the flip; y is its
    /// upward speed.
    /// </summary>
    Vector2 jumpAngle = new Vector2(4.0f, 15.0f);
    bool faceRight = true;
    bool onGround = false;
    bool onWall = false;
    int jumpCount = 0;
    int maxJumpValue = 2;
    float gravityDef;
    /// <summary>
    /// Seconds that walking stays locked after a wall jump; timerJumpWall accumulates
    /// Time.deltaTime toward it.
    /// </summary>
    float jumpWallTime = 0.3f;
    float timerJumpWall;
    /// <summary>
    /// Radius of the wall CircleCast. A ground jump sets it to 0 for 0.2 s, so the cast becomes a
    /// thin ray while leaving the ground.
    /// </summary>
    float radiusColider = 0.6f;
    #endregion // values 
    #region public
    /// <summary>
    /// Static, so every PlayerControl shares these values and they survive scene loads within one
    /// run.
    /// </summary>
    public static bool BlockMoveX { get { return blockMoveX; } set { blockMoveX = value; } }
    public static bool BlockMoveY { get { return blockMoveY; } set { blockMoveY = value; } }
    public static int TotalFruits { get { return totalFruits; } set { totalFruits = value; } }
    public static int TotalDeaths { get { return deaths; } }
    public static int TotalLevels { get { return completedLevels; } }
    // The counters start each launch from the totals that the menu's Exit saved.
    private static int deaths = PlayerPrefs.GetInt("TotalDeaths");
    private static int totalFruits = PlayerPrefs.GetInt("TotalFruits");
    private static int completedLevels = PlayerPrefs.GetInt("TotalLevels");
    private static bool blockMoveX = false;
    private static bool blockMoveY = false;
    #endregion // public
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        colliderG = GetComponent<BoxCollider2D>();
        colliderW = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        // Compares the active build index with the saved completed-level count. For example, with
        // 3 levels completed, scene 2 gives EndIndex 1 and scene 4 gives 0. The else branch covers
        // every other case.
        if (SceneManage.Instance.SceneIndex() <= completedLevels)
        {
            GameManager.EndIndex = 1;
            PlayerPrefs.SetInt("EndIndex", 1);
        }
        else if (SceneManage.Instance.SceneIndex() > completedLevels)
        {
            GameManager.EndIndex = 0;
            PlayerPrefs.SetInt("EndIndex", 0);
        }
        
    }
    private void Start()
    {
        Debug.Log("Scene" + SceneManage.Instance.SceneIndex().ToString());
        Debug.Log("Levels" + completedLevels.ToString());
        animator.Play("Appearing");
        // Keeps the inspector gravity so Slide can restore it after wall sliding sets it to 0.
        gravityDef = rb.gravityScale;
        // Undoes the near-zero time scale that the LEnd collision leaves behind.
        Time.timeScale = 1;
        
    }
    private void Update()
    {
        // The surface checks run after Jump and Slide, so those two act on onGround and onWall
        // from the previous frame.
        Jump();
        Slide();
        Flip();
        CheckingOnGround();
        CheckingWall();
        WallJump();
        // Overwrites the fruit total every frame with ResourseManager's kept count.
        totalFruits = ResourseManager.KeepingFruits;
    }
    void FixedUpdate()
    { 
        Walk();
    }
    #region basic movement
    void Walk()
    {
        if (!blockMoveX)
        {
            // Raw axis gives -1, 0 or 1 with keys; Flip in Update reads the same direction.x.
            direction.x = Input.GetAxisRaw("Horizontal");
            animator.SetFloat("Speed", Mathf.Abs(direction.x));
            // Only x is replaced, so jump and gravity keep their vertical velocity.
            rb.velocity = new Vector2(direction.x * speed, rb.velocity.y);
        }
    }
    void Flip()
    {
        // Flips only when input points against the facing; zero input keeps the current side.
        if (direction.x > 0 && !faceRight || direction.x < 0 && faceRight)
        {
            // Mirrors the sprite through the x scale; WallJump later uses this sign as its launch
            // direction.
            transform.localScale *= new Vector2(-1, 1);
            faceRight = !faceRight;
        }
    }
    #endregion // basic movement 
    #region check surface
    void CheckingOnGround()
    {
        // Casts the ground collider's box 0.1 units down against layerMask; any hit counts as
        // grounded.
        onGround = Physics2D.BoxCast(colliderG.bounds.center, colliderG.bounds.size, 0f, Vector2.down, .1f, layerMask);
        if (onGround)
        {
            animator.SetBool("OnGround", true);
        } else{
            animator.SetBool("OnGround", false);
        }
    }
    void CheckingWall()
    {
        // Casts a circle of radiusColider 0.15 units down against wallLayer to detect wall
        // contact.
        onWall = Physics2D.CircleCast(colliderW.bounds.center, radiusColider, Vector2.down, .15f, wallLayer);
        if(onWall)
        {
            animator.SetBool("OnWall", true);
        } else{
            animator.SetBool("OnWall", false);
        }
    }
    #endregion // check surface 
    #region jump
    void Jump()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding a key jumps once.
        var jump = Input.GetKeyDown(KeyCode.Space)   || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow);
        if (!blockMoveY)
        {
                if (jump)
                {
                    if (onGround)
                    {
                    radiusColider = 0f;
                    Invoke("ChangeRadius", 0.2f);
                        animator.StopPlayback();
                        animator.Play("Jump");
                        rb.velocity = new Vector2(rb.velocity.x, jumpStrength);
                    }
                    else
                    {
                        // The count rises before the check. With maxJumpValue 2, the first air
                        // press gives count 1 and a double jump, and the second gives count 2 and
                        // does nothing.
                        jumpCount++;
                        if (jumpCount < maxJumpValue)
                        {
                            animator.StopPlayback();
                            animator.Play("Double Jump");
                            rb.velocity = new Vector2(rb.velocity.x, jumpStrength);
                        }
                    }
                }
                // Any grounded frame restores the air jump, even without a key press.
                if (onGround)
                {
                    jumpCount = 0;
                }
        } 
    }
    void Slide()
    {
        // Airborne wall contact cancels gravity and holds a steady fall of 3 units per second.
        if(onWall && !onGround)
        {
            if (!blockMoveX)
            {
                animator.StopPlayback();
                animator.Play("OnWall");
                if (direction.y == 0)
                {
                    rb.gravityScale = 0;
                    rb.velocity = new Vector2(rb.velocity.x, -3);
                }
            }
        } 
        else if (!onWall && !onGround)
        {
            // Restores gravity once the player is airborne and off the wall.
            rb.gravityScale = gravityDef;
        }
        
    }
    #endregion //jump
    #region wall jump
    void WallJump()
    {
        // Jump reads the same key press earlier in this frame. On a wall it may already have spent
        // an air jump, but this branch then resets the count and overwrites the velocity.
        var jump = Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow);
        if (!blockMoveY)
        {
            if (onWall && !onGround && jump)
            {
                jumpCount = 0;
                // Locks Walk so it cannot overwrite the horizontal launch speed before
                // jumpWallTime passes.
                blockMoveX = true;
                transform.localScale *= new Vector2(-1, 1);
                faceRight = !faceRight;
                // After the flip the x scale points away from the wall. For example, a scale x of
                // 1 becomes -1, giving velocity (-4, 15).
                rb.velocity = new Vector2(transform.localScale.x * jumpAngle.x, jumpAngle.y);
            }
            // Counts only while locked. At 60 fps the 0.3 s lock releases after about 18 frames,
            // and the timer resets for the next wall jump.
            if (blockMoveX)
            {
                timerJumpWall += Time.deltaTime;
                if (timerJumpWall >= jumpWallTime)
                {
                    blockMoveX = false;
                    timerJumpWall = 0f;
                }
            }
        }
    }
    #endregion // wall jump
    #region trigger
    /// <summary>
    /// The booster locks jumping for 300 ms so Jump cannot replace the 25 upward speed. The await
    /// resumes this method after the delay to release the lock.
    /// </summary>
    async void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches the name Unity gives instantiated prefab copies, so only spawned boosters
        // trigger this.
        if (collision.gameObject.name == "JumpBooster(Clone)")
        {
            blockMoveY = true;
            rb.velocity = new Vector2(rb.velocity.x, 25f);
            await Task.Delay(300);
            blockMoveY = false;
        }
        if(collision.gameObject.name == "Trampline")
        {
            rb.velocity = new Vector2(rb.velocity.x, 30f);
        }
        // Fire-tagged triggers add a death before Death restarts the level.
        if (collision.CompareTag("Fire"))
        {
            deaths++;
            Death();
        }
    }
    /// <summary>
    /// Runs every physics step inside a fan: no gravity, jumps locked, and a constant upward speed
    /// of 5.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Fan"))
        {
            animator.SetBool("OnGround", false);
            rb.gravityScale = 0;
            blockMoveY = true;
            rb.velocity = new Vector3(0, 5, 0);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Fan"))
        {
            blockMoveY = false;
            // Leaving the fan sets the gravity scale to a fixed 2, not to gravityDef.
            rb.gravityScale = 2;
        }
    }
    #endregion  //trigger
    #region Collision
    /// <summary>
    /// Disabling the collider and making the body static freeze the player before the exit
    /// animation. After 350 ms the player is deactivated and the scene in SceneManage.sceneIndex
    /// loads.
    /// </summary>
    async void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "End")
        {
            colliderG.enabled = false;
            rb.bodyType = RigidbodyType2D.Static;
            Debug.Log("+1 lvl");
            TotalFruits += ResourseManager.KeepingFruits;
            // The level counts only when the touched collider carries an End component.
            if(collision.collider.GetComponent<End>() != null)
             {
                completedLevels++;
             }
            animator.StopPlayback();
            animator.Play("Desappearing");
            await Task.Delay(350);
            ActDisact();
            SceneManage.Instance.NumSwitchScene(SceneManage.Instance.sceneIndex);
        }
        else if (collision.gameObject.name == "LEnd")
        {
            colliderG.enabled = false;
            rb.bodyType = RigidbodyType2D.Static;
            Debug.Log("+1 lvl");
            TotalFruits += ResourseManager.KeepingFruits;
            if (collision.collider.GetComponent<Last>() != null)
            {
                completedLevels++;
            }
            animator.StopPlayback();
            animator.Play("Desappearing");
            UIForLastLVL.Instance.OnPanel();
            await Task.Delay(350);
            ActDisact();
            // A near-zero time scale nearly freezes play after the final panel appears; Start
            // resets it to 1 in the next scene.
            Time.timeScale = 0.001f;
        }
        // Hazards are matched by exact object names; each adds one death.
        if (collision.gameObject.name == "Spikes" || collision.gameObject.name == "Saw" || collision.gameObject.name == "SpikeHead" || collision.gameObject.name == "Ball")
        {
            deaths++;
            Death();
        }
        // Sand halves the walking speed until OnCollisionExit2D restores 8.
        if (collision.collider.gameObject.GetComponent<Sand>())
        {
            speed = 4;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.collider.gameObject.GetComponent<Sand>())
        {
            speed = 8;
        }
    }
    #endregion
    #region methods
    void ActDisact()
    {
        gameObject.SetActive(false);
    }
    void ChangeRadius()
    {
        radiusColider = 0.6f;
    }
    void Death()
    {
        // Making the body static stops all motion before GameManager restarts the game.
        rb.bodyType = RigidbodyType2D.Static;
        animator.Play("Hit");
        GameManager.Instance.RestartGame();
    }
    #endregion //methods
}
