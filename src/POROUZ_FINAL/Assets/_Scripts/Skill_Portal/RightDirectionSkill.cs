/*
 * A portal skill projectile, pushed right every frame, that damages and knocks back each enemy it
 * touches and is not destroyed by hits, only by the 4 s timer. Damage scales with AttackDamage and
 * the ExpManager portal level for skillNum 0 or 4; other numbers leave it at 0.
 */
using UnityEngine;

public class RightDirectionSkill : MonoBehaviour
{
    Rigidbody2D rigid;

    public float moveSpeed;
    public int skillNum;
    public double damageRatio;
    public float knockPower;
    double damage;
    GameManager gameManager;

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        rigid = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        // 데미지 설정
        if (skillNum == 0){
            // Example: AttackDamage 50, damageRatio 2 and magicPortal0 1 give 50 × 2 × 2 = 200.
            damage = gameManager.AttackDamage * damageRatio * (ExpManager.Instance.magicPortal0 + 1f);
        }
        else if(skillNum == 4){
            damage = gameManager.AttackDamage * damageRatio * (ExpManager.Instance.magicPortal4 + 1f);
        }
        
        Destroy(gameObject, 4f);
    }

    private void Update()
    {
        rigid.AddForce(Vector2.right * Time.deltaTime * moveSpeed, ForceMode2D.Force);
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll.CompareTag("Enemy"))
        {
            coll.GetComponent<Enemy>().TakeDamage(damage, false);
            coll.GetComponent<Enemy>().Knockback(knockPower);
        }
    }
}
