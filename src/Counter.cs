/*
 * Copies its leader's Followercount and object name into counts and name1 every frame, which the
 * leaderboard sort and InGameUI read.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    public bool isplayer;
    public int counts;
    public string name1;
    void Update()
    {
        if (isplayer)
        {
            counts = GetComponent<PlayerController>().Followercount;
        }
        else
        {
            counts = GetComponent<AICharacter>().Followercount;
        }
        name1 = gameObject.name;
    }
}
