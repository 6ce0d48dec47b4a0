/*
 * Each time this component is enabled, OnEnable gets the current Android activity from UnityPlayer
 * and calls its Java method Show.
 */
using UnityEngine;

public class NewOnEnaBle : MonoBehaviour
{
    private void OnEnable()
    {

        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("Show");
            }
        }
    }
}
