/*
 * A portal skill projectile, tilted 45 degrees and pushed right every frame, that deals damage
 * from the GameManager's ability power and the matching ExpManager portal level. Start picks the
 * damage by skillNum, 1 or 3; any other number leaves it at 0. Skill 1 explodes and is destroyed
 * on its first enemy or floor contact, while skill 3 damages enemies it passes and explodes on the
 * floor. Every copy is destroyed after 4 s at the latest.
 */
using UnityEngine;

public class DownDirectionSkill : MonoBehaviour
{
    Rigidbody2D rigid;

    public Vector3 rightForce = new Vector3(10, 0, 0);
    public int skillNum;
    public double damageRatio;
    double damage;
    GameManager gameManager;

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        rigid = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        transform.Rotate(new Vector3(0, 0, 45f));

        // 데미지 설정
        if(skillNum == 1){
            // Example: AbilityPower 100, damageRatio 1.5 and magicPortal1 2 give 100 × 1.5 × 3 =
            // 450; level 0 still gives the base damage.
            damage = gameManager.AbilityPower * damageRatio * (ExpManager.Instance.magicPortal1 + 1f);
        }
        else if(skillNum == 3)
        {
            damage = gameManager.AbilityPower * damageRatio * (ExpManager.Instance.magicPortal3 + 1f);
        }
        Destroy(gameObject, 4f);
    }

    private void Update()
    {
        // Multiplying by deltaTime scales the push to the frame's length.
        rigid.AddForce(rightForce * Time.deltaTime, ForceMode2D.Force);
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Enemy"))
        {
            coll.GetComponent<Enemy>().TakeDamage(damage, false);
            if (skillNum == 1)
            {
                // 폭발 효과
                gameManager.ActiveExplosionEffect(gameObject.transform.position, 0);
                // 폭탄 파괴
                Destroy(gameObject);
            }
        }
        if (coll.CompareTag("Floor"))
        {
            // Plays on every floor contact, whatever the skillNum.
            SoundManager.Instance.MinionShootSound();

            if (skillNum == 3)
            {
                gameManager.ActiveExplosionEffect(gameObject.transform.position, 1);
                // The short delay keeps the object alive briefly after the explosion effect
                // starts.
                Destroy(gameObject, 0.03f);
            }
            else if (skillNum == 1)
            {
                // 폭발 효과
                gameManager.ActiveExplosionEffect(gameObject.transform.position, 0);
                // 폭탄 파괴
                Destroy(gameObject);
            }
        }
    }
}
