/*
 * Runs the match countdown and HUD. While time remains it shows the player's follower count, kills
 * and remaining seconds. In the frame the timer reaches zero, it sets GameManager.finish, which
 * halts AICharacter updates. It then swaps the HUD for the end panel, works out the player's rank
 * and result, and destroys every Follower. The top three leaderboard lines keep refreshing every
 * frame, even after the end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour
{
    public GameObject HUDUi;
    public GameObject DefeatUI;
    public Text PlayerKills;
    public float maxgameTime;

    public float CurrentTime;
    public int Playerrank;
    public Text TimeText;
    public Text followercoun;
    public GameObject WinText;
    public GameObject DefeatText;
    public GameObject PlayerCounters;
    /// <summary>
    /// Limits the end-of-match block to a single run.
    /// </summary>
    private bool complete;
    /// <summary>
    /// Number of AIs the player strictly outnumbers at the end.
    /// </summary>
    int checkno = 0;
    public Text PlayerRanks;
    public Text First;
    public Text Second;
    public Text Third;

    void Start()
    {
        CurrentTime = maxgameTime;
        HUDUi.SetActive(true);
        DefeatUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (CurrentTime > 0 && !complete)
        {
            followercoun.text = "跟随者:" + GameManager._instance.playercontrol.Followercount;
            PlayerKills.text = "消除:" + GameManager._instance.playercontrol.kills;
            CurrentTime -= Time.deltaTime;
            // Rounded to the nearest whole second: 12.6 shows as 13.
            TimeText.text = "时间:" + Mathf.RoundToInt(CurrentTime).ToString();

            if (CurrentTime <= 0)
            {
                GameManager._instance.finish = true;
                complete = true;
                DefeatUI.SetActive(true);
                SDK.OnShowAd(4);
                HUDUi.SetActive(false);
                for (int i = 0; i < GameManager._instance.aicharacter.Length; i++)
                {
                    if (GameManager._instance.playercontrol.Followercount > GameManager._instance.aicharacter[i].Followercount)
                    {                        
                        // A tie with an AI does not count toward checkno.
                        checkno++;
                    }
                }

                for (int i = 0; i < GameManager._instance.topone.Count; i++)
                {
                    // The rank is the index in topone plus one, taken from the order of the last
                    // sorts call, so index 0 shows as 1.
                    if (GameManager._instance.topone[i].GetComponent<Counter>().name1.Contains("Player"))
                    {
                        
                        PlayerRanks.text = "排行" + (i + 1);
                    }
                }
                // The player wins only by beating every AI; with no AIs, 0 >= 0 also counts as a
                // win. The winning case hides DefeatText, and the other case hides WinText.
                if (checkno >= GameManager._instance.aicharacter.Length)
                {
                    DefeatText.SetActive(false);
                }
                else
                {
                    WinText.SetActive(false);
                }
                PlayerKills.text = "消除" + GameManager._instance.playercontrol.kills;
                foreach (Follower f in FindObjectsOfType<Follower>())
                {
                    Destroy(f.gameObject);
                }
                for (int i = 0; i < GameManager._instance.aicharacter.Length; i++)
                {
                    if (GameManager._instance.playercontrol.Followercount > GameManager._instance.aicharacter[i].Followercount)
                    {
                    }
                }

            }
        }
       
        // Needs at least three entries in topone; each line shows the count, a dash, then the
        // object name.
        First.text = GameManager._instance.topone[0].GetComponent<Counter>().counts + "-" + GameManager._instance.topone[0].GetComponent<Counter>().name1;
        Second.text = GameManager._instance.topone[1].GetComponent<Counter>().counts + "-" + GameManager._instance.topone[1].GetComponent<Counter>().name1;
        Third.text = GameManager._instance.topone[2].GetComponent<Counter>().counts + "-" + GameManager._instance.topone[2].GetComponent<Counter>().name1;

    }

    public void Restart()
    {
        // Reloads the current scene by name, which resets every script's state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        SDK.OnShowAd(5);
    }
    public void Home()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
