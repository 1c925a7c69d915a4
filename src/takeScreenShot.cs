/*
 * Persists across scenes and saves a screenshot every 5 seconds and on the G key, after forcing a
 * 640 by 1136 window.
 */
using UnityEngine;

public class takeScreenShot : MonoBehaviour
{
    string resolution;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        InvokeRepeating("screenshot", 5, 5);
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            screenshot();
        }
    }

    public void screenshot()
    {
        Screen.SetResolution(640, 1136, false);
        resolution = "" + Screen.width + "X" + Screen.height;

        ScreenCapture.CaptureScreenshot("ScreenShot-" + resolution + "-" + PlayerPrefs.GetInt("number", 0) + ".png");
        // The counter in PlayerPrefs keeps file names unique across sessions.
        PlayerPrefs.SetInt("number", PlayerPrefs.GetInt("number", 0) + 1);
    }
}
