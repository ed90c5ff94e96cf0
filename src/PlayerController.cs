/*
 * Drives one player character: reads its four current keys each frame to run, jump and attack,
 * turns the sprite to match its velocity, and tracks ground contact. Bindings come from a
 * PlayerKeySet, first its defaults and later shuffles via changeKeysRandom, and each rebinding
 * clears the knows flags and notifies the UI. getHit kills the player, knocks it back and starts a
 * respawn delay alongside the countdown timer. Input is ignored while the player is dead, paused
 * or disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public enum Player
    {
        OMA,
        OPA
    }

    public float speed = 2f;
    public float jumpHeight = 2f;
    public float knockback = 2000f;
    public float respwanTime = 5f;
    public Transform respawnPoint;

    public KeyCode left;
    public KeyCode right;
    public KeyCode jump;
    public KeyCode hit;
    public KeyCode throwSword;

    /// <summary>
    /// Each flag turns true the first time its key is used after a rebinding; UIControlDisplay
    /// shows the real key only once its flag is set.
    /// </summary>
    public bool knowsLeft = false;
    public bool knowsRight = false;
    public bool knowsHit = false;
    public bool knowsJump = false;

    [SerializeField]
    private bool facingRight = false;

    [SerializeField]
    private bool isGrounded = false;

    private bool dead = false;

    public Player PLAYER;
    public LayerMask groundLayer;
    public LayerMask hitLayer;
    public Transform groundPosition;
    public AudioManager audioManager;
    public PlayerKeySet playerKeySet;
    public Collider2D hitCollider;
    public ParticleSystem particelSystem;

    public CountDownTimer countDownTimer;

    private Rigidbody2D rigidbody;
    private Animator animator;

    public PauseMenu pauseMenu;
    
    public bool disableControl = false;

    public UIControlDisplay uiControlDisplay;



    // Start is called before the first frame update
    void Start()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
        changeKeys(playerKeySet.getDefaultControls());
        // A player not set to face right starts with its child sprite's x scale negated, the same
        // mirroring that flip applies.
        if (!this.facingRight)
        {
            Vector3 theScale = this.GetComponentInChildren<SpriteRenderer>().transform.localScale;
            theScale.x *= -1;
            this.GetComponentInChildren<SpriteRenderer>().transform.localScale = theScale;
        }
        dead = false;
    }

    public void changeKeysRandom()
    {
        List<KeyCode> keys = playerKeySet.getRandomControls();
        changeKeys(keys);
    }

    private void changeKeys(List<KeyCode> controls)
    {
        // The list order is jump, left, hit, right, so positions in PlayerKeySet lists decide the
        // action each key gets; a list shorter than four throws.
        jump = controls[0];
        left = controls[1];
        hit = controls[2];
        right = controls[3];

        this.knowsLeft = false;
        this.knowsRight = false;
        this.knowsHit = false;
        this.knowsJump = false;
        uiControlDisplay.notifyKeysChanged();
    }

    private void FixedUpdate()
    {
        checkGround();
    }

    // Update is called once per frame
    void Update()
    {
        if (dead) return;

        animator.SetFloat("velocity", Mathf.Abs(rigidbody.velocity.x));
        animator.SetFloat("jumpVelocity", rigidbody.velocity.y);

        // Facing follows the sign of horizontal velocity, so standing still keeps the last
        // direction.
        if (rigidbody.velocity.x > 0 && !facingRight)
        {
            flip();
        }
        if (rigidbody.velocity.x < 0 && facingRight)
        {
            flip();
        }

        if (!pauseMenu.gameIsPaused && !disableControl)
        {
            // When left and right are both held, right is applied last and wins.
            if (Input.GetKey(left))
            {
                knowsLeft = true;
                GetComponent<Rigidbody2D>().velocity = new Vector2(-speed, rigidbody.velocity.y);
            }

            if (Input.GetKey(right))
            {
                knowsRight = true;
                GetComponent<Rigidbody2D>().velocity = new Vector2(speed, rigidbody.velocity.y);
            }

            // Jump is a one-off upward force, accepted only while isGrounded is set by checkGround
            // or a ground collision.
            if (Input.GetKeyDown(jump) && isGrounded)
            {
                this.knowsJump = true;
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * jumpHeight);
                audioManager.playJump();
            }
            if (Input.GetKeyDown(hit))
            {
                this.knowsHit = true;
                animator.SetTrigger("Attack");
                audioManager.playMiss();
            }
        }
    }


    public void hitted()
    {
    }


    private void die()
    {
        dead = true;
        GetComponentInChildren<Collider2D>().enabled = false;
        hitCollider.enabled = false;
        // Both colliders are disabled so the dead body takes no more hits; Respawn and the
        // countdown get the same delay, so the timer empties as the player reappears.
        StartCoroutine("Respawn", this.respwanTime);
        countDownTimer.StartCountdown(this.respwanTime);
    }

    private IEnumerator Respawn(float spawnDelay)
    {
        yield return new WaitForSeconds(spawnDelay);
        GetComponentInChildren<Collider2D>().enabled = true;
        hitCollider.enabled = true;
        Vector3 t = respawnPoint.position;
        // Zeroing z keeps the respawned player on the 2D plane whatever the spawn marker's depth.
        t.z = 0;
        this.transform.position = t;
        animator.SetBool("isDead", false);
        dead = false;
    }

    public void getHit(Collider2D collider)
    {
        die();
        particelSystem.Play();
        animator.SetBool("isDead", true);
        // Knockback points away from the attacker's collider and upward: standing to its right
        // gives (1, 1) times knockback.
        var x = Mathf.Sign((transform.position - collider.transform.position).x);
        GetComponent<Rigidbody2D>().AddForce(new Vector2(x, 1) * knockback);
        audioManager.playHit();
        if (PLAYER == Player.OMA)
            audioManager.playGrandma();
        if (PLAYER == Player.OPA)
            audioManager.playGrandpa();
        collider.GetComponentInParent<PlayerController>().hitted();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Tests the collider's layer bit in the mask: layer 8 checks 1<<8, which is 256.
        if(((1 << collision.collider.gameObject.layer) & this.groundLayer) != 0)
        {
            isGrounded = true;
        }
    }

    private void checkGround()
    {
        Collider2D[] collider = Physics2D.OverlapCircleAll(this.groundPosition.position, 0.1f, groundLayer);
        if(collider.Length != 0)
        {
            isGrounded = true;
        }
        else
        {
            isGrounded = false;
        }
        animator.SetBool("isGrounded", isGrounded);
    }

    private void flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = this.GetComponentInChildren<SpriteRenderer>().transform.localScale;
        theScale.x *= -1;
        this.GetComponentInChildren<SpriteRenderer>().transform.localScale = theScale;
    }
}
