/*
 * Slides a follower toward its assigned Target at 10 units per second while copying its leader's
 * rotation. It also fires the "jump" trigger on the first child's Animator about every three
 * seconds. AICharacter sets Target and leaderobj together, which the rotation line relies on.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{

    public float speed;
    public bool isfollowing;
    public Transform Target;
    public MeshRenderer thisMeshrenderer;
    public UnityEngine.AI.NavMeshAgent thisNavmeshAgent;
    public GameObject leaderobj;
    public bool done;
    public Vector3 newpos;
    public GameObject Heart;
    private float lasttime;
    // Start is called before the first frame update
    void Start()
    {
        isfollowing = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (Target != null)
        {
            transform.position = Vector3.MoveTowards(transform.position, Target.position, Time.deltaTime * 10f);
            transform.localRotation = leaderobj.transform.rotation;
        }

        if (Time.timeSinceLevelLoad - lasttime > 3f)
        {
            transform.GetChild(0).GetComponent<Animator>().SetTrigger("jump");
            lasttime = Time.timeSinceLevelLoad;
        }
    }

}
