/*
 * Walks Ahri right every frame at a speed scaled by ExpManager's movement bonus, until GameManager
 * reports her dead. Dash and knockback run as coroutines on top of that walk: the dash adds speed
 * while GameManager.isR holds, and knockback pushes her left for knockbackTime, skipped during R
 * and reduced by knockback resistance.
 */
using System.Collections;
using UnityEngine;

public class AhriController : MonoBehaviour
{
    public float moveSpeed = 2f;
    public float dashSpeed = 6f;
    public float knockbackTime = 0.1f;

    private GameManager gameManager;

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void Update()
    {
        if (gameManager.ahriDie) return;
        transform.Translate(Vector3.right * moveSpeed * (1 + ExpManager.Instance.increaseMovespeed) * Time.deltaTime);
    }

    public void DashForward()
    {
        StartCoroutine(Dash());
    }

    IEnumerator Dash()
    {
        while (gameManager.isR)
        {
            transform.Translate(Vector3.right * dashSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public void Knockback(float power)
    {
        if (gameManager.isR) return;
        // For example, power 10 with reduceKnockback 0.3 pushes her left at 7 units per second.
        StartCoroutine(KnockbackMove(power * (1 - ExpManager.Instance.reduceKnockback)));
    }

    IEnumerator KnockbackMove(float power)
    {
        float timer = 0;
        while (timer < knockbackTime)
        {
            transform.Translate(Vector3.left * power * Time.deltaTime);
            timer += Time.deltaTime;
            yield return null;
        }
    }
}
