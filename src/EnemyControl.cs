/*
 * Holds inspector-set movement, follower count and component references; it defines no behaviour
 * of its own.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    public float movementSpeed;
    public int follower;
    public Transform thisTrans;
    public CapsuleCollider thisCollider;
    public Transform targetPosition;
    public Rigidbody thiRigidbody;
}
