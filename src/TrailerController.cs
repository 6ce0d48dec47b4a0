using UnityEngine;

/// <summary>
/// A towed trailer: while coupled it follows the truck's hitch.
/// </summary>
public class TrailerController : MonoBehaviour
{
	public Rigidbody SelfRigidbody;
	public Transform Hitch;
	public bool IsCoupled = true;

	void FixedUpdate()
	{
		if(!IsCoupled)
		{
			return;
		}
		SelfRigidbody.position = Hitch.position;
		SelfRigidbody.rotation = Hitch.rotation;
		// Placed each step, so the trailer must not drift on its own velocity.
		SelfRigidbody.velocity = Vector3.zero;
		SelfRigidbody.angularVelocity = Vector3.zero;
	}
}
