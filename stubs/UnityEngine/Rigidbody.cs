// Stand-in for the Unity engine: Rigidbody (moved by Physics.Step; no gravity, no friction).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] float m_Drag = 0f;
		[SerializeField] float m_AngularDrag = 0.05f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic = false;
		[System.NonSerialized] Vector3 m_Velocity;
		[System.NonSerialized] Vector3 m_AngularVelocity;

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		/// <summary>Linear damping as in Unity: velocity *= 1 - drag * dt each step (0 = none).</summary>
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		/// <summary>Kept for callers; the stand-in has no gravity.</summary>
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		/// <summary>Changes velocity at once (ignored on kinematic bodies, as in Unity).</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (m_IsKinematic) return;
			float dt = Time.deltaTime;
			switch (mode)
			{
				case ForceMode.Force: m_Velocity += force / m_Mass * dt; break;
				case ForceMode.Acceleration: m_Velocity += force * dt; break;
				case ForceMode.Impulse: m_Velocity += force / m_Mass; break;
				case ForceMode.VelocityChange: m_Velocity += force; break;
			}
		}

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		/// <summary>Stops the body: velocity and angular velocity become zero.</summary>
		public void Sleep()
		{
			m_Velocity = Vector3.zero;
			m_AngularVelocity = Vector3.zero;
		}

		public void WakeUp() { }
	}
}
