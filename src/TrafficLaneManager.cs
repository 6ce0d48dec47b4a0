using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Traffic cars driving along the active map's lanes. Each child of a map's lane container is a
/// lane: it starts at the child's position and runs LaneLength along its forward. Cars halt while
/// a monitored transform (the player on foot) is just ahead of them.
/// </summary>
public class TrafficLaneManager : MonoBehaviour
{
	public static TrafficLaneManager Instance;

	// One per map.
	public List<Transform> MapLaneContainers = new List<Transform>();
	public float LaneLength = 500f;
	public GameObject TrafficVehiclePrefab;
	public float TrafficSpeed = 10f;
	public float StopDistance = 12f;

	private class TrafficCar
	{
		public GameObject Car;
		public Transform Lane;
		public float Distance;
	}

	private List<TrafficCar> Cars = new List<TrafficCar>();
	private List<Transform> MonitoredTransforms = new List<Transform>();
	private int ActiveMapID;

	public int TotalAIVehicles { get { return Cars.Count; } }

	void Awake()
	{
		Instance = (Instance == null)? this : Instance;
	}

	public void SetActiveMap(int MapID)
	{
		ActiveMapID = MapID;
	}

	// Each call adds one car, as the level start loops on TotalAIVehicles.
	public void SpawnRandomTrafficVehicle()
	{
		TrafficCar NewCar = new TrafficCar();
		Transform Lanes = MapLaneContainers[ActiveMapID];
		NewCar.Lane = Lanes.GetChild(Random.Range(0, Lanes.childCount));
		NewCar.Distance = Random.Range(0f, LaneLength);
		NewCar.Car = Instantiate(TrafficVehiclePrefab, NewCar.Lane.position + NewCar.Lane.forward * NewCar.Distance, NewCar.Lane.rotation);
		NewCar.Car.SetActive(true);
		Cars.Add(NewCar);
	}

	public void DespawnAllTraffic()
	{
		foreach(TrafficCar Traffic in Cars)
		{
			if(Traffic.Car != null)
			{
				Destroy(Traffic.Car);
			}
		}
		Cars.Clear();
	}

	public void AddMonitoredTransform(Transform Monitored)
	{
		if(Monitored != null && !MonitoredTransforms.Contains(Monitored))
		{
			MonitoredTransforms.Add(Monitored);
		}
	}

	public void RemoveMonitoredTransform(Transform Monitored)
	{
		MonitoredTransforms.Remove(Monitored);
	}

	public void ClearMonitoredTransforms()
	{
		MonitoredTransforms.Clear();
	}

	void Update()
	{
		foreach(TrafficCar Traffic in Cars)
		{
			if(IsBlocked(Traffic))
			{
				continue;
			}
			Traffic.Distance += TrafficSpeed * Time.deltaTime;
			if(Traffic.Distance > LaneLength)
			{
				Traffic.Distance = 0f;
			}
			Traffic.Car.transform.position = Traffic.Lane.position + Traffic.Lane.forward * Traffic.Distance;
			Traffic.Car.transform.rotation = Traffic.Lane.rotation;
		}
	}

	private bool IsBlocked(TrafficCar Traffic)
	{
		Vector3 CarPosition = Traffic.Car.transform.position;
		foreach(Transform Monitored in MonitoredTransforms)
		{
			if(Monitored == null)
			{
				continue;
			}
			Vector3 Offset = Monitored.position - CarPosition;
			if(Offset.magnitude < StopDistance && Vector3.Dot(Offset, Traffic.Lane.forward) > 0)
			{
				return true;
			}
		}
		return false;
	}
}
