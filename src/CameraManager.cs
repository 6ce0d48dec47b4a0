using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the game camera: a chase view behind the truck, the player's eyes on foot, or the menu
/// view.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance;

	public enum CameraMode { Menu, ThirdPerson, FirstPerson }

	public Transform CameraTransform;
	public Transform MenuCameraPoint;

	// Offsets from the followed point, in its local space.
	public List<Vector3> CameraAngles = new List<Vector3>() { new Vector3(0f, 3f, -8f), new Vector3(0f, 6f, -14f), new Vector3(0f, 2f, 0.5f) };

	// How fast the chase camera catches up, per second.
	public float FollowSpeed = 8f;

	public int CameraAngle { get; private set; }

	private CameraMode Mode = CameraMode.Menu;
	private Transform Target;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void SetCameraMode(CameraMode NewMode)
	{
		Mode = NewMode;
	}

	public void SetCameraAngle(int Angle, bool Smooth)
	{
		int Count = CameraAngles.Count;
		CameraAngle = ((Angle % Count) + Count) % Count;
		if(!Smooth)
		{
			FollowTarget(1f);
		}
	}

	public void NextCameraAngle()
	{
		SetCameraAngle(CameraAngle + 1, true);
	}

	public void SetInitialCamera(Transform NewTarget)
	{
		Target = NewTarget;
		FollowTarget(1f);
	}

	// Keeps the view steady when the world is shifted under it.
	public void SeamlessTeleport(Vector3 MovementAmount)
	{
		CameraTransform.position += MovementAmount;
	}

	void LateUpdate()
	{
		switch(Mode)
		{
			case CameraMode.ThirdPerson:
				FollowTarget(Mathf.Clamp01(FollowSpeed * Time.deltaTime));
				break;
			case CameraMode.FirstPerson:
				CameraTransform.position = GameManager.Instance.Player.CameraTransform.position;
				CameraTransform.rotation = GameManager.Instance.Player.CameraTransform.rotation;
				break;
			case CameraMode.Menu:
				CameraTransform.position = MenuCameraPoint.position;
				CameraTransform.rotation = MenuCameraPoint.rotation;
				break;
		}
	}

	// Moves the given fraction of the way to the chase position (1 snaps), looking at the target.
	private void FollowTarget(float Fraction)
	{
		if(Target == null)
		{
			return;
		}
		Vector3 Wanted = Target.position + Target.rotation * CameraAngles[CameraAngle];
		CameraTransform.position = Vector3.Lerp(CameraTransform.position, Wanted, Fraction);
		CameraTransform.LookAt(Target.position);
	}
}
