/*
 * Copies the target's position after all Update calls each frame.
 */
using UnityEngine;

public class spawner : MonoBehaviour
{

    public Transform target;

    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
        transform.position = target.position;
    }
}
