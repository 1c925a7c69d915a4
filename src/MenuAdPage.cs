/*
 * A panel that registers itself as the static instance and hides itself on Awake; Openad opens url
 * with the system handler and Close hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAdPage : MonoBehaviour
{
    public Image MenuAdImg;
    public GameObject CloseBtn;

    public static MenuAdPage instance;

    public bool portraitloaded;
    public bool iconLoaded;
    public bool LandscapeLoaded;

    private string url;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void Openad()
    {
        Application.OpenURL(url);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
