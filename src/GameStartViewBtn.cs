/*
 * Runs the title screen: Start opens the start view and wires the start and more buttons. Start
 * then calls the Android activity's ShoW method, swaps the start view for the garage view and
 * shows the first car model. More only calls ShowMore on the activity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStartViewBtn : MonoBehaviour
{
    private Button startBtn;
    private GameObject car;
    private Button moreBtn;
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find returns only active objects, so the buttons and model point looked up
        // below must be active when Start runs.
        Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.GameStartView);

        startBtn = GameObject.Find("GameStart_Btn").GetComponent<Button>();
        startBtn.onClick.AddListener(StartBtn);
        car = GameObject.Find("CarModelPoint");
        moreBtn = GameObject.Find("MoreBtn").GetComponent<Button>();
        moreBtn.onClick.AddListener(MoreBtn);
    }

    public void StartBtn()
    {
        // Reaches the running Android activity through UnityPlayer.currentActivity; the using
        // blocks dispose both Java references right after the call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ac = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ac.Call("ShoW");
            }
        }
        Singleton<UIMgr>.Instance.CloseView(UIMgr.ViewType.GameStartView);
        Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.GarageView);
        // Child 0 of the model point is made visible, which lines up with the garage selector's
        // index starting at 0.
        car.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void MoreBtn()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ac = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ac.Call("ShowMore");
            }
        }
        
    }
}
