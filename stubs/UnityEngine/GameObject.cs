// Stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage, legacy shortcuts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_name = name;
			Host.RegisterGameObject(this);
			m_transform = new Transform();
			Host.Attach(this, m_transform, false);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (!t.m_go.m_activeSelf)
						return false;
				}
				return true;
			}
		}

		/// <summary>Activating runs pending Awakes; deactivating stops the coroutines below.</summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			// In this stub only pending Awakes and coroutine stopping follow, while Unity also
			// sends OnEnable or OnDisable to the affected behaviours.
			Host.HierarchyActiveChanged(this, was);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_components)
			{
				T t = c as T;
				if (t != null && !c.m_destroyed)
					return t;
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>This object and every descendant, depth first; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(m_transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !t.m_go.activeInHierarchy)
				return;
			foreach (Component c in t.m_go.m_components)
			{
				T tc = c as T;
				if (tc != null && !c.m_destroyed)
					found.Add(tc);
			}
			foreach (Transform child in t.m_children.ToArray())
				Collect(child, includeInactive, found);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Awake runs at once when this object is active (deferred inside Host.LoadScene).</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return m_transform;
			// Unlike Unity, components named by a RequireComponent attribute on the type are not
			// added along with this one.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Host.Attach(this, c, true);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>The first live, active, non-asset object with exactly this name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.s_gameObjects)
			{
				// Compares the whole name only, while Unity's GameObject.Find also accepts a path
				// with '/' separators and searches down it.
				if (!go.m_destroyed && !go.m_isAsset && go.m_name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		/// <summary>Calls the named method on every MonoBehaviour of this active object (disabled ones too).</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (m_destroyed || m_isAsset || !activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && !mb.m_destroyed)
					received |= Host.CallMessage(mb, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
