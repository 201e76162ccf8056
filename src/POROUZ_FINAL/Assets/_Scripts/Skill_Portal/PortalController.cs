/*
 * When touched, the portal spawns one of the GameManager's portal skills at random and removes
 * itself.
 */
using UnityEngine;

public class PortalController : MonoBehaviour
{
    GameManager gameManager;

    private void Awake()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void OnTouchDown()
    {
        // The int Random.Range excludes its max, so any index of portalSkill can come out.
        int randomNum = Random.Range(0, gameManager.portalSkill.Length);
        gameManager.SpawnPortalSkill(randomNum);
        Destroy(gameObject);
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
