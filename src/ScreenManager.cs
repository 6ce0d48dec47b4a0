using System.Collections.Generic;
using UnityEngine;

//Class that handles switching between screens
public class ScreenManager : MonoBehaviour {

    //References
    [Header("SCREENS")]

    //Instance
    public static ScreenManager Instance;

    //Screens
    public enum ScreenType
    {
        /// <summary>
        /// These values index ScreenObj, so adding or reordering one needs the same change in the
        /// list.
        /// </summary>
        Ingame,//0
        Pause,//1
        OutOfFuel,
        OutOfWater
    }

    /// <summary>
    /// This list is indexed by the ScreenType value, so its order must match the enum: Ingame at 0,
    /// Pause at 1, and so on.
    /// </summary>
    public List<GameObject> ScreenObj = new List<GameObject>();

    //These track which screen is opened at the time, so when the player closes the screen, they get redirected to the previous screen
    List<ScreenType> ActiveScreens = new List<ScreenType>();    //Holds references to any screen that is currently visible (example is pause + powerups bar)

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void SetScreen(ScreenType RequestedScreen, bool CloseOthers = true)
    {
        if (CloseOthers)
        {
            foreach (GameObject Screen in ScreenObj)
            {
                Screen.SetActive(false);
            }
        }

        // ScreenObj must have an entry at this index or this throws.
        this.ScreenObj[(int)RequestedScreen].SetActive(true);

        LogScreen(RequestedScreen: RequestedScreen);
    }

    public void HideScreen(ScreenType RequestedScreen)
    {
        // Only a visible screen is removed from history, so hiding an already hidden screen
        // changes nothing.
        if (this.ScreenObj[(int)RequestedScreen].activeSelf)
        {
            this.ScreenObj[(int)RequestedScreen].SetActive(false);

            //History
            this.ActiveScreens.Remove(RequestedScreen);
            // The new topmost screen is logged again, which moves it to the end and reruns its
            // banner handling.
            if (this.ActiveScreens.Count > 0)
                LogScreen(ActiveScreens[this.ActiveScreens.Count - 1]);
        }
    }

    public void AddScreenToActiveOrBringToFront(ScreenType RequestedScreen)
    {
        //Check if it exists
        if (ActiveScreens.Contains(RequestedScreen))
        {
            // Earlier entries are dropped before the add so the end of the list stays the topmost
            // screen.
            for (int i = 0; i < ActiveScreens.Count; i++)
            {
                if (ActiveScreens[i] == RequestedScreen)
                {
                    ActiveScreens.RemoveAt(i);
                }
            }
        }

        ActiveScreens.Add(RequestedScreen);
    }

    //Checks if the player is on the game screen, thus showing game visuals
    public bool IsIngame()
    {
        return IsScreenTopmost(ScreenType.Ingame);
    }

    public bool IsScreenActive(ScreenType RequestedScreen)
    {
        for (int i = 0; i < ScreenObj.Count; i++) //Check every screen we have
        {
            // Looping instead of indexing directly returns false for a type with no list entry
            // rather than throwing.
            if (i == (int)RequestedScreen) //If it's our screen we want to check
            {
                return ScreenObj[i].activeSelf; //Inform the caller whether it's visible
            }
        }

        return false; //Just in case, if the screen type didn't "exist" (got no results), just return false.
    }

    public bool IsScreenTopmost(ScreenType RequestedScreen)
    {
        // With an empty history this is false, so IsIngame reports false until a screen has been
        // logged.
        return ActiveScreens.Count > 0 && RequestedScreen == ActiveScreens[ActiveScreens.Count - 1];
    }


    void LogScreen(ScreenType RequestedScreen)
    {
        this.AddScreenToActiveOrBringToFront(RequestedScreen);

        switch (RequestedScreen)
        {
            case ScreenType.Ingame:
                break;
            case ScreenType.Pause:
                SetShowSmartBanner(true, true);
                break;
            case ScreenType.OutOfFuel:
                break;
            case ScreenType.OutOfWater:
                break;
            default:
                SetShowSmartBanner(false);
                break;
        }
    }

    public void SetShowSmartBanner(bool DoShow, bool IsOverlay = false, bool Destroy = false)
    {
        //This doesn't do anything
    }
}
