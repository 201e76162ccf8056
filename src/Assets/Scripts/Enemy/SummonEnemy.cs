/*
 * Spawns bursts of random enemies from its own position forever, and when hit it takes damage, is
 * knocked back and slides along x for a while. Start launches the endless spawn coroutine, and
 * OnTriggerEnter2D handles hits. Each hit restarts the MoveBack coroutine and sets the inherited
 * continousDamaged flag, which ReturnNormalState clears 0.08 s later, as a short hit cooldown.
 */
using System.Collections;
using UnityEngine;

public class SummonEnemy : Enemy
{
    public float knockPower;
    public GameObject[] spawnEnemy;
    public GameObject spawnEffect;
    
    
    public float spawnDelay = 6.0f;
    public int spawnNumber = 6;
    public float backMoveSpeed = 2.5f;
    public float backMoveTime = 1.5f;
    private Coroutine moveBackCor;
    
    protected override void Start()
    {
        base.Start();
        StartCoroutine(SpawnEnemy());
    }
    
    IEnumerator SpawnEnemy()
    {
        int currentSpawnNumber = 0;
        while (true)
        {
            // With the defaults, six enemies appear 0.1 s apart (about 0.6 s in all), then the
            // loop waits spawnDelay, 6 s, before the next burst.
            while (currentSpawnNumber < spawnNumber)
            {
                SoundManager.Instance.KasusSpawnSound();
                currentSpawnNumber++;
                GameObject spawned = Instantiate(spawnEnemy[Random.Range(0, spawnEnemy.Length)], transform.position + Vector3.right * Random.Range(1f, 2f), Quaternion.identity);
                GameObject effect = Instantiate(spawnEffect, spawned.transform.position, Quaternion.identity);
                Destroy(effect, 3f);

                gameManager.SpawnedEnemyGrowupAnim(spawned);

                yield return new WaitForSeconds(0.1f);
            }
            currentSpawnNumber = 0;
            yield return new WaitForSeconds(spawnDelay);
        }
    }

    IEnumerator MoveBack()
    {
        spriteRenderer.flipX = true;
        float timer = 0;
        while (timer < backMoveTime)
        {
            // Moves along local positive x at backMoveSpeed, so the defaults cover about 2.5 × 1.5
            // = 3.75 units.
            transform.Translate(Time.deltaTime * backMoveSpeed, 0, 0);
            timer += Time.deltaTime;
            yield return null;
        }
        spriteRenderer.flipX = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("KnockbackTrigger"))
        {
            Knockback(30f);
        }

        if (coll.CompareTag("Ahri"))
        {
            if (continousDamaged) return;
            TakeDamage(gameManager.AttackDamage, true);
            
            Knockback(gameManager.ahriKnockPower);
            ahriAttackParticle.transform.position = transform.position;
            ahriAttackParticle.Stop();
            ahriAttackParticle.Play();
            // Stopping the running slide first keeps two slides from stacking their speed, and the
            // new slide runs the full backMoveTime again.
            if (moveBackCor != null) StopCoroutine(moveBackCor);
            moveBackCor = StartCoroutine(MoveBack());

            continousDamaged = true;
            Invoke("ReturnNormalState", 0.08f);
        }
    }
    void ReturnNormalState()
    {
        continousDamaged = false;
    }
}
