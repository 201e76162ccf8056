/*
 * Asks the GameManager to apply the reward, then hides this object.
 */
using UnityEngine;

public class RewardAnimController : MonoBehaviour
{
    public void AnimationEnd()
    {
        GameObject.Find("GameManager").SendMessage("ApplyReward");
        gameObject.SetActive(false);
    }
}
