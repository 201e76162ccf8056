/*
 * Keeps the rig at the horizontal offset from Ahri it had at Start, with y and z fixed, until
 * gameEnd is set.
 */
using UnityEngine;

public class CameraRigController : MonoBehaviour
{
    public bool gameEnd = false;

    private Transform ahriTransform;
    private float offsetX;

    private void Start()
    {
        ahriTransform = GameObject.Find("Ahri").transform;
        offsetX = transform.position.x - ahriTransform.position.x;
    }

    private void LateUpdate()
    {
        if (gameEnd) return;
        transform.position = new Vector3(ahriTransform.position.x + offsetX, transform.position.y, transform.position.z);
    }
}
