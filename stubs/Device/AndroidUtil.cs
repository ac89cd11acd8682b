// Stand-in for the Android bridge: there is no device to relaunch the app on, so RestartApp
// logs and quits.
using UnityEngine;

public class AndroidUtil
{
    public static readonly AndroidUtil Instance = new AndroidUtil();

    public void RestartApp(int delay)
    {
        Debug.Log("RestartApp(" + delay + "): quitting without relaunch");
        Application.Quit();
    }
}
