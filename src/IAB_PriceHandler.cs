/*
 * Shows a tap-or-select prompt in a label until prices arrive, then the discount entry's price and
 * the current price from IAB_Manager's item list; IAB_Manager calls UpdateIABPrices on each
 * handler in its PriceHandlers list.
 */
using UnityEngine;

public class IAB_PriceHandler : MonoBehaviour
{

    public UILabel SelfUILabel;

    public string PrependString;
    public string AppendString;
    public int DiscountPriceId = 1;

    bool HasPriceBeenSet = false;

    private void OnEnable()
    {
        // Once a price is shown, re-enabling keeps it.
        if (!HasPriceBeenSet)
        {
            SelfUILabel.text = PrependString.Replace("\\n", "\n").Replace("Only [s]", string.Empty).
                Replace("ONLY [b][s]", string.Empty) + (!InputManager.Instance.IsControllerActive ? "TAP" : "SELECT") + " FOR MORE INFO";
        }
    }

    public void UpdateIABPrices()
    {
        if (IAB_Manager.Instance.ItemList.Count >= 2)
        {
            // The current price comes from item 4 on Android TV builds, otherwise item 0.
            SelfUILabel.text = PrependString.Replace("\\n", "\n") + IAB_Manager.Instance.ItemList[DiscountPriceId].FormattedPrices + "[/s] [b][00FF00]" +
                IAB_Manager.Instance.ItemList[GameManager.Instance.IsAndroidTVBuild ? 4 : 0].FormattedPrices + AppendString;

            HasPriceBeenSet = true;
        }
    }
}
