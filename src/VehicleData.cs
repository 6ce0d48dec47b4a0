using UnityEngine;

/// <summary>
/// The parts of one fire truck, set in the inspector.
/// </summary>
public class VehicleData : MonoBehaviour
{
	public GameObject Container;
	public Rigidbody SelfRigidbody;
	public BRIDAVEX.VehicleController CarScript;
	public GameObject TrailerContainer;
	public TrailerController TrailerControl;
	public Transform ExitTransform;
	public Transform Camera3rdPersonTransform;
	public Transform HoseConnectionPoint;
	public VehicleManager.SirenTypes ActiveSirenType;

	// The siren's light/sound object, active while the siren is on; null when the truck has none.
	public GameObject Siren;
}
