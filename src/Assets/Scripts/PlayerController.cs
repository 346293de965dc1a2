/*
 * Moves the player by collision-checked casts driven by input callbacks, flips the sprite to face
 * the motion, and fires the sword. The facing set by movement decides which side OnFire attacks.
 * The scene reloads once the shared player life reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public SwordAttack sword;
    public ContactFilter2D moveFilter;
    public float colOffset = 0.02f;

    private SpriteRenderer SRenderer;
    private List<RaycastHit2D> collision = new List<RaycastHit2D>();
    private Vector2 curMove;
    private Rigidbody2D rb;
     
    private Animator animator;
    private Stats stats;
    private bool canMove = true;

    void Start()
    {
        stats = Stats.GetInstance();
        rb=this.gameObject.GetComponent<Rigidbody2D>();
        animator=this.gameObject.GetComponent<Animator>();
        SRenderer = this.gameObject.GetComponent<SpriteRenderer>();
    }
    /*deplacement + flip */
    void FixedUpdate()
    {
        if (curMove != Vector2.zero && canMove)
        {
            // If the full diagonal move is blocked, the code tries each axis alone, which lets the
            // player slide along walls.
            bool tmp = tryMove(curMove);
            if (!tmp)
            {
                tmp = tryMove(new Vector2(curMove.x, 0));
                if (!tmp)
                    tmp = tryMove(new Vector2(0, curMove.y));
            }
            animator.SetBool("Jaja", tmp);
            // flipX true means facing right. OnFire relies on this to choose the sword side.
            if (curMove.x < 0 && curMove.x != 0)
                SRenderer.flipX = false;
            else if (curMove.x != 0)
                SRenderer.flipX = true;
        }
        else
        {
            animator.SetBool("Jaja", false);
        }
        if (stats.p_life <= 0)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
    private bool tryMove(Vector2 direction)
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. colOffset extends the cast so
        // the body stops just short of colliders. The move happens only when the cast reports no
        // hits.
        if (rb.Cast(direction, moveFilter, collision, stats.p_spd * Time.deltaTime + colOffset) == 0)
        {
            rb.MovePosition(rb.position + direction * stats.p_spd * Time.fixedDeltaTime);
            return true;
        }
        else
            return false;
    }

    public void lockMove()
    {
        canMove = false;
    }
    public void unlockMove()
    {
        canMove = true;
    }

    public void OnMove(InputValue mInput)
    {
        curMove = mInput.Get<Vector2>();
    }
    public void stopSword()
    {
        sword.stopAttack();
    }
    public void OnFire()
    {
        // A left-facing sprite (flipX false) attacks left.
        sword.attack((SRenderer.flipX == true ? Vector2.right : Vector2.left));
        animator.SetTrigger("isAttacking");
    }
}
