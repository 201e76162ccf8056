// Stand-in for the EasyTween UI asset (not its code): a panel with an open and a closed state;
// OpenCloseObjectAnimation turns it into the other state over GetAnimationDuration() seconds (scaled
// time, or unscaled after SetUnscaledTimeAnimation(true)). Nothing is drawn or moved and no object is
// activated or deactivated. The scene may attach animationEnded, the inspector's end-of-animation event,
// run with the state reached (true = opened).
using System;
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public float duration = 0.3f;
    public Action<bool> animationEnded;

    bool opened;
    bool unscaledTime;
    bool animating;
    float timeLeft;

    public void OpenCloseObjectAnimation()
    {
        opened = !opened;
        animating = true;
        timeLeft = GetAnimationDuration();
    }

    public void ChangeSetState(bool opened) => this.opened = opened;
    public void SetUnscaledTimeAnimation(bool unscaled) => unscaledTime = unscaled;
    public float GetAnimationDuration() => duration;

    void Update()
    {
        if (!animating)
            return;
        timeLeft -= unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (timeLeft > 0f)
            return;
        animating = false;
        animationEnded?.Invoke(opened);
    }
}
