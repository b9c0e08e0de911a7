// Stand-in for the Unity engine's physics, plainly: a Rigidbody integrates force, gravity, drag
// and angular velocity each fixed step and honours its constraints (a ConfigurableJoint's slerp
// drive springs it back toward its first rotation); Physics.Raycast tests the
// active box colliders as world-axis boxes, with layer masks; a WheelCollider is grounded when a
// downward ray meets a collider within its radius and suspension, holds its body up there and
// reports the hit's force (the body's weight and the speed into the ground that it stops).
// Trigger contacts come from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 force, acceleration;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Acceleration: acceleration += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}

		internal void Step(float dt)
		{
			ConstantForce cf = GetComponent<ConstantForce>();
			if (cf != null && cf.enabled) force += cf.force;
			if (!isKinematic)
			{
				Vector3 accel = force / mass + acceleration + (useGravity ? Physics.gravity : Vector3.zero);
				float fallingBefore = Math.Max(0, -velocity.y);
				velocity += accel * dt;
				velocity *= 1f / (1f + drag * dt);
				angularVelocity *= 1f / (1f + angularDrag * dt);
				ConfigurableJoint joint = GetComponent<ConfigurableJoint>();
				if (joint != null)	// its spring turns the body back toward the rotation it first had
				{
					if (joint.rest == null) joint.rest = transform.rotation;
					Quaternion back = joint.rest.Value * Quaternion.Inverse(transform.rotation);
					angularVelocity += new Vector3(back.x, back.y, back.z) * ((back.w < 0 ? -2 : 2) * joint.slerpDrive.positionSpring / mass * dt);
				}
				Constrain();
				transform.position += velocity * dt;
				float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
				SupportOnWheels(dt, Math.Max(0, -accel.y), fallingBefore);
			}
			force = acceleration = Vector3.zero;
		}

		void Constrain()
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
		}

		// Each wheel that meets the ground within its reach holds the body up there, its suspension
		// sunk in by up to 1 cm as its load asks (so a body that nothing weighs down leaves the
		// ground), takes away the speed into the ground and reports the force that took; grounded
		// wheels hold sideways.
		void SupportOnWheels(float dt, float load, float falling)
		{
			WheelCollider[] wheels = GetComponentsInChildren<WheelCollider>();
			float sag = 0.01f * Mathf.Clamp01(load / Physics.gravity.magnitude), lift = 0;
			int grounded = 0;
			foreach (WheelCollider w in wheels)
			{
				w.hit = new WheelHit();
				w.isGrounded = false;
				if (!w.enabled) continue;
				RaycastHit h;
				float reach = w.radius + w.suspensionDistance;
				if (!Physics.Raycast(w.transform.position, Vector3.down, out h, reach, ~0, this) || h.distance >= reach) continue;
				w.isGrounded = true;
				w.hit.collider = h.collider; w.hit.point = h.point; w.hit.normal = h.normal;
				lift = Math.Max(lift, reach - sag - h.distance);
				grounded++;
			}
			if (grounded == 0) return;
			transform.position += Vector3.up * lift;
			if (velocity.y < 0) velocity.y = 0;
			float each = mass * (load + falling / dt) / grounded;
			Vector3 side = transform.right;
			foreach (WheelCollider w in wheels)
			{
				if (!w.isGrounded) continue;
				w.hit.force = each;
				float sideways = Vector3.Dot(velocity, side);
				velocity -= side * sideways * Mathf.Clamp01(w.sidewaysFriction.stiffness) / grounded;
			}
		}
	}

	public class ConstantForce : Behaviour { public Vector3 force; }
	public class FixedJoint : Component { }
	// A joint to no other body whose slerp drive springs back toward its start rotation.
	public class ConfigurableJoint : Component { public JointDrive slerpDrive; internal Quaternion? rest; }
	/// <summary>
	/// Only positionSpring exists and acts here. Unity's JointDrive also carries a damper and a
	/// force limit, so in this stub the spring turns the body with no damping beyond angularDrag.
	/// </summary>
	public struct JointDrive { public float positionSpring; }

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		/// <summary>
		/// A collider that is neither a box nor a wheel gets a zero-size box at its position here.
		/// Unity's bounds enclose the collider's actual shape.
		/// </summary>
		internal virtual Bounds WorldBox() { return new Bounds(transform.position, Vector3.zero); }
		public Bounds bounds { get { return WorldBox(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds WorldBox()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public struct WheelFrictionCurve { public float stiffness; }
	public struct WheelHit { public Collider collider; public Vector3 point, normal; public float force; }

	public class WheelCollider : Collider
	{
		/// <summary>
		/// In this stub steerAngle, motorTorque, brakeTorque and forwardFriction are stored but
		/// move nothing. Unity's wheels steer, drive and brake their body with them.
		/// </summary>
		public float radius = 0.5f, suspensionDistance = 0.1f, steerAngle, motorTorque, brakeTorque;
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 }, forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		internal WheelHit hit;
		public bool isGrounded { get; internal set; }
		public bool GetGroundHit(out WheelHit h) { h = hit; return isGrounded; }
		internal override Bounds WorldBox() { float r = radius * transform.lossyScale.y; return new Bounds(transform.position, new Vector3(r, r, r) * 2); }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// The pair is only recorded, and nothing here reads it. In Unity, contacts between the two
		/// colliders stop.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add(new KeyValuePair<Collider, Collider>(a, b)); }

		internal static void Step(float dt)
		{
			foreach (GameObject go in Player.AllObjects())
			{
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (r != null && go.activeInHierarchy && r.constraints != RigidbodyConstraints.FreezeAll) r.Step(dt);
			}
		}

		/// <summary>
		/// Without a mask, these overloads test every layer. Unity's default mask leaves out the
		/// Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, ~0); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, ~0); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, ~0); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(origin, direction, out hit, distance, layerMask, null); }

		internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask, Rigidbody skip)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (GameObject go in Player.AllObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					BoxCollider box = c as BoxCollider;
					// Triggers are always skipped, and only box colliders are tested, as
					// world-axis boxes that ignore rotation. Unity tests every collider shape with
					// its rotation and by default hits triggers too.
					if (box == null || !box.enabled || box.isTrigger || (skip != null && box.attachedRigidbody == skip)) continue;
					Bounds b = box.WorldBox();
					if (b.Contains(origin)) continue;
					float t; Vector3 n;
					if (Slab(origin, d, b, out t, out n) && t <= best)
					{
						best = t; found = true;
						hit = new RaycastHit { distance = t, point = origin + d * t, normal = n, collider = box };
					}
				}
			}
			return found;
		}

		static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
		{
			tNear = float.NegativeInfinity; normal = Vector3.zero;
			float tFar = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float sign = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
				if (t1 > tNear) { tNear = t1; normal = Vector3.zero; normal[i] = sign; }
				tFar = Math.Min(tFar, t2);
				if (tNear > tFar || tFar < 0) return false;
			}
			return tNear >= 0;
		}
	}
}
