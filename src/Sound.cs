/*
 * Toggles a static music flag on click and, every frame, shows the mute object while music is
 * allowed and the playing object otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class sound : MonoBehaviour
{
    public static bool canPlayMusic=true;
    public GameObject playIng;
    public GameObject mute;
    void Start()
    {

    }
    void Update()
    {
        if(canPlayMusic)
        {
            mute.SetActive(true);
            playIng.SetActive(false);
        }
        else
        {
            mute.SetActive(false);
            playIng.SetActive(true);
        }
    }
    public void click()
    {
        canPlayMusic=!canPlayMusic;
    }
    

}
