/*
 * An enemy that copies its combat values from the shared Stats object and damages the player on
 * contact. It also loses life when hit and starts its death animation once life runs out.
 */
using UnityEngine;

public class EnnemyBehaviour : MonoBehaviour
{
    public int atk = 20;
    public int def = 20;
    public float spd = 1.5f;
    public int life = 100;

    private GameObject ennemy;
    public Animator ennemy_anim;

    private Stats stats;
    // Start is called before the first frame update
    void Start()
    {
        ennemy = gameObject;
        stats = Stats.GetInstance();
        // Life is copied only here, so later damage stays on this enemy while the other stats are
        // refreshed every frame.
        life = stats.e_life;
        spd = stats.e_spd;
        atk = stats.e_atk;
        def = stats.e_def;
    }

    // Update is called once per frame
    void Update()
    {
        if (life <= 0)
        {
            ennemy_anim.SetBool("isDead", true);
        }
        // Re-reading each frame lets stat changes made elsewhere reach enemies that already exist.
        spd = stats.e_spd;
        atk = stats.e_atk;
        def = stats.e_def;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            PlayerController player = collision.gameObject.GetComponent<PlayerController>();
            // Damage goes straight into the shared player life that PlayerController checks each
            // physics step.
            stats.p_life = stats.p_life - atk;
        }
    }
    public void TakeDamage()
    {
        // Each hit removes the player's current attack value.
        life = life - stats.p_atk;
    }
    public void DeathAnim()
    {
        Destroy(this.gameObject);
    }
}
