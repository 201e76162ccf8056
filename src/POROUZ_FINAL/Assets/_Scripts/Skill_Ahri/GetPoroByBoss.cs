/*
 * Launches this object up and to the right with one impulse, then after a second stops it and
 * waits until it has reached Ahri's x position. It then shrinks on the Item layer, asks the
 * GameManager to show the result panel and deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetPoroByBoss : MonoBehaviour
{
    Rigidbody2D rigid;
    Transform ahriTransform;

    public float force = 3f;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        ahriTransform = GameObject.Find("Ahri").GetComponent<Transform>();
    }

    private void Start()
    {
        rigid.AddForce(new Vector3(force, force*1.2f, 0), ForceMode2D.Impulse);
        StartCoroutine(GotoAhri());
    }

    IEnumerator GotoAhri()
    {
        yield return new WaitForSeconds(1f);
        rigid.velocity = Vector2.zero;
        // Exits once the object is less than 0.2 units right of Ahri, or anywhere to Ahri's left.
        while (gameObject.transform.position.x - ahriTransform.position.x > 0.2f) {
            yield return null;
        }
        gameObject.layer = LayerMask.NameToLayer("Item");
        while (transform.localScale.x > 0.1f) {
            transform.localScale -= Vector3.one * Time.deltaTime * 2f;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("GameManager").SendMessage("ShowResultPanel");
        gameObject.SetActive(false);
    }
}
