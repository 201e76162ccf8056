/*
 * Moves a projectile that is shot right with an impulse when enabled, then slowed and turned back
 * by a constant leftward force each frame. When its horizontal velocity changes sign, the collider
 * is off for one frame so overlapping enemies can trigger again on the way back. OnDisable resets
 * the direction state for the next activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QSkillProjectile : MonoBehaviour {
    private GameManager gameManager;
    
    public float shootPower = 20f;
    public float backPower = 10;

    private Rigidbody2D rigid;
    /// <summary>
    /// Previous frame's x velocity; starting at 1 makes the first frame count as rightward motion.
    /// </summary>
    private float tempVelocity = 1;
    private bool changeDir;


    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        SoundManager.Instance.QForwardSound();
        rigid.AddForce(Vector2.right * shootPower, ForceMode2D.Impulse);
    }

    private void OnDisable()
    {
        tempVelocity = 1;
        changeDir = false;
    }

    private void Update()
    {
        rigid.AddForce(Vector2.left * backPower * Time.deltaTime, ForceMode2D.Force);

        // A negative product means x velocity changed sign, e.g. 1.5 then -0.2 gives -0.3;
        // changeDir limits this to one reversal per activation.
        if (tempVelocity * rigid.velocity.x < 0 && changeDir == false)
        {
            StartCoroutine(DisableEnableCollider());
            changeDir = true;
        }
        tempVelocity = rigid.velocity.x;
    }

    IEnumerator DisableEnableCollider()
    {
        GetComponent<Collider2D>().enabled = false;
        yield return null;
        GetComponent<Collider2D>().enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Ahri"))
        {
            gameObject.SetActive(false);
        }

        if (coll.CompareTag("Enemy"))
        {
            if (coll.GetComponent<MeleeEnemy>() != null)
            {
                if (coll.GetComponent<MeleeEnemy>().shieldOn)
                {
                    gameObject.SetActive(false);
                }
            }

            // Damage is AbilityPower × QRatio × (1 + increaseQ); e.g. 100, 0.5 and 0.2 give 60.
            coll.GetComponent<Enemy>().TakeDamage(gameManager.AbilityPower * ExpManager.Instance.QRatio * (1 + ExpManager.Instance.increaseQ));
        }
    }
}
