// Stand-in for the Unity engine: Physics (raycasts against box colliders, and a plain motion step).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Not a physics engine. Each step every non-kinematic Rigidbody on an active object moves by
	/// velocity * dt (no gravity, no friction), swept in small sub-steps so it
	/// never passes through a collider.
	/// Contact rule: two enabled box colliders are in contact while they overlap (touching faces do not
	/// count). A contact needs a non-kinematic body on at least one side; when it starts,
	/// OnCollisionEnter(Collision) goes to both objects (once, until they are KeepMargin apart).
	/// - A mover that reaches a non-kinematic body at rest (slower than 0.1) knocks it: that body
	///   falls over (turned 90 degrees towards the hit direction, lowered to lie on y = 0) and moves off
	///   with the mover's speed, away from the mover's centre; the mover goes on 10% slower. Two
	///   moving bodies pass through each other (their contact is found after the moves, message only),
	///   and so does a mover through a body it is already in contact with.
	/// - A mover that moves into a kinematic body or a collider without a Rigidbody is stopped there
	///   (the velocity into it is removed, bounced by the average bounciness). A collider that the
	///   mover already overlapped when its move began never stops it (the lane floor under the ball).
	/// - A resting non-kinematic body that something else moves onto (a kinematic sweeper moved by its
	///   transform) is knocked the same way, with that thing's speed.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		const float SubStep = 0.02f;      // longest sub-step of a sweep, in units
		const float Skin = 1e-4f;         // overlap shallower than this is only touching
		const float HitSlowdown = 0.9f;   // the mover keeps 90% of its speed after knocking a body
		const float MaxPushSpeed = 20f;   // cap on the speed estimated from a transform jump
		const float RestSpeed = 0.1f;     // only a body slower than this is knocked by a hit
		const float KeepMargin = 0.05f;   // a contact lasts until the boxes are this far apart

		static HashSet<long> s_Contacts = new HashSet<long>();
		static Dictionary<int, Vector3> s_LastCenters = new Dictionary<int, Vector3>();

		// ------------------------------------------------------------------ raycasts

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		/// <summary>Nearest hit on an enabled box collider of an active object whose layer is in the mask;
		/// a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Box b;
				if (!BoxOf(c, out b)) continue;
				float t;
				Vector3 n;
				if (RayBox(ray.origin, ray.direction, b, out t, out n) && t <= best)
				{
					best = t;
					found = true;
					hitInfo.m_Collider = c;
					hitInfo.m_Distance = t;
					hitInfo.m_Point = ray.GetPoint(t);
					hitInfo.m_Normal = n;
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit hit;
			return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// ------------------------------------------------------------------ motion

		/// <summary>One physics step; Host.Frame calls it once per frame.</summary>
		internal static void Step(float dt)
		{
			if (dt <= 0f) return;   // paused (timeScale 0)
			List<Collider> colliders = LiveColliders();
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Host.SceneObjects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null) bodies.Add(rb);
			}

			foreach (Rigidbody rb in bodies)
			{
				if (rb == null || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				if (rb.velocity.sqrMagnitude == 0f) continue;
				Move(rb, rb.velocity * dt, colliders);
			}

			// contacts that began without a sweep (things moved by their transform), then the new set
			var now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
			{
				Collider a = colliders[i];
				if (a == null || !a.enabled) continue;
				Box ba;
				if (!BoxOf(a, out ba)) continue;
				Rigidbody ra = a.attachedRigidbody;
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider b = colliders[j];
					if (b == null || !b.enabled) continue;
					Rigidbody rbb = b.attachedRigidbody;
					if (!IsDynamic(ra) && !IsDynamic(rbb)) continue;
					if (ra != null && ra == rbb) continue;
					Box bb;
					if (!BoxOf(b, out bb)) continue;
					Vector3 n;
					long key = Key(a, b);
					if (!Overlap(ba, bb, 0f, out n))
					{
						if (s_Contacts.Contains(key) && Overlap(ba, bb, KeepMargin, out n)) now.Add(key);
						continue;
					}
					now.Add(key);
					if (s_Contacts.Contains(key)) continue;
					s_Contacts.Add(key);
					Vector3 va = VelocityOf(a, ba.c, dt), vb = VelocityOf(b, bb.c, dt);
					if (AtRest(ra) && vb.sqrMagnitude > RestSpeed * RestSpeed)
						Knock(ra, bb.c, Mathf.Min(vb.magnitude, MaxPushSpeed), vb);
					else if (AtRest(rbb) && va.sqrMagnitude > RestSpeed * RestSpeed)
						Knock(rbb, ba.c, Mathf.Min(va.magnitude, MaxPushSpeed), va);
					SendCollision(a, b, va - vb);
				}
			}
			s_Contacts = now;

			s_LastCenters.Clear();
			foreach (Collider c in colliders)
			{
				Box b;
				if (c != null && BoxOf(c, out b)) s_LastCenters[c.physicsId] = b.c;
			}
		}

		static void Move(Rigidbody rb, Vector3 d, List<Collider> colliders)
		{
			Transform t = rb.transform;
			Collider mc = rb.gameObject.GetComponent<Collider>();
			Box start;
			if (mc == null || !mc.enabled || !BoxOf(mc, out start))
			{
				t.position = t.position + d;
				return;
			}

			var others = new List<Collider>();
			var startOverlap = new HashSet<Collider>();
			foreach (Collider c in colliders)
			{
				if (c == null || c == mc || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				if (c.attachedRigidbody == rb) continue;
				Box cb;
				if (!BoxOf(c, out cb)) continue;
				others.Add(c);
				Vector3 n;
				if (Overlap(start, cb, 0f, out n)) startOverlap.Add(c);
			}

			Vector3 p0 = t.position;
			Vector3 free = Vector3.zero;
			var handled = new HashSet<Collider>();
			int steps = Mathf.Max(1, Mathf.CeilToInt(d.magnitude / SubStep));
			for (int i = 1; i <= steps; i++)
			{
				Vector3 off = d * ((float)i / steps);
				Box b = start;
				b.c = start.c + off;
				bool blocked = false;
				foreach (Collider o in others)
				{
					if (handled.Contains(o) || o == null || !o.enabled) continue;
					Rigidbody orb = o.attachedRigidbody;
					if (IsDynamic(orb) && !AtRest(orb)) continue;   // two movers: the overlap pass in Step
					Box ob;
					if (!BoxOf(o, out ob)) continue;
					Vector3 n;
					if (!Overlap(b, ob, 0f, out n)) continue;
					handled.Add(o);
					long key = Key(mc, o);
					bool wasTouching = s_Contacts.Contains(key);
					if (IsDynamic(orb))
					{
						if (wasTouching) continue;
						s_Contacts.Add(key);
						Vector3 rel = rb.velocity - orb.velocity;
						Knock(orb, b.c, rb.velocity.magnitude, rb.velocity);
						rb.velocity = rb.velocity * HitSlowdown;
						SendCollision(mc, o, rel);
					}
					else if (!startOverlap.Contains(o))
					{
						blocked = true;
						Vector3 rel = rb.velocity - (orb != null ? orb.velocity : Vector3.zero);
						float vn = Vector3.Dot(rb.velocity, n);
						if (vn < 0f)
						{
							float bounce = (Bounciness(mc) + Bounciness(o)) * 0.5f;
							rb.velocity = rb.velocity - (1f + bounce) * vn * n;
						}
						if (!wasTouching)
						{
							s_Contacts.Add(key);
							SendCollision(mc, o, rel);
						}
					}
					else if (!wasTouching)
					{
						s_Contacts.Add(key);
						SendCollision(mc, o, rb.velocity - (orb != null ? orb.velocity : Vector3.zero));
					}
				}
				if (blocked) break;
				free = off;
			}
			if (rb != null && t != null) t.position = p0 + free;
		}

		/// <summary>The body falls over towards the hit direction, lies on y = 0 and moves off with the
		/// given speed, away from the hitter's centre.</summary>
		static void Knock(Rigidbody body, Vector3 hitterCenter, float speed, Vector3 hitterVelocity)
		{
			Transform t = body.transform;
			Collider c = body.gameObject.GetComponent<Collider>();
			Box b;
			Vector3 center = (c != null && BoxOf(c, out b)) ? b.c : t.position;
			Vector3 dir = center - hitterCenter;
			dir.y = 0f;
			if (dir.sqrMagnitude < 1e-8f) { dir = hitterVelocity; dir.y = 0f; }
			if (dir.sqrMagnitude < 1e-8f) dir = Vector3.forward;
			dir = dir.normalized;

			if (Vector3.Angle(t.up, Vector3.up) < 45f)
				t.rotation = Quaternion.AngleAxis(90f, Vector3.Cross(Vector3.up, dir)) * t.rotation;

			if (c != null && BoxOf(c, out b))
			{
				float halfHeight = 0f;
				for (int k = 0; k < 3; k++) halfHeight += Mathf.Abs(b.axis(k).y) * b.h[k];
				Vector3 p = t.position;
				p.y += halfHeight - b.c.y;
				t.position = p;
			}
			body.velocity = dir * speed;
		}

		// ------------------------------------------------------------------ helpers

		static bool IsDynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

		static bool AtRest(Rigidbody rb) { return IsDynamic(rb) && rb.velocity.sqrMagnitude < RestSpeed * RestSpeed; }

		static float Bounciness(Collider c)
		{
			return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.physicsId, y = b.physicsId;
			if (x > y) { int s = x; x = y; y = s; }
			return ((long)x << 32) | (uint)y;
		}

		static Vector3 VelocityOf(Collider c, Vector3 center, float dt)
		{
			Rigidbody rb = c.attachedRigidbody;
			if (IsDynamic(rb)) return rb.velocity;
			Vector3 last;
			if (dt > 0f && s_LastCenters.TryGetValue(c.physicsId, out last)) return (center - last) / dt;
			return Vector3.zero;
		}

		static void SendCollision(Collider a, Collider b, Vector3 relativeVelocityOfA)
		{
			Deliver(a, b, relativeVelocityOfA);
			Deliver(b, a, -relativeVelocityOfA);
		}

		/// <summary>OnCollisionEnter on the collider's object (and on its Rigidbody's object when that is
		/// a parent), describing the other side.</summary>
		static void Deliver(Collider self, Collider other, Vector3 relativeVelocity)
		{
			if (self == null || other == null) return;
			var col = new Collision();
			col.m_Collider = other;
			col.m_Rigidbody = other.attachedRigidbody;
			col.m_RelativeVelocity = relativeVelocity;
			GameObject go = self.gameObject;
			go.SendMessage("OnCollisionEnter", col, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
				rb.gameObject.SendMessage("OnCollisionEnter", col, SendMessageOptions.DontRequireReceiver);
		}

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Host.SceneObjects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled) list.Add(c);
			}
			return list;
		}

		// ------------------------------------------------------------------ box geometry

		/// <summary>An oriented box in world space: centre, rotation and half extents.</summary>
		struct Box
		{
			public Vector3 c;
			public Quaternion r;
			public Vector3 h;
			public Vector3 axis(int k) { return r * (k == 0 ? Vector3.right : k == 1 ? Vector3.up : Vector3.forward); }
		}

		static bool BoxOf(Collider col, out Box box)
		{
			box = new Box();
			BoxCollider bc = col as BoxCollider;
			if (bc == null) return false;
			Transform t = bc.transform;
			Vector3 s = t.lossyScale;
			box.r = t.rotation;
			box.c = t.position + box.r * Vector3.Scale(bc.center, s);
			Vector3 size = Vector3.Scale(bc.size, s);
			box.h = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
			return true;
		}

		/// <summary>Separating-axis test; true when the boxes, grown by margin, overlap deeper than Skin on
		/// every axis. n is the axis of least overlap, pointing from b towards a.</summary>
		static bool Overlap(Box a, Box b, float margin, out Vector3 n)
		{
			n = Vector3.up;
			Vector3[] axes = new Vector3[15];
			int count = 0;
			for (int i = 0; i < 3; i++) axes[count++] = a.axis(i);
			for (int i = 0; i < 3; i++) axes[count++] = b.axis(i);
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
				{
					Vector3 x = Vector3.Cross(a.axis(i), b.axis(j));
					if (x.sqrMagnitude > 1e-6f) axes[count++] = x.normalized;
				}
			Vector3 d = a.c - b.c;
			float least = float.MaxValue;
			for (int k = 0; k < count; k++)
			{
				Vector3 L = axes[k];
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += a.h[i] * Mathf.Abs(Vector3.Dot(a.axis(i), L));
					rb += b.h[i] * Mathf.Abs(Vector3.Dot(b.axis(i), L));
				}
				float dist = Vector3.Dot(d, L);
				float pen = ra + rb + margin - Mathf.Abs(dist);
				if (pen <= Skin) return false;
				if (pen < least)
				{
					least = pen;
					n = dist >= 0f ? L : -L;
				}
			}
			return true;
		}

		/// <summary>Slab test in the box's frame; the entry distance and the face normal.</summary>
		static bool RayBox(Vector3 origin, Vector3 dir, Box b, out float dist, out Vector3 normal)
		{
			dist = 0f;
			normal = Vector3.zero;
			Quaternion inv = Quaternion.Inverse(b.r);
			Vector3 o = inv * (origin - b.c);
			Vector3 d = inv * dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int face = -1;
			float faceSign = 0f;
			for (int k = 0; k < 3; k++)
			{
				if (Mathf.Abs(d[k]) < 1e-9f)
				{
					if (o[k] < -b.h[k] || o[k] > b.h[k]) return false;
					continue;
				}
				float t1 = (-b.h[k] - o[k]) / d[k];
				float t2 = (b.h[k] - o[k]) / d[k];
				float sign = -1f;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
				if (t1 > tmin) { tmin = t1; face = k; faceSign = sign; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (face < 0 || tmin < 0f) return false;   // parallel everywhere, or starting inside/behind
			dist = tmin;
			Vector3 ln = Vector3.zero;
			ln[face] = faceSign;
			normal = b.r * ln;
			return true;
		}
	}
}
