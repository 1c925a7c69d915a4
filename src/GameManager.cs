/*
 * Holds the scene-wide singleton set in Awake, which the other scripts reach through _instance.
 * Its coroutine spawns NumOfShip followers one at a time near a random child of this object and
 * registers each in followersobj, the list AICharacter scans for targets. Update mirrors the
 * leaders' counts into aifollower and playercolloer, and sorts orders topone by Counter.counts,
 * highest first, for the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager _instance;
    [SerializeField] private GameObject _prefabShips;

    public Transform[] Pos;
    public AICharacter[] aicharacter;
    public PlayerController playercontrol;
    public int[] aifollower;
    public int playercolloer;
    public int NumOfShip = 1000;
    public GameObject HeartObj;
    public List<Follower> followersobj = new List<Follower>();
    public List<GameObject> topone = new List<GameObject>();
    private float lasttime;
    public bool finish;
    private void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("SpawnFollower");
    }

    IEnumerator SpawnFollower()
    {
        for (int i = 0; i < NumOfShip; i++)
        {
            GameObject go = Instantiate(_prefabShips);
                followersobj.Add(go.GetComponent<Follower>());
                go.transform.position = transform.GetChild(Random.Range(0, transform.childCount)).position + new Vector3(Random.Range(-10f, 10f), 0f, Random.Range(-10f, 10f));
        
            // With 1000 followers at 0.03 s apiece, spawning takes at least about 30 seconds.
            yield return new WaitForSeconds(0.03f);
        }

        yield return null;
    }


    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < aicharacter.Length; i++)
        {
            // aifollower needs at least as many entries as aicharacter.
            aifollower[i] = aicharacter[i].Followercount;
        }

        playercolloer = playercontrol.Followercount;
    }

    public void sorts()
    {
        topone.Sort(new sort());
    }
    public class sort : IComparer<GameObject>
    {
        int IComparer<GameObject>.Compare(GameObject _objA, GameObject _objB)
        {

            int _weightA = _objA.GetComponent<Counter>().counts;
            int _weightB = _objB.GetComponent<Counter>().counts;
            // Comparing B to A reverses the order: counts 5 and 9 sort as 9, then 5.
            return _weightB.CompareTo(_weightA);

        }
    }

}
