using UnityEngine;

public class RopeHandler : MonoBehaviour
{
	public static RopeHandler Instance;

	// The hose's length: how far the player may walk from the truck.
	public float MaxRopeDistance = 30f;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}
}
