/*
 * Shows the menu and requests ad 1 on start; the play button swaps in the loading panel and loads
 * the Game scene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public GameObject Menu;
    public GameObject Loading;

    private void Start()
    {
        Menu.SetActive(true);
        Loading.SetActive(false);
        SDK.OnShowAd(1);
    }
    public void PlayButton()
    {
        Loading.SetActive(true);
        Menu.SetActive(false);

        SceneManager.LoadSceneAsync("Game");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Opens a fixed web page externally.
    /// </summary>
    public void Pr()
    {
        Application.OpenURL("https://games-studio.example");
    }
}
