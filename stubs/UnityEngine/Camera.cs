// Stand-in for the Unity engine: Camera (a perspective projection from its transform).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;

		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		/// <summary>The first enabled camera on an active object tagged "MainCamera", else null.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects)
				{
					if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		/// <summary>Camera-space direction (z = 1) through a screen point; (0,0) is bottom-left.</summary>
		Vector3 LocalDirection(Vector3 screen)
		{
			float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float nx = Screen.width > 0 ? screen.x / Screen.width * 2f - 1f : 0f;
			float ny = Screen.height > 0 ? screen.y / Screen.height * 2f - 1f : 0f;
			return new Vector3(nx * tan * aspect, ny * tan, 1f);
		}

		/// <summary>Ray from the near plane through the screen point, along the view.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = LocalDirection(position);
			Vector3 dir = t.rotation * local;
			return new Ray(t.position + dir * m_NearClipPlane, dir);
		}

		/// <summary>World point under the screen point, position.z units in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			return t.position + t.rotation * (LocalDirection(position) * position.z);
		}

		/// <summary>Screen position of a world point; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float tan = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(0f, 0f, local.z);
			float nx = local.x / (local.z * tan * aspect);
			float ny = local.y / (local.z * tan);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
