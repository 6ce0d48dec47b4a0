using UnityEngine;

/// <summary>
/// The on-screen stick's thumb; sits on the thumb object itself.
/// </summary>
public class Joystick_NGUI : MonoBehaviour
{
	public static Joystick_NGUI Instance;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void ResetPosition()
	{
		transform.localPosition = Vector3.zero;
	}
}
