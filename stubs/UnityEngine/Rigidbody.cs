// Stand-in for the Unity engine: Rigidbody (moved by Physics.Step; no gravity, no friction).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic = false;
		[System.NonSerialized] Vector3 m_Velocity;

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		/// <summary>Kept for callers; the stand-in has no gravity.</summary>
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		/// <summary>Changes velocity at once (ignored on kinematic bodies, as in Unity).</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic) return;
			float dt = Time.deltaTime;
			switch (mode)
			{
				case ForceMode.Force: m_Velocity += force / m_Mass * dt; break;
				case ForceMode.Impulse: m_Velocity += force / m_Mass; break;
			}
		}

		/// <summary>Stops the body: velocity becomes zero.</summary>
		public void Sleep()
		{
			m_Velocity = Vector3.zero;
		}
	}
}
