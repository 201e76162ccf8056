/*
 * On each frame with touches, casts every touch position into the 2D world, records the object it
 * lands on, and sends that object an OnTouchDown message, with the hit point as argument, when the
 * touch has just begun.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchInput : MonoBehaviour {

    /// <summary>
    /// Only colliders on these layers can receive touches.
    /// </summary>
    public LayerMask touchInputMask;

    private List<GameObject> touchList = new List<GameObject>();
    private GameObject[] touchesOld;
    private RaycastHit2D hit;

    private void Update() {

        if (Input.touchCount > 0)
        {
            // Rebuilt only on frames that have touches; on frames without touches the previous
            // contents remain.
            touchList.Clear();

            foreach (Touch touch in Input.touches)
            {
                Vector2 touchPos = Camera.main.ScreenToWorldPoint(touch.position);
                Ray2D ray = new Ray2D(touchPos, Vector2.zero);
                // With a zero direction the raycast acts as a point test, returning a collider
                // that contains the touch position.
                hit = Physics2D.Raycast(ray.origin, ray.direction, 20f, touchInputMask);

                if (hit.collider != null)
                {
                    GameObject recepient = hit.transform.gameObject;

                    touchList.Add(recepient);

                    // Held or moving touches are still added to touchList but send no message;
                    // DontRequireReceiver lets objects without OnTouchDown ignore the call.
                    if (touch.phase == TouchPhase.Began)
                    {
                        recepient.SendMessage("OnTouchDown", hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
