// Stand-in for the EasyTween UI asset (not its code): a panel with an open and a closed state that
// OpenCloseObjectAnimation turns into the other one over GetAnimationDuration() seconds. It only keeps
// the state and the timer (nothing is drawn, no object is activated or deactivated); the scene may attach
// animationEnded, run with the state reached (true = opened), as the inspector's end-of-animation event.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public float duration = 0.3f;
    public System.Action<bool> animationEnded;

    private bool opened;
    private bool unscaledTime;
    private bool animating;
    private float timeLeft;

    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        animating = true;
        timeLeft = GetAnimationDuration();
    }

    public void ChangeSetState(bool opened)
    {
        this.opened = opened;
    }

    public void SetUnscaledTimeAnimation(bool unscaled)
    {
        unscaledTime = unscaled;
    }

    public float GetAnimationDuration()
    {
        return duration;
    }

    void Update()
    {
        if (!animating)
            return;
        timeLeft -= unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (timeLeft > 0f)
            return;
        animating = false;
        if (animationEnded != null)
            animationEnded(opened);
    }
}
