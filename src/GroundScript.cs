/*
 * Checks objects it stays in contact with for "Wall" in their name, but does nothing on a match.
 */
using UnityEngine;

public class GroundScript : MonoBehaviour
{
    void OnCollisionStay(Collision incoming)
    {
        if (incoming.collider.name.Contains("Wall"))
        {
        }
    }
}
