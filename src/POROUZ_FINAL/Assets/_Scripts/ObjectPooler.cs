/*
 * Keeps lists of inactive coin, foxfire, damage text, farm coin and farm gold text objects,
 * reached through the static current instance set in Awake. Start builds only the pools for the
 * active scene: "stage" gets coin, foxfire and damage text, and "farm" gets farm coin and farm
 * gold text, so each getter assumes its pool was built for the current scene. An object counts as
 * free while activeInHierarchy is false. Callers activate what they get, and a pooled object
 * returns to its pool when it is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Overwritten by every Awake, so with several poolers the last one to wake is the one other
    /// scripts reach.
    /// </summary>
    public static ObjectPooler current;

    [Header("Coin")]
    public GameObject coin;
    List<GameObject> coinPooledObjects;
    /// <summary>
    /// Starting size only; the list can grow past this when willGrow is true.
    /// </summary>
    public int coinPooledAmount = 20;

    [Header("FarmCoin")]
    public GameObject farmCoin;
    List<GameObject> farmCoinPooledObjects;
    public int farmCoinPooledAmount = 20;

    [Header("Foxfire")]
    public GameObject foxfire;
    List<GameObject> foxfirePooledObjects;
    public int foxfirePooledAmount = 5;

    [Header("DamageText")]
    public GameObject damageText;
    List<GameObject> textPooledObjects;
    public int textPooledAmount = 10;

    [Header("FarmGoldText")]
    public GameObject farmGoldText;
    List<GameObject> farmGoldTextPooledObjects;
    public int farmGoldTextPooledAmount = 10;

    /// <summary>
    /// Every pooled text object is parented here, both in Start and when a text pool grows.
    /// </summary>
    public Transform textCanvas;

    /// <summary>
    /// When a getter finds no inactive object, true makes it instantiate and keep one more; false
    /// makes it return null.
    /// </summary>
    public bool willGrow = true;

    private void Awake()
    {
        current = this;
    }

    private void Start()
    {
        // The scene name alone decides which pools exist; any other scene builds none.
        if (SceneManager.GetActiveScene().name == "stage")
        {
            coinPooledObjects = new List<GameObject>();
            for (int i = 0; i < coinPooledAmount; i++)
            {
                GameObject obj = Instantiate(coin);
                // Created inactive so the getters treat it as free.
                obj.SetActive(false);
                coinPooledObjects.Add(obj);
            }

            foxfirePooledObjects = new List<GameObject>();
            for (int i = 0; i < foxfirePooledAmount; i++)
            {
                GameObject obj = Instantiate(foxfire);
                obj.SetActive(false);
                foxfirePooledObjects.Add(obj);
            }

            textPooledObjects = new List<GameObject>();
            for (int i = 0; i < textPooledAmount; i++)
            {
                GameObject obj = Instantiate(damageText);
                // SetParent keeps the world position by default, so the text keeps its world
                // position when it moves under the canvas.
                obj.transform.SetParent(textCanvas);
                obj.SetActive(false);
                textPooledObjects.Add(obj);
            }
        }
        else if (SceneManager.GetActiveScene().name == "farm")
        {
            farmCoinPooledObjects = new List<GameObject>();
            for (int i = 0; i < farmCoinPooledAmount; i++)
            {
                GameObject obj = Instantiate(farmCoin);
                obj.SetActive(false);
                farmCoinPooledObjects.Add(obj);
            }

            farmGoldTextPooledObjects = new List<GameObject>();
            for (int i = 0; i < farmGoldTextPooledAmount; i++)
            {
                GameObject obj = Instantiate(farmGoldText);
                obj.transform.SetParent(textCanvas);
                obj.SetActive(false);
                farmGoldTextPooledObjects.Add(obj);
            }
        }
    }

    /// <summary>
    /// Scans in list order and returns the first inactive coin without activating it, so two calls
    /// made before the caller activates the first result return the same object.
    /// </summary>
    public GameObject GetPooledCoin()
    {
        // 오브젝트 풀에서 비활성화 상태인 것을 가져옴
        for (int i = 0; i < coinPooledObjects.Count; i++)
        {
            if (!coinPooledObjects[i].activeInHierarchy)
            {
                return coinPooledObjects[i];
            }
        }
        if (willGrow)
        {
            // Unlike the coins made in Start, this one is not deactivated here. With all 20 coins
            // active, it is appended as the 21st entry.
            GameObject obj = Instantiate(coin);
            coinPooledObjects.Add(obj);
            return obj;
        }
        // Reached only when willGrow is false and every pooled coin is active.
        return null;
    }

    /// <summary>
    /// Same scan-then-grow steps as GetPooledCoin, applied to the farm coin list built only in the
    /// "farm" scene.
    /// </summary>
    public GameObject GetPooledFarmCoin()
    {
        // 오브젝트 풀에서 비활성화 상태인 것을 가져옴
        for (int i = 0; i < farmCoinPooledObjects.Count; i++)
        {
            if (!farmCoinPooledObjects[i].activeInHierarchy)
            {
                return farmCoinPooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(farmCoin);
            farmCoinPooledObjects.Add(obj);
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Foxfire pool, built only in the "stage" scene, with the same first-inactive rule.
    /// </summary>
    public GameObject GetPooledFoxfire()
    {
        for (int i = 0; i < foxfirePooledObjects.Count; i++)
        {
            if (!foxfirePooledObjects[i].activeInHierarchy)
            {
                return foxfirePooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(foxfire);
            foxfirePooledObjects.Add(obj);
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Damage text pool, built only in the "stage" scene, with the same first-inactive rule.
    /// </summary>
    public GameObject GetPooledText()
    {
        for (int i = 0; i < textPooledObjects.Count; i++)
        {
            if (!textPooledObjects[i].activeInHierarchy)
            {
                return textPooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(damageText);
            // Grown text objects get the same canvas parent as the ones made in Start.
            obj.transform.SetParent(textCanvas);
            textPooledObjects.Add(obj);
            return obj;
        }
        return null;
    }

    /// <summary>
    /// Farm gold text pool, built only in the "farm" scene, with the same first-inactive rule.
    /// </summary>
    public GameObject GetPooledFarmGoldText()
    {
        for (int i = 0; i < farmGoldTextPooledObjects.Count; i++)
        {
            if (!farmGoldTextPooledObjects[i].activeInHierarchy)
            {
                return farmGoldTextPooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(farmGoldText);
            obj.transform.SetParent(textCanvas);
            farmGoldTextPooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
