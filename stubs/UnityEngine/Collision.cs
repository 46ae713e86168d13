// Stand-in for the Unity engine: Collision (what OnCollisionEnter receives: the other side of the contact).
namespace UnityEngine
{
	public class Collision
	{
		internal Collider m_Collider;
		internal Rigidbody m_Rigidbody;
		internal Vector3 m_RelativeVelocity;

		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
	}
}
