using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the trucks: which one is active (the garage's choice), spawning, sirens, trailers, and the
/// total drive distance that unlocks trucks in the garage.
/// </summary>
public class VehicleManager : MonoBehaviour
{
	public static VehicleManager Instance;

	public enum SirenTypes { None, Stinger }

	// In the garage's order.
	public List<VehicleData> Vehicles = new List<VehicleData>();

	private const float MetresPerMile = 1609.344f;
	private const float MphPerMetrePerSecond = 2.23694f;

	// Total miles driven, shared with the garage through PlayerPrefs "DriveDistance".
	private float DriveDistance;
	private float DrivingSinceSave;

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
		DriveDistance = PlayerPrefs.GetFloat("DriveDistance", 0);
	}

	void Update()
	{
		if(GameManager.Instance.IsPaused)
		{
			return;
		}
		VehicleData Vehicle = GetActiveVehicle();
		if(Vehicle.CarScript == null || !Vehicle.Container.activeInHierarchy || Vehicle.CarScript.speed == 0)
		{
			return;
		}
		DriveDistance += Mathf.Abs(Vehicle.CarScript.speed) * Time.deltaTime / MetresPerMile;
		DrivingSinceSave += Time.deltaTime;
		if(DrivingSinceSave >= 1f)
		{
			SaveDriveDistance();
		}
	}

	public void SaveDriveDistance()
	{
		DrivingSinceSave = 0;
		PlayerPrefs.SetFloat("DriveDistance", DriveDistance);
		PlayerPrefs.Save();
	}

	public VehicleData GetActiveVehicle()
	{
		return Vehicles[GarageViewBtn.index];
	}

	public void HideAllVehicles()
	{
		foreach(VehicleData Vehicle in Vehicles)
		{
			Vehicle.Container.SetActive(false);
			if(Vehicle.TrailerContainer != null)
			{
				Vehicle.TrailerContainer.SetActive(false);
			}
		}
	}

	public void SpawnVehicle(VehicleData Vehicle, Vector3 Position, Quaternion Rotation)
	{
		Vehicle.Container.SetActive(true);
		if(Vehicle.TrailerContainer != null)
		{
			Vehicle.TrailerContainer.SetActive(true);
		}
		PlaceRigidbody(Vehicle.SelfRigidbody, Position, Rotation);
		if(Vehicle.CarScript != null)
		{
			Vehicle.CarScript.ResetVehicle();
		}

		if(Vehicle.TrailerControl != null)
		{
			Vehicle.TrailerControl.IsCoupled = true;
			PlaceRigidbody(Vehicle.TrailerControl.SelfRigidbody, Vehicle.TrailerControl.Hitch.position, Vehicle.TrailerControl.Hitch.rotation);
		}
		SetSiren(Vehicle, SirenTypes.None);
	}

	private void PlaceRigidbody(Rigidbody Body, Vector3 Position, Quaternion Rotation)
	{
		Body.position = Position;
		Body.rotation = Rotation;
		Body.velocity = Vector3.zero;
		Body.angularVelocity = Vector3.zero;
	}

	// In mph, signed like the car's speed.
	public float GetSpeed()
	{
		VehicleData Vehicle = GetActiveVehicle();
		return Vehicle.CarScript != null ? Vehicle.CarScript.speed * MphPerMetrePerSecond : 0f;
	}

	public bool HasActiveVehicleGotSiren()
	{
		return GetActiveVehicle().Siren != null;
	}

	public bool IsActiveVehicleSirenOn()
	{
		return GetActiveVehicle().ActiveSirenType != SirenTypes.None;
	}

	public void ChangeSirenType(SirenTypes Type)
	{
		SetSiren(GetActiveVehicle(), Type);
	}

	private void SetSiren(VehicleData Vehicle, SirenTypes Type)
	{
		Vehicle.ActiveSirenType = Type;
		if(Vehicle.Siren != null)
		{
			Vehicle.Siren.SetActive(Type != SirenTypes.None);
		}
		// The siren label only changes when told to.
		if(IngameLabelManager.Instance != null)
		{
			IngameLabelManager.Instance.UpdateLabel(IngameLabelManager.LabelType.Siren);
		}
	}

	public void DestroyJoint(VehicleData Vehicle)
	{
		if(Vehicle.TrailerControl != null)
		{
			Vehicle.TrailerControl.IsCoupled = false;
		}
	}

	// Puts the active truck back on its wheels, facing the same way, a little above the ground.
	public void FlipVehicle()
	{
		VehicleData Vehicle = GetActiveVehicle();
		Rigidbody Body = Vehicle.SelfRigidbody;
		PlaceRigidbody(Body, Body.position + Vector3.up, Quaternion.Euler(0f, Body.rotation.eulerAngles.y, 0f));
		if(Vehicle.CarScript != null)
		{
			Vehicle.CarScript.ResetVehicle();
		}
	}
}
