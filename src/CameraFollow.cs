/*
 * Each frame, places this object at a fixed offset from the followed transform.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Vector3 myPos;
    public Transform myPlay;

    private void Update()
    {
        transform.position = myPlay.position + myPos;
    }
}
