using UnityEngine;

namespace BRIDAVEX
{
	/// <summary>
	/// Simple arcade drive: VehicleStandardInput writes the inputs, FixedUpdate turns them into a
	/// signed forward speed and a heading, and the engine moves the rigidbody by its velocity.
	/// </summary>
	public class VehicleController : MonoBehaviour
	{
		public float brakeInput;
		public float handbrakeInput;
		public float steerInput;
		public float throttleInput;

		// Signed forward speed in m/s; negative while reversing.
		public float speed;

		public Rigidbody SelfRigidbody;

		public float MaxSpeed = 40f;
		public float MaxReverseSpeed = 10f;
		public float Acceleration = 8f;
		public float ReverseAcceleration = 4f;
		public float BrakeDeceleration = 15f;
		public float HandbrakeDeceleration = 8f;
		public float RollingDrag = 0.5f;
		// Degrees per second at full steer, reached from FullTurnSpeed m/s up.
		public float TurnRate = 45f;
		public float FullTurnSpeed = 5f;

		void FixedUpdate()
		{
			if(SelfRigidbody.isKinematic)
			{
				return;
			}
			float Delta = Time.fixedDeltaTime;

			speed += throttleInput * (throttleInput >= 0 ? Acceleration : ReverseAcceleration) * Delta;
			speed = Mathf.MoveTowards(speed, 0f, (Mathf.Clamp01(brakeInput) * BrakeDeceleration
				+ Mathf.Clamp01(handbrakeInput) * HandbrakeDeceleration + RollingDrag) * Delta);
			speed = Mathf.Clamp(speed, -MaxReverseSpeed, MaxSpeed);

			// The speed factor is signed, so steering flips when reversing and is zero at rest.
			float Heading = SelfRigidbody.rotation.eulerAngles.y;
			Heading += Mathf.Clamp(steerInput, -1f, 1f) * TurnRate * Mathf.Clamp(speed / FullTurnSpeed, -1f, 1f) * Delta;

			Quaternion Rotation = Quaternion.Euler(0f, Heading, 0f);
			SelfRigidbody.rotation = Rotation;
			SelfRigidbody.velocity = Rotation * Vector3.forward * speed;
			SelfRigidbody.angularVelocity = Vector3.zero;
		}

		public void ResetVehicle()
		{
			brakeInput = 0f;
			handbrakeInput = 0f;
			steerInput = 0f;
			throttleInput = 0f;
			speed = 0f;
		}
	}
}
