/*
 * Drives a rival leader that collects followers. Every two seconds Update scans GameManager's
 * follower list for the nearest follower whose name still contains "Follower". It sends the
 * NavMeshAgent there and also slides this object toward it on the XZ plane, and once within one
 * unit it hands off to FindTarget. OnTriggerEnter recruits touched followers: it renames them
 * "Follows", gives each the next FollowerPosition slot and makes this object their leaderobj. It
 * takes the player's or another rival's followers only when this leader strictly has more.
 * Followercount sets the collider radius and indicator scale tiers, and above 100 it makes the
 * player the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class AICharacter : MonoBehaviour
{
    /// <summary>
    /// Scales the direct per-frame slide at the position update, which runs alongside the
    /// NavMeshAgent's own movement.
    /// </summary>
    public float movementSpeed;
    Transform thisTrans;
    CapsuleCollider thiscapsulecollider;

    /// <summary>
    /// It is incremented before it indexes FollowerPosition, so the n-th recruit takes slot n-1 and
    /// the list needs as many entries as the count can reach.
    /// </summary>
    public int Followercount;
    public Transform aimtarget;
    private UnityEngine.AI.NavMeshAgent navmesh;
    /// <summary>
    /// Set once Followercount passes 100 and never cleared here; from then on FindTarget does
    /// nothing.
    /// </summary>
    private bool followingplayer = false;

    /// <summary>
    /// Level time of the last scan; starting at 0, the first scan waits until two seconds after
    /// load.
    /// </summary>
    private float lasttime;
    public List<Transform> FollowerPosition = new List<Transform>();
    /// <summary>
    /// Added to Vector3.one for the indicator scale, so area 1 gives a scale of 2.
    /// </summary>
    private float area;
    private float targetRadius;
    /// <summary>
    /// startpos, endpos and direction lie on the XZ plane, with the Vector2 y standing for world z.
    /// </summary>
    private Vector2 startpos;
    private Vector2 endpos;
    private Vector2 direction;
    public GameObject IndicatorArea;
    public int aikill;
    public Color indicatorcolor;
    // Start is called before the first frame update
    void Start()
    {
        navmesh = GetComponent<UnityEngine.AI.NavMeshAgent>();
        thisTrans = transform;
        thiscapsulecollider = GetComponent<CapsuleCollider>();
    }

    /// <summary>
    /// Takes the first claimable follower that FindObjectsOfType returns, not the nearest; if none
    /// matches, aimtarget keeps its old value.
    /// </summary>
    private void FindTarget()
    {
        if (!followingplayer)
        {
            foreach (Follower f in FindObjectsOfType<Follower>())
            {
                if (f.name.Contains("Follower"))
                {
                    aimtarget = f.transform;
                    break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        if (GameManager._instance.finish)
        {
            return;
        }
        if (Time.timeSinceLevelLoad - lasttime > 2f)
        {
            float distance = Mathf.Infinity;
            float freeDistance = Mathf.Infinity;
            // Nearest follower of any owner, used only for the debug line.
            Follower follower = null;
            foreach (Follower f in GameManager._instance.followersobj)
            {
                float sqrDist = (f.transform.position - transform.position).sqrMagnitude;
                if (sqrDist < distance)
                {
                    distance = sqrDist;
                    follower = f;

                }
                // aimtarget is the nearest unclaimed follower; claimed ones are skipped.
                if (sqrDist < freeDistance && f.gameObject.name.Contains("Follower"))
                {
                    freeDistance = sqrDist;
                    aimtarget = f.transform;
                }
            }
            Debug.DrawLine(transform.position, follower.transform.position);
            lasttime = Time.timeSinceLevelLoad;
        }

        // Within one unit the target counts as reached and FindTarget picks again; otherwise the
        // agent is re-aimed every frame.
        if (aimtarget != null)
        { if (Vector3.Distance(transform.position, aimtarget.position) < 1f)
            {
                FindTarget();
            }
            else
            { navmesh.SetDestination(aimtarget.position); }
        }

        // This runs after the scan, so in a scan frame the player still replaces the
        // nearest-follower choice, but only while aimtarget is non-null.
        if (Followercount > 100)
        {
            followingplayer = true;

            if (aimtarget != null && GameManager._instance.playercontrol.gameObject.activeInHierarchy)
            {
                aimtarget = GameManager._instance.playercontrol.transform;
            }
        }
        // Moves by the direction computed on the previous frame and recomputes it afterwards; with
        // no aimtarget, endpos keeps its last value.
        transform.position += new Vector3(direction.x, 0, direction.y) * Time.deltaTime * movementSpeed;
        startpos = new Vector2(transform.position.x, transform.position.z);
        if (aimtarget != null)
        {
            endpos = new Vector2(aimtarget.position.x, aimtarget.position.z);
        }

        direction = (endpos - startpos).normalized;
        //朝向目的地
        transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y));

        // The radius eases toward targetRadius at a factor of deltaTime*5, about 8% per frame at 60
        // fps.
        thiscapsulecollider.radius = Mathf.Lerp(thiscapsulecollider.radius, targetRadius, Time.deltaTime * 5f);

        // Uses the area of the previous frame's tier, because the tiers are set below; the lerp
        // above likewise trails targetRadius by a frame.
        IndicatorArea.transform.localScale = Vector3.one + new Vector3(area, area, area);

        // Tiers by count: 30 gives radius 2 and scale 2, and 300 gives radius 6 and scale 5; from
        // 960 upward, the last tier's values stay.
        if (Followercount < 48)
        {
            targetRadius = 2;
            area = 1;
        }
        else if (Followercount < 288)
        {
            targetRadius = 4;
            area = 2.5f;
        }
        else if (Followercount < 528)
        {
            targetRadius = 6;
            area = 4f;
        }
        else if (Followercount < 960)
        {
            targetRadius = 8;
            area = 5f;
        }
    }

    void OnTriggerEnter(Collider incoming)
    {
        if (incoming.name.Contains("Follower"))
        {
            // After this rename, the Follow check below also matches in the same call, with
            // leaderobj already this object.
            incoming.name = "Follows";
            Followercount++;
            // Only this branch re-sorts the leaderboard.
            GameManager._instance.sorts();
            incoming.GetComponent<Follower>().isfollowing = true;
            incoming.GetComponent<Follower>().Target = FollowerPosition[Followercount - 1];
            incoming.GetComponent<Follower>().leaderobj = gameObject;
            incoming.GetComponent<Follower>().Heart.SetActive(true);
            incoming.GetComponent<Follower>().thisMeshrenderer.material = transform.GetChild(0).GetComponent<MeshRenderer>().material;
            Debug.Log("+++++++++++++++++++++++");
        }

        // Matches the player's followers ("Follow") and the rivals' ("Follows").
        if (incoming.name.Contains("Follow"))
        {
            // A tie leaves the follower with the player. The player's count drops, and at zero or
            // below the player object is deactivated. leaderobj is reassigned last because the
            // lines before reach the old leader through it.
            if (incoming.GetComponent<Follower>().leaderobj.name.Contains("Player"))
            {
                if (Followercount > FindObjectOfType<PlayerController>().Followercount)
                {
                    
                    incoming.name = "Follows";
                    Followercount++;
                    incoming.GetComponent<Follower>().isfollowing = true;
                    incoming.GetComponent<Follower>().Target = FollowerPosition[Followercount - 1];
                    incoming.GetComponent<Follower>().leaderobj.GetComponent<PlayerController>().Followercount--;
                    incoming.GetComponent<Follower>().thisMeshrenderer.material = transform.GetChild(0).GetComponent<MeshRenderer>().material;

                    if (incoming.GetComponent<Follower>().leaderobj.GetComponent<PlayerController>().Followercount <= 0)
                    {
                        incoming.GetComponent<Follower>().leaderobj.GetComponent<PlayerController>().gameObject.SetActive(false);

                    }
                    incoming.GetComponent<Follower>().leaderobj = gameObject;
                }
            }
            // Same rule for a rival AI, and aikill counts each rival this leader drains to zero.
            // If leaderobj now points to this object and its name matches, the strict comparison
            // with its own count fails, so nothing repeats.
            if (incoming.GetComponent<Follower>().leaderobj.name.Contains("AiCharacter"))
            {
                if (Followercount > incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount)
                {
                    
                    incoming.name = "Follows";
                    Followercount++;
                    incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount--;
                    incoming.GetComponent<Follower>().isfollowing = true;
                    incoming.GetComponent<Follower>().Target = FollowerPosition[Followercount - 1];
                    incoming.GetComponent<Follower>().thisMeshrenderer.material = transform.GetChild(0).GetComponent<MeshRenderer>().material;

                    if (incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().Followercount <= 0)
                    {
                        incoming.GetComponent<Follower>().leaderobj.GetComponent<AICharacter>().gameObject.SetActive(false);
                        aikill++;
                    }
                    incoming.GetComponent<Follower>().leaderobj = gameObject;
                }
            }
        }
    }
}
