using UnityEngine;

public class FuelManager : MonoBehaviour
{
	public static FuelManager Instance;

	// The fuel and water bars, hidden for paying players.
	public GameObject FuelContainer;
	public GameObject WaterbarContainer;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}
}
