/*
 * Steers the player by drag, grows its collider and indicator with the follower count, and
 * captures followers on contact. Update moves along the last drag direction, eases the collider
 * radius and picks a size tier that also clamps position to the arena. OnTriggerEnter recruits
 * free followers and takes followers from AI leaders that have fewer, giving each the next
 * FollowerPosition slot. Follower state lives in object names, and both methods stop once
 * GameManager reports finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    public GameObject xinshou;

    [Header("Movements setting")]
    public float movementSpeed;
   
    private Transform thisTrans;
    private CapsuleCollider thiscapsulecollider;

    [Header("Settings")]
    public int Followercount;


    [HideInInspector]
    public static Transform playertrans;

    private int isfirsttime;
    
    public List<Transform> FollowerPosition = new List<Transform>();

    private float area;
    public float[] ScaleSize;
    private float targetRadius;

    private Vector2 startpos = Vector2.zero;
    private Vector2 endpos = Vector2.zero;
    /// <summary>
    /// Normalized drag vector; it is not cleared on release, so the player keeps moving the last
    /// way it was steered.
    /// </summary>
    private Vector2 direction;

    public GameObject IndicatorArea;
    public int kills = 0;
    private void show()
    {
        xinshou.SetActive(true);
    }
    private void hidd()
    {
        xinshou.SetActive(false);
    }
    private void Start()
    {
        thisTrans = transform;
        playertrans = thisTrans;
        thiscapsulecollider = GetComponent<CapsuleCollider>();
        isfirsttime = PlayerPrefs.GetInt("isfirsttime");
    }

    void Update()
    {
        if(GameManager._instance.finish)
        {
            return;
        }

        // Speed does not depend on drag length because direction is normalized; screen x maps to
        // world x and screen y to world z.
        transform.position += new Vector3(direction.x, 0, direction.y) * Time.deltaTime * movementSpeed;

        if (Input.GetMouseButtonDown(0))
        {
            startpos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            endpos = Input.mousePosition;
            // Example: press at (100, 100) and drag to (100, 200) gives (0, 1), moving the player
            // toward positive z; a pointer back on the start point gives a zero vector and stops
            // it.
            direction = (endpos - startpos).normalized;
        }
        if (Input.GetMouseButtonUp(0))
        {
            startpos = Vector2.zero;
            endpos = Vector2.zero;
        }

        transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y));

        // The collider radius eases toward targetRadius at rate 5 per second instead of jumping when
        // the tier changes.
        thiscapsulecollider.radius = Mathf.Lerp(thiscapsulecollider.radius, targetRadius, Time.deltaTime * 5);
        IndicatorArea.transform.localScale = Vector3.one + new Vector3(area,area,area);

        // Tiers by follower count set collider radius targetRadius, indicator scale 1 + area and
        // arena bounds. Example: 300 followers gives targetRadius 6, scale 5 and bounds of plus or
        // minus 68. At 960 or more no branch runs, so targetRadius, area and bounds stop updating.
        if (Followercount < 48)
        {
            targetRadius = 2;
            area = 1f;
           transform.position = new Vector3(Mathf.Clamp(transform.position.x, -72, 72), transform.position.y, Mathf.Clamp(transform.position.z, -72, 72));
        }
        else if (Followercount < 288)
        {
            targetRadius = 4;
            area = 2.5f;
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -70, 70), transform.position.y, Mathf.Clamp(transform.position.z, -70, 70));
        }
        else if (Followercount < 528)
        {
            targetRadius = 6;
            area = 4f;
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -68, 68), transform.position.y, Mathf.Clamp(transform.position.z, -68, 68));
        }
        else if (Followercount < 960)
        {
            targetRadius = 8;
            area = 5f;
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -66, 66), transform.position.y, Mathf.Clamp(transform.position.z, -66, 66));
        }
    }
    private void OnTriggerEnter(Collider incoming)
    {
        if (GameManager._instance.finish)
        {
            return;
        }
        // A name containing Follower marks an unclaimed follower; renaming it to Follow stops it
        // from matching either branch on later contacts.
        if (incoming.name.Contains("Follower"))
        {
            incoming.name = "Follow";
            Followercount++;
            GameManager._instance.sorts();
            incoming.GetComponent<Follower>().isfollowing = true;
            // Followercount was just incremented, so the nth capture takes FollowerPosition slot n
            // minus 1, starting at 0.
            incoming.GetComponent<Follower>().Target = FollowerPosition[Followercount- 1];
            incoming.GetComponent<Follower>().leaderobj = gameObject;
            incoming.GetComponent<Follower>().Heart.SetActive(true);
            incoming.GetComponent<Follower>().thisMeshrenderer.material = transform.GetChild(0).GetComponent<MeshRenderer>().material;
            Debug.Log("+++++++++++++++++++++++");
        }
        if(incoming.name.Contains("Follows"))
        {
            // A follower named Follows belongs to an AI leader and is taken only when the player
            // has strictly more followers; with 10 against 10 nothing happens, with 11 against 10
            // the counts become 12 and 9.
            if (Followercount > incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount)
            {
                incoming.name = "Follow";
                Followercount++;
                incoming.GetComponent<Follower>().isfollowing = true;
                incoming.GetComponent<Follower>().Target = FollowerPosition[Followercount - 1];
                incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount--;
                incoming.GetComponent<Follower>().thisMeshrenderer.material = transform.GetChild(0).GetComponent<MeshRenderer>().material;
                incoming.GetComponent<Follower>().Heart.SetActive(true);
                // A leader left with no followers is deactivated, counted as a kill and marked by
                // a new HeartObj instance at its position.
                if (incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount<= 0)
                {
                   incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().gameObject.SetActive(false);
                    kills++;
                    GameObject obj = Instantiate(GameManager._instance.HeartObj);
                    obj.transform.position = incoming.GetComponent<Follower>().leaderobj.transform.position;
                }
                // Reassigned last because the checks above still read the previous leader through
                // leaderobj.
                incoming.GetComponent<Follower>().leaderobj = gameObject;
            }
        }
   
    }
}
