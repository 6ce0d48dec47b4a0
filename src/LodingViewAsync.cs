/*
 * Loads the next scene in build order in the background while a slider shows progress. The
 * coroutine holds activation back, eases the shown value toward the real progress while it is
 * below 0.5, and then eases it to 1 whatever the real value is. Once the slider reads 1, it closes
 * the loading view through UIMgr and releases activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LodingViewAsync : MonoBehaviour
{
    public Slider slider;

    private AsyncOperation operation;
    // 异步加载的返回值

    private float currentProgress = 0f;// 动态显示到界面上的进度 [0~1]
    private float targetProgress = 0f;// 加载的目标进度

    public void CallsAsync()
    {
        // The coroutine is started by name, so renaming AsyncLoadingScene without changing this
        // string stops it from running.
        StartCoroutine("AsyncLoadingScene");
        // 启动协程
    }

    public void UpdateSliderValue(float progress)
    {
        // Steps of 0.008 can overshoot, for example 0.5 + 63 × 0.008 = 1.004, so the clamp keeps
        // the slider within 0 to 1.
        slider.value = Mathf.Clamp(progress, 0f, 1f);
        // 更新Slider的滑动比例
    }

    IEnumerator AsyncLoadingScene()
    {
        operation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        // 异步加载下一个场景（不立即切换场景,progress最多到0.9）

        operation.allowSceneActivation = false;
        // 阻止加载完成后自动切换场景
        currentProgress = targetProgress = 0;
        // isDone stays false while activation is held, so this loop keeps running until activation
        // is released below.
        while (!operation.isDone)
        {
            // 如果SceneManager.LoadSceneAsync没有执行完
            if (currentProgress >= 0.5f)
            {
                // 如果当前进度 >= 0.5  (操作二)

                // 假装 [0.5~1]
                // 如果当前进度 >= 0.5  直接放到1（直戳到1）
                targetProgress = 1f;
                while (currentProgress < targetProgress)
                {
                    // 如果当前进度 小于目标进度（从0.5 - 1f）
                    currentProgress += 0.008f; // 缓慢移动到目标位置 （从0.5 - 1f）
                    UpdateSliderValue(currentProgress);
                    yield return null;
                }
            }
            else
            {
                // 正常阶段（操作一），目标为真实进度
                targetProgress = operation.progress;
                while (currentProgress < targetProgress)
                {
                    // 如果当前进度 小于目标进度（从0 - 0.5f）
                    currentProgress += 0.008f; // 缓慢移动到目标位置 （从0 - 0.5f）
                    UpdateSliderValue(currentProgress);
                    yield return null;
                }
                yield return null; // Waits a frame for the real progress to move on.
            }

            if (slider.value >= 1)
            {
                yield return null;
                UIMgr.Instance.CloseView(UIMgr.ViewType.LoadingView);// 关闭当前加载界面
                operation.allowSceneActivation = true;// 切换加载的场景
            }
        }
    }
}
