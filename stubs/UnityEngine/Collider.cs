// Stand-in for the Unity engine: Collider (a Component with its own enabled flag, as in Unity 4).
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] PhysicMaterial m_SharedMaterial;

		static int s_NextId;
		internal readonly int physicsId = System.Threading.Interlocked.Increment(ref s_NextId);

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>The physics material; a collider without one gets its own on first use, so callers
		/// can set bounciness on it.</summary>
		public PhysicMaterial sharedMaterial
		{
			get { if (m_SharedMaterial == null) m_SharedMaterial = new PhysicMaterial(); return m_SharedMaterial; }
			set { m_SharedMaterial = value; }
		}

		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		/// <summary>The Rigidbody on this object, or else on the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}
}
