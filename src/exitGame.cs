/*
 * On the first launch, tracked by the "isFirst" PlayerPrefs flag, it shows ga for three seconds
 * before closeTeach hides it; later launches skip the panel. Escape calls SDK.QuiteGame at any
 * time.
 */
using UnityEngine;

public class exitGame : MonoBehaviour
{
    public GameObject ga;
    void Start()
    {
        if(ga!=null)
        {
            if (PlayerPrefs.GetInt("isFirst", 0) == 0)
            { SDK.OnShowAd(2);
                ga.SetActive(true);
                PlayerPrefs.SetInt("isFirst", 1);
                // Saving at once keeps the flag even if the app closes before a normal save.
                PlayerPrefs.Save();
               
                Invoke("closeTeach", 3f);
            }
            else
            { SDK.OnShowAd(3); }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK.QuiteGame();
        }
    }

    void closeTeach()
    {
        ga.SetActive(false);
         SDK.OnShowAd(3); 
    }


}
