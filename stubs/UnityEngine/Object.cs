// Stand-in for the Unity engine: UnityEngine.Object (names, destroyed-equals-null, Destroy, Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = string.Empty;
		internal bool m_destroyed;
		internal int m_id;

		/// <summary>A component's name is its GameObject's name (a detached one keeps its own).</summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_go, null))
					return c.m_go.m_name;
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_go, null))
					c.m_go.m_name = value;
				else
					m_name = value;
			}
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (other as Object);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		/// <summary>Takes effect at the end of the frame; then the object compares equal to null.</summary>
		public static void Destroy(Object obj)
		{
			Host.QueueDestroy(obj);
		}

		public static Object Instantiate(Object original)
		{
			return Host.Instantiate(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Instantiate(original, true, position, rotation);
		}
	}
}
