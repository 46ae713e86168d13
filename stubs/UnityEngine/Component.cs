// Stand-in for the Unity engine: Component and Behaviour (GetComponent and the legacy shortcut properties).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return ReferenceEquals(m_go, null) ? null : m_go.m_transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : Component
		{
			return m_go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_go.GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return m_go.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return m_go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		/// <summary>
		/// This only stores the flag here, while Unity also sends OnEnable or OnDisable when the
		/// value changes on an active object.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}
}
