/*
 * ShowAD gets the current Android activity from UnityPlayer's static field and calls its Java
 * method ShoW with no arguments.
 */
using UnityEngine;

public class MYAD : MonoBehaviour
{
    public void ShowAD()
    {

        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShoW");
            }
        }
    }
}
