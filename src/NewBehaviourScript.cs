/*
 * Disables this component while its renderer is seen by no camera and enables it again once
 * visible.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    void OnBecameInvisible()
    {
        enabled = false;
    }
    void OnBecameVisible()
    {
        enabled = true;
    }
}
