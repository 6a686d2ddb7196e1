// Stand-in for Unity's physics (Rigidbody, colliders, joints, Physics queries, Collision): plain
// axis-aligned bounds, gravity and forces, a spring joint's reach, and the trigger and collision
// messages for overlapping bounds, a moving body pushed out of what it hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two modes exist here, while Unity also has Acceleration and VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		[NonSerialized] internal Vector3 force;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Impulse) velocity += f / mass;
			else force += f;
		}
		/// <summary>Falls off linearly to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			if (d.magnitude > explosionRadius) return;
			AddForce(d.normalized * explosionForce * (1 - d.magnitude / explosionRadius));
		}
		/// <summary>
		/// Only the position flags take effect, because nothing in this stub rotates a body, so the
		/// rotation flags do nothing.
		/// </summary>
		internal void constrain()
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
		}
	}

	public class Collider : Component
	{
		bool _enabled = true;
		public bool isTrigger;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 x = q * Vector3.right * size.x, y = q * Vector3.up * size.y, z = q * Vector3.forward * size.z;
				Vector3 extent = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(transform.TransformPoint(center), extent);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2); } }
	}

	public class Joint : Component
	{
		/// <summary>
		/// Break force and break torque are never checked here, so a joint never breaks and
		/// OnJointBreak is never sent, unlike in Unity.
		/// </summary>
		public float breakForce = Mathf.Infinity, breakTorque = Mathf.Infinity;
		public Vector3 axis = Vector3.right;
		Rigidbody _connectedBody;
		internal Vector3 offset;
		public Rigidbody connectedBody
		{
			get { return _connectedBody; }
			set { _connectedBody = value; if (value != null) offset = value.position - transform.position; }
		}
	}

	public class FixedJoint : Joint { }
	/// <summary>
	/// Adds nothing to Joint, so hold pins the body like a fixed joint and it never swings about
	/// axis as a Unity hinge does.
	/// </summary>
	public class HingeJoint : Joint { }
	public class SpringJoint : Joint
	{
		/// <summary>
		/// Only maxDistance acts, as a hard limit in hold, and spring and minDistance are ignored,
		/// while Unity pulls the bodies together with a spring force.
		/// </summary>
		public float spring, minDistance, maxDistance;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
		public Vector3 impactForceSum { get; internal set; }
		public Vector3 frictionForceSum { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		/// <summary>
		/// Taken here from the hit point's x and y within the collider's bounds, while Unity gives
		/// a texture coordinate only for a hit on a mesh collider.
		/// </summary>
		public Vector2 textureCoord { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<T> active<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in World.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed && !(c is Collider && !((Collider)c).enabled)) list.Add((T)c);
			return list;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in active<Collider>())
			{
				Bounds b = c.bounds;
				float d;
				if (!b.IntersectRay(ray, out d) || d > distance) continue;
				Vector3 p = ray.GetPoint(d);
				hits.Add(new RaycastHit
				{
					point = p, distance = d, collider = c,
					textureCoord = new Vector2(b.size.x > 0 ? (p.x - b.min.x) / b.size.x : 0, b.size.y > 0 ? (p.y - b.min.y) / b.size.y : 0)
				});
			}
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in active<Collider>())
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(closest, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}

		internal static void step(float dt)
		{
			foreach (Rigidbody rb in active<Rigidbody>())
			{
				if (rb.isKinematic) { rb.force = Vector3.zero; continue; }
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity += rb.force / rb.mass * dt;
				rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
				rb.force = Vector3.zero;
				rb.constrain();
				rb.position += rb.velocity * dt;
			}
			foreach (Joint j in active<Joint>()) hold(j);
			collide();
		}

		/// <summary>
		/// A spring joint keeps its connected body within maxDistance; another joint holds the connected
		/// body where it was joined when its own body is kinematic, else follows the connected body.
		/// </summary>
		static void hold(Joint j)
		{
			Rigidbody other = j.connectedBody;
			if (other == null) return;
			Rigidbody own = j.GetComponent<Rigidbody>();
			SpringJoint spring = j as SpringJoint;
			if (spring != null)
			{
				Vector3 d = other.position - j.transform.position;
				if (d.magnitude <= spring.maxDistance) return;
				Vector3 n = d.normalized;
				other.position = j.transform.position + n * spring.maxDistance;
				other.velocity -= n * Math.Max(0, Vector3.Dot(other.velocity, n));
			}
			else if (own == null || own.isKinematic)
			{
				other.position = j.transform.position + j.offset;
				other.velocity = Vector3.zero;
			}
			else
			{
				own.position = other.position - j.offset;
				own.velocity = other.velocity;
			}
		}

		static bool joined(Rigidbody a, Rigidbody b)
		{
			foreach (Component j in a.gameObject.components) if (j is Joint && ((Joint)j).connectedBody == b) return true;
			foreach (Component j in b.gameObject.components) if (j is Joint && ((Joint)j).connectedBody == a) return true;
			return false;
		}

		/// <summary>
		/// Only Enter and Exit messages are sent, while Unity also sends OnTriggerStay and
		/// OnCollisionStay on each step that a pair stays in contact.
		/// </summary>
		static void collide()
		{
			List<Collider> colliders = active<Collider>();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < colliders.Count; i++)
				for (int k = i + 1; k < colliders.Count; k++)
				{
					Collider a = colliders[i], b = colliders[k];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || !(trigger ? ra != null || rb != null : moving)) continue;
					if (ra != null && rb != null && joined(ra, rb)) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					Tuple<Collider, Collider> key = Tuple.Create(a, b);
					now.Add(key);
					if (trigger)
					{
						if (!touching.Contains(key)) messages.Add(() => { send(a, "OnTriggerEnter", b); send(b, "OnTriggerEnter", a); });
						continue;
					}
					Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
					Vector3 normal = separate(a, b, ra, rb);
					if (touching.Contains(key)) continue;
					Collision ca = contact(b, va - vb, normal, ra, rb), cb = contact(a, vb - va, normal, rb, ra);
					messages.Add(() => { send(a, "OnCollisionEnter", ca); send(b, "OnCollisionEnter", cb); });
				}
			foreach (Tuple<Collider, Collider> key in touching)
				if (!now.Contains(key))
				{
					Collider a = key.Item1, b = key.Item2;
					bool trigger = a.isTrigger || b.isTrigger;
					string message = trigger ? "OnTriggerExit" : "OnCollisionExit";
					messages.Add(() =>
					{
						send(a, message, trigger ? (object)b : new Collision { collider = b, contacts = new ContactPoint[0] });
						send(b, message, trigger ? (object)a : new Collision { collider = a, contacts = new ContactPoint[0] });
					});
				}
			touching = now;
			foreach (Action message in messages) message();
		}

		/// <summary>Pushes the moving body (or both, half each) out along the axis of least overlap; returns the normal from b to a.</summary>
		static Vector3 separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb)
		{
			Bounds ba = a.bounds, bb = b.bounds;
			int axis = 0;
			float best = float.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				float overlap = Math.Min(ba.max[i], bb.max[i]) - Math.Max(ba.min[i], bb.min[i]);
				if (overlap < best) { best = overlap; axis = i; }
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = ba.center[axis] >= bb.center[axis] ? 1 : -1;
			bool ma = ra != null && !ra.isKinematic, mb = rb != null && !rb.isKinematic;
			float share = ma && mb ? 0.5f : 1;
			if (ma) { ra.position += normal * best * share; ra.velocity -= normal * Math.Min(0, Vector3.Dot(ra.velocity, normal)); }
			if (mb) { rb.position -= normal * best * share; rb.velocity -= normal * Math.Max(0, Vector3.Dot(rb.velocity, normal)); }
			return normal;
		}

		static Collision contact(Collider other, Vector3 relative, Vector3 normal, Rigidbody own, Rigidbody theirs)
		{
			float mass = own != null ? own.mass : theirs.mass;
			Vector3 along = normal * Vector3.Dot(relative, normal);
			Bounds b = other.bounds;
			return new Collision
			{
				collider = other,
				relativeVelocity = relative,
				impactForceSum = along * mass / Time.fixedDeltaTime,
				frictionForceSum = (relative - along) * 0.4f * mass / Time.fixedDeltaTime,
				contacts = new ContactPoint[] { new ContactPoint { point = b.center + Vector3.Scale(b.extents, normal), normal = normal } }
			};
		}

		static void send(Collider c, string message, object arg)
		{
			if (c.destroyed) return;
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		internal static void reset() { touching.Clear(); }
	}
}
