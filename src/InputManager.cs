using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One place for all input: a game controller when one is connected, otherwise the touch UI's
/// axes or the device tilt.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager Instance;

	// Movement: walking, never tilt; Both: driving, which may use tilt.
	public enum MovementType { Movement, Both }

	public bool IsControllerActive { get; private set; }

	// Axes written by the touch UI.
	private Dictionary<string, float> TouchAxes = new Dictionary<string, float>();

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	void Update()
	{
		bool IsConnected = false;
		foreach(string Name in Input.GetJoystickNames())
		{
			IsConnected |= !string.IsNullOrEmpty(Name);
		}

		if(IsConnected != IsControllerActive)
		{
			IsControllerActive = IsConnected;
			if(IsConnected)
			{
				GameManager.Instance.SetControllerUIMode();
			}
			else
			{
				GameManager.Instance.SetTouchUIMode();
			}
		}
	}

	public void SetAxis(string AxisName, float Value)
	{
		TouchAxes[AxisName] = Value;
	}

	private float GetTouchAxis(string AxisName)
	{
		float Value;
		return TouchAxes.TryGetValue(AxisName, out Value) ? Value : 0f;
	}

	private bool IsTilt(MovementType Type)
	{
		return Type == MovementType.Both && GameManager.Instance.SelectedControlMethod == GameManager.ControlMethods.Tilt;
	}

	public bool GetBackscreenKey()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public bool GetLeftButton()
	{
		return IsControllerActive && Input.GetKeyDown(KeyCode.JoystickButton2);
	}

	public bool GetTopButton()
	{
		return IsControllerActive && Input.GetKeyDown(KeyCode.JoystickButton3);
	}

	public bool GetRightButton()
	{
		return IsControllerActive && Input.GetKeyDown(KeyCode.JoystickButton1);
	}

	public float GetAcceleration(MovementType Type)
	{
		if(IsControllerActive)
		{
			return Input.GetAxis("Vertical");
		}
		// The tilt UI has its own pedals, on the same axis; tilt only steers.
		return GetTouchAxis("Vertical_TouchInput");
	}

	public float GetHorizontalTurn(MovementType Type)
	{
		if(IsControllerActive)
		{
			return Input.GetAxis("Horizontal");
		}
		if(IsTilt(Type))
		{
			return Mathf.Clamp((Input.acceleration.x - AccelerometerManager.Instance.CalibrationAngle.x) * 2f, -1f, 1f);
		}
		return GetTouchAxis("Horizontal_TouchInput");
	}
}
