/// <summary>
/// Player analytics, saved by SaveDataManager with BinaryFormatter.
/// </summary>
[System.Serializable]
public class AnalyticsStore
{
	public bool HasPurchasedAnything;
}
