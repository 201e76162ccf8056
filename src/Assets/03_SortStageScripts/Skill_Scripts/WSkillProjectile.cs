/*
 * A skill projectile that is reused by activating and deactivating it: enabling it plays its
 * sound, pushes it right with a small random vertical component and schedules deactivation after 4
 * seconds. Touching an "Enemy" applies damage and knockback, then hides the projectile.
 */
using UnityEngine;

public class WSkillProjectile : MonoBehaviour {
    private GameManager gameManager;

    public float shootPowerX = 20f;
    public float knockPower = 15f;
    private Rigidbody2D rigid;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        SoundManager.Instance.WSound();
        rigid.AddForce(new Vector2(shootPowerX, Random.Range(-1f, 1f)), ForceMode2D.Impulse);
        // Clears any pending Deactive left from an earlier activation so the 4-second timer starts
        // fresh.
        CancelInvoke("Deactive");
        Invoke("Deactive", 4f);
    }

    void Deactive()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Enemy"))
        {
            // Damage is AbilityPower·WRatio·(1+increaseW), e.g. 100·1.5·1.2 = 180.
            coll.GetComponent<Enemy>().TakeDamage(gameManager.AbilityPower * ExpManager.Instance.WRatio * (1 + ExpManager.Instance.increaseW));
            // A MeleeEnemy is knocked back only while its shield is off; any other enemy is always
            // knocked back.
            if (coll.GetComponent<MeleeEnemy>() != null)
            {
                if (coll.GetComponent<MeleeEnemy>().shieldOn == false)
                {
                    coll.GetComponent<Enemy>().Knockback(knockPower);
                }
            }
            else
            {
                coll.GetComponent<Enemy>().Knockback(knockPower);
            }
            gameObject.SetActive(false);
        }
    }
}
