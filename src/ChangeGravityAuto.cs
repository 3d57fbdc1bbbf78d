/*
 * On start, sets the global physics gravity for every rigidbody to 3.5 downward.
 */
using UnityEngine;

public class ChangeGravityAuto : MonoBehaviour
{
    void Start()
    {
        Physics.gravity = new Vector3(0, -3.5f, 0);
    }
}
