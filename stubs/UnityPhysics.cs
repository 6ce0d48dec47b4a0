// Stand-in for the Unity engine's physics and particles (Rigidbody, BoxCollider, Physics, LayerMask,
// ParticleSystem), written from the game's calls. Bodies move by their velocity each fixed step;
// queries answer against axis-aligned boxes on active objects. This is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float drag;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		/// <summary>
		/// Moves the transform at once, unlike Unity, which applies MovePosition during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => this.position = position;
	}

	public class Collider : Component { }

	// An axis-aligned box around the object's position.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Boxes here ignore the object's rotation and scale, unlike Unity, whose box collider
		/// turns and scales with its transform.
		/// </summary>
		static IEnumerable<(BoxCollider box, Vector3 min, Vector3 max)> Boxes(int layerMask) =>
			Engine.Objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
				.SelectMany(o => o.Components.OfType<BoxCollider>())
				.Select(b => (b, b.transform.position + b.center - b.size * 0.5f, b.transform.position + b.center + b.size * 0.5f)).ToList();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
			Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (var (box, min, max) in Boxes(layerMask))
			{
				// A ray starting inside a box hits it at distance 0 here, unlike Unity, where
				// raycasts do not detect colliders that contain their origin.
				float near = 0f, far = maxDistance;
				Vector3 normal = Vector3.zero;
				bool hit = true;
				for (int axis = 0; axis < 3 && hit; axis++)
				{
					float o = Get(origin, axis), dir = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (Math.Abs(dir) < 1e-8f)
					{
						hit = o >= lo && o <= hi;
						continue;
					}
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					if (t1 > t2)
						(t1, t2) = (t2, t1);
					if (t1 > near)
					{
						near = t1;
						normal = Axis(axis, dir > 0 ? -1f : 1f);
					}
					far = Math.Min(far, t2);
					hit = near <= far;
				}
				if (hit && near < hitInfo.distance)
					hitInfo = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = box };
			}
			return hitInfo.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
			Boxes(layerMask).Any(b => (Clamp(position, b.min, b.max) - position).magnitude <= radius);

		static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		static Vector3 Axis(int axis, float sign) => axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
		static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
			new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
	}

	// Keeps the emission rate and gravity the game ramps; the modules write through to it.
	public class ParticleSystem : Component
	{
		internal MinMaxCurve Rate = 10f, Gravity;
		internal bool EmissionEnabled = true;

		public EmissionModule emission => new EmissionModule { System = this };
		public MainModule main => new MainModule { System = this };

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct EmissionModule
		{
			internal ParticleSystem System;
			public MinMaxCurve rateOverTime { get => System.Rate; set => System.Rate = value; }
			public bool enabled { get => System.EmissionEnabled; set => System.EmissionEnabled = value; }
		}

		public struct MainModule
		{
			internal ParticleSystem System;
			public MinMaxCurve gravityModifier { get => System.Gravity; set => System.Gravity = value; }
		}
	}
}
