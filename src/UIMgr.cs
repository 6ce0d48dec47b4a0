/*
 * Opens and closes prefab-based UI views, keeping one instance per ViewType in allView. OpenView
 * either reactivates a cached view or loads the prefab from Resources, parents it under
 * ParentCanvas and stretches it to fill. CloseView only hides a view, and ClearAllView empties the
 * cache without destroying any objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面的管理的方法
/// </summary>
public class UIMgr:Singleton<UIMgr>
{
    public enum ViewType
    {
        GameStartView,
        GarageView,
        LoadingView,
    }
    /// 保存加载出来的界面

    public Dictionary<ViewType, GameObject> allView = new Dictionary<ViewType, GameObject>();

    public GameObject OpenView(ViewType viewType)
    {
        // 将对应ui的路径全部指出
        string uiPath = string.Empty;
        switch (viewType)
        {
            case ViewType.GameStartView:
                uiPath = "UI/GameStartView";
                break;
            case ViewType.GarageView:
                uiPath = "UI/GarageView";
                break;
            case ViewType.LoadingView:
                uiPath = "UI/LoadingView";
                break;
        }
        // 如果字典内已经包含了当前Key，没有new新的界面，返回以前的内容，激活
        if(allView.ContainsKey(viewType))
        {
            allView[viewType].SetActive(true);
            return allView[viewType];
        }
        // 字典内没有当前界面，加载并实例化新对象，保存到字典内
        GameObject prefab = Resources.Load<GameObject>(uiPath);
        GameObject endObj=GameObject.Instantiate(prefab);
        endObj.transform.SetParent(GameObject.Find("ParentCanvas").transform);
        // Anchors from 0 to 1 with zero offsets make the view fill its parent canvas.
        endObj.transform.GetComponent<RectTransform>().anchorMin=Vector2.zero;
        endObj.transform.GetComponent<RectTransform>().anchorMax=Vector2.one;
        endObj.transform.GetComponent<RectTransform>().offsetMin=Vector2.zero;
        endObj.transform.GetComponent<RectTransform>().offsetMax=Vector2.zero;
        endObj.transform.localPosition = Vector3.zero;
        endObj.transform.localScale = Vector3.one;
        // Renaming drops the "(Clone)" suffix that Instantiate adds.
        endObj.name=prefab.name;
        allView.Add(viewType, endObj);
        return endObj;
    }
    public void CloseView(ViewType viewType)
    {
        // Closing a view that was never opened does nothing.
        if (allView.ContainsKey(viewType))
            allView[viewType].SetActive(false);
    }

    // 清空保存的所有UI界面记录
    public void ClearAllView()
    {
        allView.Clear() ;
    }
}
