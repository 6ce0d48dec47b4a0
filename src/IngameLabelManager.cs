/*
 * Shows the active vehicle's speed and siren type on two UI labels. Each in-game frame, an
 * assigned label whose manual flag is false is refreshed; manual labels change only when other
 * code calls UpdateLabel, which can also set fixed text.
 */
using UnityEngine;

public class IngameLabelManager : MonoBehaviour
{
    public static IngameLabelManager Instance;

    public UILabel SpeedLabel;
    public UILabel SirenLabel;

    public bool SpeedLabelManualUpdate = false;
    public bool SirenLabelManualUpdate = true;

    public enum LabelType
    {
        Speed,
        Siren
    }

    void Awake()
    {
        // The first instance to wake keeps the static slot, and later ones leave it as it is.
        Instance = Instance == null ? this : Instance;
    }

    void Update()
    {
        if (!ScreenManager.Instance.IsIngame())
            return;

        if (SpeedLabelManualUpdate == false && SpeedLabel != null)
            UpdateLabel(LabelType.Speed);
        if (SirenLabelManualUpdate == false && SirenLabel != null)
            UpdateLabel(LabelType.Siren);
    }

    public void UpdateLabel(LabelType Label, string ForceLabel = "")
    {
        switch (Label)
        {
            case LabelType.Speed:
                float Speed = VehicleManager.Instance.GetSpeed();
                // An empty ForceLabel means computed text: the speed is rounded, then made
                // positive, so -3.6 shows as "4 mph".
                SpeedLabel.text = (ForceLabel == string.Empty ? ("[b]Speed:[/b] " +
                    Mathf.Abs(Mathf.RoundToInt(Speed)) + " mph") : ForceLabel);
                Debug.Log("Speed updated!");
                break;
            case LabelType.Siren:
                SirenLabel.text = (ForceLabel == string.Empty ?
                    VehicleManager.Instance.GetActiveVehicle().ActiveSirenType.ToString() : ForceLabel);
                break;
        }
    }
}
