/*
 * Every swaySun seconds this alternates day and night. It resets the timer, turns the sun to a
 * fixed angle and swaps which of sunBox and moonBox is active.
 */
using UnityEngine;

public class SunAndMoon : MonoBehaviour
{
    public GameObject sun;//太阳
    public float timer;
    public float swaySun;
    public GameObject sunBox;
    public GameObject moonBox;
    public bool isMoon = true;

    // Update is called once per frame
    void Update()
    {
        SwaySun();
    }

    //太阳月亮旋转
    public void SwaySun()
    {
        //计时器 计时每次秒数
        timer += Time.deltaTime;
        //如果计时器到了
        if (timer >= swaySun && isMoon)
        {
            timer = 0;
            isMoon = false;
            sun.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            sunBox.SetActive(false);
            moonBox.SetActive(true);
        }
        // After the first block resets timer to 0, this block fires in the same frame only when
        // swaySun is 0 or less.
        if (timer >= swaySun && !isMoon)
        {
            timer = 0;
            isMoon = true;
            sun.transform.rotation = Quaternion.Euler(new Vector3(150, 0, 0));
            moonBox.SetActive(false);
            sunBox.SetActive(true);
        }
    }

}
