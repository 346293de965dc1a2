/*
 * Enables a sword hitbox on the chosen side and damages enemies it touches until stopAttack
 * disables it again. The right-side position is mirrored from the starting local position.
 */
using UnityEngine;

public class SwordAttack : MonoBehaviour
{
    Vector2 leftPos;
    Vector2 rightPos;
    BoxCollider2D hitbox;

    public void Start()
    {
        hitbox = this.gameObject.GetComponent<BoxCollider2D>();
        // The starting local position is taken as the left-side placement.
        leftPos = transform.localPosition;
    }
    public void attack(Vector2 side)
    {
        // Any direction other than exactly left attacks right.
        if (side == Vector2.left)
            attackLeft();
        else
            attackRight();
    }
    private void attackLeft()
    {
        hitbox.enabled = true;
        transform.localPosition = leftPos;
    }
    private void attackRight()
    {
        hitbox.enabled = true;
        // The x value is mirrored and shifted. For example, leftPos.x −0.3 becomes 0.9.
        transform.localPosition = new Vector2(leftPos.x * -1 + 0.6f, leftPos.y);
    }
    public void stopAttack()
    {
        hitbox.enabled = false;
        Vector2 tmp = transform.parent.localPosition;
        // The parent's local x shifts by this tiny amount on every call, and the shifts add up.
        tmp.x += 0.00001f;
        transform.parent.localPosition = tmp;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            // Damage is applied once each time an enemy collider enters the trigger.
            collision.gameObject.GetComponent<EnnemyBehaviour>().TakeDamage();
        }
    }
}
