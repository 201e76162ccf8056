/*
 * Each time it is enabled, pushes the gold object up and right with a random force. After 1.5 s it
 * switches to the Item layer and polls its distance to Ahri. Once close, it shrinks, then resets
 * its layer and scale and deactivates so it can be enabled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldController : MonoBehaviour
{
    Rigidbody2D rigid;
    Transform ahriTransform;

    public float force = 2f;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        ahriTransform = GameObject.Find("Ahri").GetComponent<Transform>();
    }

    private void OnEnable()
    {
        rigid.AddForce(new Vector3(Random.Range(0.2f * force, 2f * force), Random.Range(0.5f * force, force), 0));
        Invoke("ChangeLayer", 1.5f);
    }

    void ChangeLayer()
    {
        gameObject.layer = LayerMask.NameToLayer("Item");
        StartCoroutine(GetGold());
    }

    IEnumerator GetGold()
    {
        // Polls every 0.1 s. A squared distance of 0.2 means about 0.45 units apart.
        while (Vector3.SqrMagnitude(gameObject.transform.position - ahriTransform.position) > 0.2f) {
            yield return new WaitForSeconds(0.1f);
        }
        
        while (transform.localScale.x > 0.1f) {
            transform.localScale -= Vector3.one * Time.deltaTime * 2f;
            yield return null;
        }
        gameObject.layer = LayerMask.NameToLayer("Water");
        // Scale is restored before deactivating so the next enable starts at full size.
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}
