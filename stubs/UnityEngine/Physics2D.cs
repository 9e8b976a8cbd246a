// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, Collision2D, LayerMask,
// Physics2D queries and RaycastHit2D): bodies moved at each fixed step without gravity, overlaps of axis-aligned boxes,
// trigger enter / exit and collision enter / stay messages, no push-apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D
	{
		Dynamic,
		Kinematic,
		Static,
	}

	public enum ForceMode2D
	{
		Force,
		Impulse,
	}

	public class Rigidbody2D : Component
	{
		// a force changes the velocity by force / mass * dt, an impulse by impulse / mass
		public float drag;
		public float mass = 1f;
		[SerializeField] private RigidbodyType2D _bodyType = RigidbodyType2D.Dynamic;
		[NonSerialized] private Vector2 _velocity;
		[NonSerialized] private Vector2 _force;
		[NonSerialized] private bool _hasMoveTarget;
		[NonSerialized] private Vector2 _moveTarget;

		public RigidbodyType2D bodyType
		{
			get => _bodyType;
			set
			{
				_bodyType = value;
				if (value == RigidbodyType2D.Static)
				{
					_velocity = Vector2.zero;
					_force = Vector2.zero;
					_hasMoveTarget = false;
				}
			}
		}

		public Vector2 velocity
		{
			get => _velocity;
			set
			{
				if (_bodyType != RigidbodyType2D.Static)
				{
					_velocity = value;
				}
			}
		}

		/// <summary>The body's place: its object's world position.</summary>
		public Vector2 position => transform.position;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (_bodyType != RigidbodyType2D.Dynamic)
			{
				return;
			}
			if (mode == ForceMode2D.Impulse)
			{
				_velocity += force / mass;
			}
			else
			{
				_force += force / mass;
			}
		}

		/// <summary>The body is put there at the next fixed step.</summary>
		public void MovePosition(Vector2 position)
		{
			if (_bodyType == RigidbodyType2D.Static)
			{
				return;
			}
			_moveTarget = position;
			_hasMoveTarget = true;
		}

		internal void _Step(float dt)
		{
			Vector2 force = _force;
			_force = Vector2.zero;
			if (_bodyType == RigidbodyType2D.Static)
			{
				return;
			}
			Transform t = transform;
			Vector3 p = t.position;
			if (_hasMoveTarget)
			{
				_hasMoveTarget = false;
				t.position = new Vector3(_moveTarget.x, _moveTarget.y, p.z);
				return;
			}
			if (_bodyType == RigidbodyType2D.Dynamic)
			{
				_velocity += force * dt;
				_velocity *= 1f / (1f + drag * dt);
			}
			if (_velocity.x != 0f || _velocity.y != 0f)
			{
				t.position = new Vector3(p.x + _velocity.x * dt, p.y + _velocity.y * dt, p.z);
			}
		}
	}

	public abstract class Collider2D : Behaviour
	{
		private static int s_nextId;

		public bool isTrigger;
		public Vector2 offset;
		[NonSerialized] internal readonly int _id = ++s_nextId;
		[NonSerialized] internal int _epoch;

		/// <summary>The Rigidbody2D on this object or the nearest one up its parents.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		internal override void _OnEnableChange(bool on)
		{
			base._OnEnableChange(on);
			if (on)
			{
				// a collider enabled or activated anew starts fresh pairs, even if no step saw it off
				_epoch++;
			}
		}

		/// <summary>
		/// The offset is scaled by the object's lossy scale but never turned by its rotation, which
		/// Unity also applies to a collider's offset.
		/// </summary>
		internal Vector2 _Center()
		{
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
		}

		internal abstract Physics2D.Shape _Shape();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		/// <summary>
		/// The box stays axis-aligned whatever the object's rotation, while Unity turns a
		/// BoxCollider2D with its transform.
		/// </summary>
		internal override Physics2D.Shape _Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Physics2D.Shape(_Center(), new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f));
		}
	}

	/// <summary>What a collision message says about the other side.</summary>
	public class Collision2D
	{
		/// <summary>
		/// Only transform is offered here; Unity's Collision2D also gives the other collider,
		/// rigidbody and gameObject, the contact points and the relative velocity.
		/// </summary>
		private readonly Collider2D _collider;
		private readonly Rigidbody2D _rigidbody;

		internal Collision2D(Collider2D collider, Rigidbody2D rigidbody)
		{
			_collider = collider;
			_rigidbody = rigidbody;
		}

		/// <summary>The other body's transform, or the other collider's when it has no body.</summary>
		public Transform transform => _rigidbody != null ? _rigidbody.transform : _collider.transform;
	}

	public struct RaycastHit2D
	{
		/// <summary>
		/// Only transform is offered here; Unity's RaycastHit2D also exposes collider, point,
		/// normal and distance, and converts to false for a missed hit.
		/// </summary>
		internal Collider2D _collider;
		internal float _distance;

		/// <summary>The hit body's transform, or the hit collider's when it has no body.</summary>
		public Transform transform
		{
			get
			{
				if (_collider == null)
				{
					return null;
				}
				Rigidbody2D rb = _collider.attachedRigidbody;
				return rb != null ? rb.transform : _collider.transform;
			}
		}
	}

	public struct LayerMask
	{
		/// <summary>The mask of the named layers (unknown names add nothing).</summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = ProjectSettings.Layer(name);
				if (layer >= 0 && layer < 32)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}

	public static class Physics2D
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);

		private static readonly bool[,] s_ignored = new bool[32, 32];
		private static Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();

		private sealed class Contact
		{
			public Collider2D A;
			public Collider2D B;
			public Rigidbody2D BodyA;
			public Rigidbody2D BodyB;
			public bool Trigger;
			public int EpochA;
			public int EpochB;
		}

		internal readonly struct Shape
		{
			public readonly Vector2 Center;
			public readonly Vector2 Half;

			public Shape(Vector2 center, Vector2 half)
			{
				Center = center;
				Half = half;
			}
		}

		internal static void Install()
		{
			Array.Clear(s_ignored);
			s_contacts = new Dictionary<long, Contact>();
			Engine.PhysicsStep -= Step;
			Engine.PhysicsStep += Step;
			Engine.SceneUnloading -= ForgetContacts;
			Engine.SceneUnloading += ForgetContacts;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			s_ignored[layer1, layer2] = ignore;
			s_ignored[layer2, layer1] = ignore;
		}

		/// <summary>Active enabled colliders (triggers too) on the mask's layers that overlap the box (no rotation: angle is not used).</summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			Shape box = new Shape(point, new Vector2(Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f));
			return LiveColliders()
				.Where(c => InMask(c, layerMask) && Overlap(box, c._Shape()))
				.ToArray();
		}

		/// <summary>Every collider the segment meets (one that holds the origin at distance 0), nearest first.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in LiveColliders())
			{
				if (InMask(c, layerMask) && Cast(c._Shape(), origin, dir, distance, out float d))
				{
					hits.Add(new RaycastHit2D { _collider = c, _distance = d });
				}
			}
			return hits.OrderBy(h => h._distance).ToArray();
		}

		private static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

		private static List<Collider2D> LiveColliders()
		{
			return Engine.AllComponents<Collider2D>().Where(c => c.enabled).ToList();
		}

		private static void ForgetContacts()
		{
			s_contacts = new Dictionary<long, Contact>();
		}

		// ---------- the fixed step ----------

		private static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Engine.AllComponents<Rigidbody2D>())
			{
				rb._Step(dt);
			}

			List<Collider2D> colliders = LiveColliders();
			Shape[] shapes = colliders.Select(c => c._Shape()).ToArray();
			Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<Contact> begun = new List<Contact>();
			List<Contact> stayed = new List<Contact>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					if (ra != null && ra == rb)
					{
						continue;
					}
					if (s_ignored[a.gameObject.layer & 31, b.gameObject.layer & 31])
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					bool reported = trigger
						? Moves(ra) || Moves(rb)
						: IsDynamic(ra) || IsDynamic(rb);
					if (!reported || !Overlap(shapes[i], shapes[j]))
					{
						continue;
					}
					if (a._id > b._id)
					{
						(a, b) = (b, a);
						(ra, rb) = (rb, ra);
					}
					long key = Key(a, b);
					if (s_contacts.TryGetValue(key, out Contact old) && old.Trigger == trigger && old.EpochA == a._epoch && old.EpochB == b._epoch)
					{
						now[key] = old;
						if (!trigger)
						{
							stayed.Add(old);
						}
						continue;
					}
					Contact c = new Contact { A = a, B = b, BodyA = ra, BodyB = rb, Trigger = trigger, EpochA = a._epoch, EpochB = b._epoch };
					now[key] = c;
					begun.Add(c);
				}
			}
			List<Contact> ended = s_contacts.Where(kv => !now.TryGetValue(kv.Key, out Contact c) || c != kv.Value).Select(kv => kv.Value).ToList();
			s_contacts = now;

			// Only trigger pairs get an exit message, while Unity also sends OnCollisionExit2D
			// when a collision pair stops touching.
			foreach (Contact c in ended)
			{
				if (c.Trigger)
				{
					Send(c, "OnTriggerExit2D");
				}
			}
			foreach (Contact c in begun)
			{
				Send(c, c.Trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
			}
			// Collision pairs that go on touching get OnCollisionStay2D, but overlapping trigger
			// pairs get no OnTriggerStay2D, which Unity sends at each step while they overlap.
			foreach (Contact c in stayed)
			{
				Send(c, "OnCollisionStay2D");
			}
		}

		private static bool Moves(Rigidbody2D rb) => rb != null && rb.bodyType != RigidbodyType2D.Static;

		private static bool IsDynamic(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

		private static long Key(Collider2D a, Collider2D b) => ((long)a._id << 32) | (uint)b._id;

		/// <summary>To the scripts of each collider's object and of its body's object, about the other side.</summary>
		private static void Send(Contact c, string message)
		{
			object aboutB = c.Trigger ? c.B : new Collision2D(c.B, c.BodyB);
			object aboutA = c.Trigger ? c.A : new Collision2D(c.A, c.BodyA);
			SendTo(c.A, c.BodyA, message, aboutB);
			SendTo(c.B, c.BodyB, message, aboutA);
		}

		private static void SendTo(Collider2D self, Rigidbody2D body, string message, object arg)
		{
			GameObject go = self.gameObject;
			if (go != null && go.activeInHierarchy)
			{
				Engine.SendMessage(go, message, arg);
			}
			GameObject bodyGo = body != null ? body.gameObject : null;
			if (bodyGo != null && bodyGo != go && bodyGo.activeInHierarchy)
			{
				Engine.SendMessage(bodyGo, message, arg);
			}
		}

		// ---------- shapes ----------

		private static bool Overlap(Shape a, Shape b)
		{
			return Math.Abs(a.Center.x - b.Center.x) < a.Half.x + b.Half.x
				&& Math.Abs(a.Center.y - b.Center.y) < a.Half.y + b.Half.y;
		}

		/// <summary>Distance along the unit direction at which the segment enters the shape (0 when it starts inside).</summary>
		private static bool Cast(Shape s, Vector2 origin, Vector2 dir, float maxDistance, out float distance)
		{
			distance = 0f;
			float tMin = 0f, tMax = maxDistance;
			if (!Slab(origin.x, dir.x, s.Center.x - s.Half.x, s.Center.x + s.Half.x, ref tMin, ref tMax)
				|| !Slab(origin.y, dir.y, s.Center.y - s.Half.y, s.Center.y + s.Half.y, ref tMin, ref tMax))
			{
				return false;
			}
			distance = tMin;
			return true;
		}

		private static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1E-08f)
			{
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2)
			{
				(t1, t2) = (t2, t1);
			}
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}
	}
}
