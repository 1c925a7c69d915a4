using UnityEngine;

public class camFollower : MonoBehaviour
{
    public Transform target;
    public Vector3 positionOffset;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs after all Update movement, so the camera uses this frame's target position.
    /// </summary>
    void LateUpdate()
    {
        transform.position = target.position + positionOffset;
    }
}
