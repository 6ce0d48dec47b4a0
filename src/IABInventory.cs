/// <summary>
/// One shop product; IAB_Manager fills the description and price from Google.
/// </summary>
[System.Serializable]
public class IABInventory
{
	public string ProductID;
	public string ProductDescription;
	public string FormattedPrices;

	public bool IsProductID(string id)
	{
		return ProductID == id;
	}
}
