using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game vehicle select: its lock icons go once the player has bought anything.
/// </summary>
public class BikeSelectUpdater : MonoBehaviour
{
	public static BikeSelectUpdater Instance;

	public List<GameObject> LockedObjects = new List<GameObject>();

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void UpdateScreen()
	{
		bool IsUnlocked = SaveDataManager.Instance.PlayerAnalytics.HasPurchasedAnything;
		foreach(GameObject LockedObject in LockedObjects)
		{
			LockedObject.SetActive(!IsUnlocked);
		}
	}
}
