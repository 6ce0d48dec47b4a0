/*
 * Tracks whether a fire mission runs. A failure shows a five-second message fading over its last
 * second, then clears the flag and hides the prompt.
 */
using UnityEngine;

public class FireMissionManager : MonoBehaviour
{
	public static FireMissionManager Instance;

	public GameObject MissionPrompt;

	public bool IsInMission { get; set; }

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void MissionFailed(string Reason)
	{
		IngameMessageManager.Instance.ShowMessage("Mission failed: " + Reason, 5f, 1f, false);
		Cleanup();
	}

	public void Cleanup()
	{
		IsInMission = false;
		TempHidePrompt();
	}

	public void TempHidePrompt()
	{
		MissionPrompt.SetActive(false);
	}
}
