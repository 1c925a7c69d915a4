/*
 * Static wrappers that forward game requests to static methods reached through the current Android
 * activity. Each call first refreshes the activity reference with GetSdk, then invokes the Java
 * side only when running on Android, logging any exception instead of throwing it.
 */
using UnityEngine;

public class SDK : MonoBehaviour {

    private static AndroidJavaClass unityClass;
    private static AndroidJavaObject currActivity;

    public static SDK sdk = null;
    public static bool IsPause;


    public static void QuiteGame()
    {
        Debug.Log("dev---------ExitGame");

        GetSdk();

        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // On other platforms nothing happens beyond the log line.
                currActivity.CallStatic("QuiteGame");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

   public static void  OnShowAd(int adIndex)
    {
        GetSdk();
        Debug.Log("dev----------showAd "+adIndex);
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
              
                // The index is handed to the activity unchanged.
                currActivity.CallStatic("OnShowAd", adIndex);

            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

   
    public static void OnShowToast()
    {
        GetSdk();
        Debug.Log("dev----------showAd ");
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {

                currActivity.CallStatic("OnShowToast");

            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// Looks up UnityPlayer.currentActivity again on every call; the other methods depend on
    /// currActivity being set here.
    /// </summary>
    public static void GetSdk()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// Returns the activity's answer on Android, true on any other platform, and false when the
    /// Android call throws.
    /// </summary>
    public static bool GetAdFlag(int index)
    {
        GetSdk();
        Debug.Log("dev----------GetAdFlag " + index);
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                return currActivity.CallStatic<bool>("GetAdFlag", index);


            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
        else
        {
            return true;
        }
        return false;

    }

}
