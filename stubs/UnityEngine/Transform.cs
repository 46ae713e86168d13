// Stand-in for the Unity engine: Transform (position, rotation and scale, local and world, and the hierarchy).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	/// <summary>
	/// Local TRS plus parent. A world position or rotation that was set reads back exactly as set
	/// until this transform or one above it changes (scripts compare positions with == and Equals).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		static long s_stamp;
		long m_posStamp, m_rsStamp;           // last change of the local position / rotation or scale
		Vector3 m_worldPos;
		long m_worldPosAt = -1;
		Quaternion m_worldRot;
		long m_worldRotAt = -1;

		void PositionChanged() { m_posStamp = ++s_stamp; }
		void RotationOrScaleChanged() { m_rsStamp = ++s_stamp; }

		bool WorldPosValid()
		{
			if (m_worldPosAt < 0 || m_posStamp > m_worldPosAt)
				return false;
			for (Transform p = m_parent; !ReferenceEquals(p, null); p = p.m_parent)
			{
				if (p.m_posStamp > m_worldPosAt || p.m_rsStamp > m_worldPosAt)
					return false;
			}
			return true;
		}

		bool WorldRotValid()
		{
			if (m_worldRotAt < 0 || m_rsStamp > m_worldRotAt)
				return false;
			for (Transform p = m_parent; !ReferenceEquals(p, null); p = p.m_parent)
			{
				if (p.m_rsStamp > m_worldRotAt)
					return false;
			}
			return true;
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; PositionChanged(); }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; RotationOrScaleChanged(); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; RotationOrScaleChanged(); }
		}

		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(m_parent, null))
					return m_localPosition;
				if (!WorldPosValid())
				{
					m_worldPos = m_parent.TransformPoint(m_localPosition);
					m_worldPosAt = s_stamp;
				}
				return m_worldPos;
			}
			set
			{
				m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value);
				PositionChanged();
				m_worldPos = value;
				m_worldPosAt = m_posStamp;
			}
		}

		public Quaternion rotation
		{
			get
			{
				if (ReferenceEquals(m_parent, null))
					return m_localRotation;
				if (!WorldRotValid())
				{
					m_worldRot = m_parent.rotation * m_localRotation;
					m_worldRotAt = s_stamp;
				}
				return m_worldRot;
			}
			set
			{
				m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value;
				RotationOrScaleChanged();
				m_worldRot = value;
				m_worldRotAt = m_rsStamp;
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		/// <summary>World scale, ignoring the skew that rotated parents would give.</summary>
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = ReferenceEquals(m_parent, null) ? point : m_parent.InverseTransformPoint(point);
			return DivideByScale(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
		}

		static Vector3 DivideByScale(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>With worldPositionStays the world position, rotation and scale are kept.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent))
				return;
			for (Transform p = parent; !ReferenceEquals(p, null); p = p.m_parent)
			{
				if (ReferenceEquals(p, this))
				{
					Debug.LogError("Transform.parent: " + name + " can't be its own ancestor");
					return;
				}
			}
			bool wasActive = m_go.activeInHierarchy;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			Link(parent);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				localScale = ReferenceEquals(parent, null) ? worldScale : DivideByScale(worldScale, parent.lossyScale);
			}
			Host.HierarchyActiveChanged(m_go, wasActive);
		}

		/// <summary>Re-links without touching the local values.</summary>
		internal void Link(Transform parent)
		{
			if (!ReferenceEquals(m_parent, null))
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (!ReferenceEquals(parent, null))
				parent.m_children.Add(this);
			PositionChanged();
			RotationOrScaleChanged();
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			// An out-of-range index throws ArgumentOutOfRangeException from the list here; Unity
			// throws a UnityException, "Transform child out of bounds".
			return m_children[index];
		}

		/// <summary>A direct child by name ("a/b" walks down a path).</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_children)
				{
					if (!child.m_destroyed && child.m_go.m_name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
					return null;
				current = next;
			}
			return current;
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
			else
				rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		public IEnumerator GetEnumerator()
		{
			// Iterates a snapshot of the children, so reparenting or destroying children during a
			// foreach skips none; Unity's enumerator reads the live child list by index.
			return m_children.ToArray().GetEnumerator();
		}
	}
}
