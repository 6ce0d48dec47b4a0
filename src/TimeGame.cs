/*
 * Persists across scene loads and, every 30 seconds of game time, freezes time and shows Puse;
 * OKButton swaps Puse for RemoveGame and calls the activity's ShowYS, and RemoveGameButton hides
 * RemoveGame and restores time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeGame : MonoBehaviour
{
    public float time;
    public GameObject Puse;
    public GameObject RemoveGame;
    public float currentTime;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        time = Time.time;
    }

    void FixedUpdate()
    {
        
        currentTime = Time.time;

        // Time.time stops advancing while timeScale is 0, so the 30-second count only runs while
        // unpaused, starting from the reset below.
        if (Time.time - time >= 30)
        {
            time = Time.time;
            Time.timeScale = 0;
            Puse.gameObject.SetActive(true);

        }

        
    }

    public void OKButton()
    {
        Puse.gameObject.SetActive(false);
        RemoveGame.SetActive(true);
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("ShowYS");
            }
        }

    }

    public void RemoveGameButton()
    {
        RemoveGame.SetActive(false);
        Time.timeScale = 1;
    }
}
