/*
 * Base enemy that walks left, fights Ahri on contact, and pays gold and experience when it dies.
 * Start scales hp by the stage. Touching Ahri deals her basic attack to the enemy, knocks both
 * back and damages her, with a 0.08-second lockout against repeated hits. TakeDamage is the entry
 * point for any damage source. Die adds rewards to GameManager's stage totals, places a pooled
 * coin, calls CheckEndWave and destroys the object.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public double maxHp = 50;
    public float hpIncreaseRatio = 1.1f;
    public double damage = 10;
    public double gold = 10;
    public double exp = 10;
    public float moveSpeed = 1f;
    public float ahriKnockbackPower = 10f;
    public float knockbackTime = 0.1f;
    public bool isBoss = false;

    protected GameManager gameManager;
    protected SpriteRenderer spriteRenderer;
    protected ParticleSystem ahriAttackParticle;
    protected bool continousDamaged;
    protected double currentHp;
    protected bool isDead;
    protected bool stopWorking;

    protected virtual void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        ahriAttackParticle = GameObject.Find("AhriAttackParticle").GetComponent<ParticleSystem>();
        // For example, maxHp 40, ratio 1.1 and stage 3 give 40 × 1.1² = 48.4.
        currentHp = maxHp * Mathf.Pow(hpIncreaseRatio, DataManager.Instance.currentStage - 1);
    }

    void Update()
    {
        if (isDead || stopWorking) return;
        transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("KnockbackTrigger"))
        {
            Knockback(30f);
        }

        if (coll.CompareTag("Ahri"))
        {
            if (continousDamaged || stopWorking) return;
            TakeDamage(gameManager.AttackDamage, true);

            Knockback(gameManager.ahriKnockPower);
            ahriAttackParticle.transform.position = transform.position;
            ahriAttackParticle.Stop();
            ahriAttackParticle.Play();

            continousDamaged = true;
            Invoke("ReturnNormalState", 0.08f);

            // If this hit killed the enemy, Ahri takes no damage in return.
            if (isDead) return;
            gameManager.TakeDamage(damage);
            gameManager.ahriController.Knockback(ahriKnockbackPower);
        }
    }

    void ReturnNormalState()
    {
        continousDamaged = false;
    }

    public void TakeDamage(double damage, bool basicAttack = false)
    {
        if (isDead) return;

        bool critical = false;
        if (basicAttack)
        {
            critical = Random.Range(0f, 1f) < ExpManager.Instance.criticalProbability;
            if (critical) SoundManager.Instance.AhriCriticalAttackSound();
            else SoundManager.Instance.AhriBasicAttackSound();
        }
        gameManager.ShowDamageText(damage, transform.position, critical);

        // A critical hit multiplies by criticalAdditionalDamage + 2; 0.5 gives 2.5×. The damage
        // text was already shown with the unmultiplied value.
        if (critical) damage *= ExpManager.Instance.criticalAdditionalDamage + 2;
        currentHp -= damage;
        if (currentHp <= 0) Die();
    }

    void Die()
    {
        isDead = true;
        gameManager.sumOfStageGold += gold * (1 + ExpManager.Instance.increaseEnemyGold);
        gameManager.sumOfStageExp += exp * Mathf.Pow(ExpManager.Instance.expEnemyIncreaseRatio, DataManager.Instance.currentStage - 1) * (1 + ExpManager.Instance.increaseExp);

        // The pool can return null, in which case no coin appears.
        GameObject coin = ObjectPooler.current.GetPooledCoin();
        if (coin != null)
        {
            coin.transform.position = transform.position;
            coin.SetActive(true);
        }

        if (isBoss) SoundManager.Instance.BossDeadSound();
        else SoundManager.Instance.MinionDeadSound();

        gameManager.CheckEndWave(transform.position);
        Destroy(gameObject);
    }

    public void Knockback(float power)
    {
        StartCoroutine(KnockbackMove(power));
    }

    IEnumerator KnockbackMove(float power)
    {
        float timer = 0;
        while (timer < knockbackTime)
        {
            // Positive power moves the enemy right, against its leftward walk.
            transform.Translate(power * Time.deltaTime, 0, 0);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    public void AhriDieAndStopWorking()
    {
        stopWorking = true;
        // This ends any knockback in progress. The pending Invoke is not a coroutine, so
        // ReturnNormalState still runs.
        StopAllCoroutines();
    }
}
