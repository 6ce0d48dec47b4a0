/*
 * Drives the garage car picker, whose left and right buttons step a shared index through the
 * children of CarModelPoint, keeping one model visible. Start reads the saved drive distance from
 * PlayerPrefs once and fills only the mileage label. The other stat labels keep their scene values
 * until an arrow is pressed and Information runs. Play compares the index and stored mileage
 * against per-car thresholds. It then either opens the loading view or shows the locked-car panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GarageViewBtn : MonoBehaviour
{
    private Button L_Btn;
    private Button R_Btn;
    /// <summary>
    /// Static, so every instance shares the selection and it outlives scene reloads; Start never
    /// resets it.
    /// </summary>
    public static int index = 0;
    private Button play_Btn;
    private Text speedText;
    private Text waterText;
    private Text mileageText;
    private Text lockText;
    /// <summary>
    /// Overwritten in Start, so a value set in the inspector does not last; later changes to the
    /// saved distance are not seen until Start runs again.
    /// </summary>
    public float mileage;
    private GameObject car;

    /// <summary>
    /// Must be assigned in the inspector; play on a locked car calls SetActive on it.
    /// </summary>
    public GameObject NoLockCar;
    // Start is called before the first frame update
    void Start()
    {
        L_Btn = GameObject.Find("L_Btn").GetComponent<Button>();
        R_Btn = GameObject.Find("R_Btn").GetComponent<Button>();
        car = GameObject.Find("CarModelPoint");
        speedText = GameObject.Find("SpeedText").GetComponent<Text>();
        waterText = GameObject.Find("WaterText").GetComponent<Text>();
        mileageText = GameObject.Find("MileageText").GetComponent<Text>();
        lockText = GameObject.Find("LockText").GetComponent<Text>();
        play_Btn = GameObject.Find("Play_Btn").GetComponent<Button>();
        // Falls back to 0 when no distance has been saved yet.
        mileage = PlayerPrefs.GetFloat("DriveDistance",0);
        play_Btn.onClick.AddListener(OnClickPlayBtn);
        R_Btn.onClick.AddListener(RBtn);
        L_Btn.onClick.AddListener(LBtn);

        // F2 keeps two decimals, so a distance of 12.5 shows as "12.50".
        mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
    }



    public void LBtn()
    {
        // The upper bound also stops a stale static index beyond the children from moving. With
        // four children, index 2 becomes 1, hiding child 2 and showing child 1; at 0 nothing
        // changes.
        if (index > 0 && index <= car.transform.childCount - 1)
        {
            index--;
            car.transform.GetChild(index + 1).gameObject.SetActive(false);
            car.transform.GetChild(index).gameObject.SetActive(true);
        }
        // Runs even when the index did not move, so the labels are refreshed on every press.
        Information();
    }

    public void RBtn()
    {
        // With four children the last valid index is 3; at 3 the test 3 < 3 fails and the
        // selection stays put.
        if (index >= 0 && index < car.transform.childCount - 1)
        {
            index ++;
            car.transform.GetChild(index - 1).gameObject.SetActive(false);
            car.transform.GetChild(index).gameObject.SetActive(true);
        }
        Information();
    }

    /// <summary>
    /// Stats are hard-coded for indices 0 to 3. Any other index leaves the labels as they were.
    /// Each locked vehicle first gets the locked text, which is then overwritten once mileage reaches
    /// its threshold (30, 100, 200).
    /// </summary>
    public void Information()
    {
        // These are separate ifs rather than else-ifs, but index can match only one of them.
        if (index == 0)
        {
            speedText.text = "最高时速                      90M";
            waterText.text = "蓄水量                       1875L";
            mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
            lockText.text = "已解锁";
            // The same RGB, given as 0–255 values scaled to 0–1, marks the unlocked state for
            // every car.
            lockText.color = new Color(241/255f,174/255f,42/255f);
        }
        if (index == 1)
        {
            speedText.text = "最高时速                     100M";
            waterText.text = "蓄水量                       2100L";
            mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
            lockText.text = "未解锁,完成100KM里程解锁";
            lockText.color = Color.red;
            // Inside this block only the lock text and colour end up different; the speed, water
            // and mileage labels get the values already set above.
            if(mileage >= 30f)
            {
                speedText.text = "最高时速                     100M";
                waterText.text = "蓄水量                       2100L";
                mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
                lockText.text = "已解锁";
                lockText.color = new Color(241 / 255f, 174 / 255f, 42 / 255f);
            }
        }
        if (index == 2)
        {
            speedText.text = "最高时速                      90M";
            waterText.text = "蓄水量                       3000L";
            mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
            lockText.text = "未解锁,完成200KM里程解锁";
            lockText.color = Color.red;
            if (mileage >= 100f)
            {
                speedText.text = "最高时速                     90M";
                waterText.text = "蓄水量                       3000L";
                mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
                lockText.text = "已解锁";
                lockText.color = new Color(241 / 255f, 174 / 255f, 42 / 255f);
            }
        }
        if (index == 3)
        {
            speedText.text = "最高时速                      80M";
            waterText.text = "蓄水量                       2400L";
            mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
            lockText.text = "未解锁,完成300KM里程解锁";
            lockText.color = Color.red;
            if (mileage >= 200f)
            {
                speedText.text = "最高时速                     80M";
                waterText.text = "蓄水量                       2400L";
                mileageText.text = "里程                       " + mileage.ToString("F2") + "  mi";
                lockText.text = "已解锁";
                lockText.color = new Color(241 / 255f, 174 / 255f, 42 / 255f);
            }
        }

    }
    /// <summary>
    /// 选中开车
    /// </summary>
    public void OnClickPlayBtn()
    {
        // Car 0 needs no mileage and always goes to loading.
        if(index == 0)
        {
            Show();
            // The loading view is opened before the lookup because GameObject.Find skips inactive
            // objects.
            Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.LoadingView);
            GameObject.Find("LoadingView").GetComponent<LodingViewAsync>().CallsAsync();
        }

        // At exactly 30 the first branch wins, since the locked branch is an else of it.
        if (index == 1 && mileage >= 30f)
        {
            Show();
            Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.LoadingView);
            GameObject.Find("LoadingView").GetComponent<LodingViewAsync>().CallsAsync();
        }
        else if (index == 1 && mileage <= 30f)
        {
            Show();
            NoLockCar.SetActive(true);
        }


        if (index == 2 && mileage >= 100f)
        {
            Show();
            Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.LoadingView);
            GameObject.Find("LoadingView").GetComponent<LodingViewAsync>().CallsAsync();
        }
        else if (index == 2 && mileage <= 100f)
        {
            Show();
            NoLockCar.SetActive(true);
        }
        // An index outside 0–3 matches no branch, so pressing play then does nothing.
        if (index == 3 && mileage >= 200f)
        {
            Show();
            Singleton<UIMgr>.Instance.OpenView(UIMgr.ViewType.LoadingView);
            GameObject.Find("LoadingView").GetComponent<LodingViewAsync>().CallsAsync();
        }
        else if (index == 3 && mileage <= 200f)
        {
            Show();
            NoLockCar.SetActive(true);
        }
    }

    /// <summary>
    /// Makes the same ShoW call on the Android activity as the start screen does, before either
    /// loading or showing the lock panel.
    /// </summary>
    public void Show()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject ac = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ac.Call("ShoW");
            }
        }
    }

}
