/// <summary>
/// Player settings, saved by SaveDataManager with BinaryFormatter.
/// </summary>
[System.Serializable]
public class SettingsStore
{
	public bool IsUIAlwaysOn;
	public bool UseProperFading;
	public GameManager.ControlMethods ControlMethod;
	public bool IsRightHanded = true;
	public float RotationSensitivity = 17f;

	/// <summary>
	/// Only three fields come from the arguments; IsRightHanded and RotationSensitivity keep their
	/// initial values, true and 17, until set elsewhere.
	/// </summary>
	public SettingsStore(bool IsUIAlwaysOn, bool UseProperFading, GameManager.ControlMethods SelectedControlMethod)
	{
		this.IsUIAlwaysOn = IsUIAlwaysOn;
		this.UseProperFading = UseProperFading;
		ControlMethod = SelectedControlMethod;
	}
}
