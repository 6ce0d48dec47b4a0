using UnityEngine;

public class AccelerometerManager : MonoBehaviour
{
	public static AccelerometerManager Instance;

	// The device tilt taken as neutral for tilt steering.
	public Vector3 CalibrationAngle;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void SetCalibrationAngle()
	{
		CalibrationAngle = Input.acceleration;
	}
}
