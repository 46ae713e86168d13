// Stand-in for the Unity engine: GUIElement, GUIText, GUITexture and the immediate-mode GUI (recorded in Host.GUICalls).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Placed by transform.position in viewport coordinates (0..1); its screen rect (pixels, y up,
	/// as Input.mousePosition) is that point times the screen size plus a pixel offset.
	/// </summary>
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect(Camera camera = null)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, 0f, 0f);
		}

		public bool HitTest(Vector3 screenPosition)
		{
			return HitTest(screenPosition, null);
		}

		/// <summary>True if enabled, active in the hierarchy and the point is inside the screen rect.</summary>
		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			if (!enabled || ReferenceEquals(gameObject, null) || !gameObject.activeInHierarchy)
				return false;
			Rect r = GetScreenRect(camera);
			return screenPosition.x >= r.x && screenPosition.x < r.x + r.width
				&& screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.white;
		public Rect pixelInset;

		/// <summary>(pos.x*W + pixelInset.x, pos.y*H + pixelInset.y, pixelInset.width, pixelInset.height)</summary>
		public override Rect GetScreenRect(Camera camera = null)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public Vector2 pixelOffset;

		public override Rect GetScreenRect(Camera camera = null)
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y, 0f, 0f);
		}
	}

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
	}

	/// <summary>Immediate-mode GUI: every call made in OnGUI is recorded in Host.GUICalls.</summary>
	public class GUI
	{
		public static int depth;
		public static Color color = Color.white;

		static bool Contains(Rect r, Vector2 screenPoint)
		{
			float x = screenPoint.x, y = Screen.height - screenPoint.y;
			return x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}

		/// <summary>True in the frame of a mouse-up when the press and the release were both in the rect.</summary>
		public static bool Button(Rect position, string text)
		{
			Host.GUICalls.Add(new GUIRecord("Button", position, text));
			return Host.s_mouseUp && Contains(position, Host.s_pressPos) && Contains(position, Host.s_mousePos);
		}

		public static void Label(Rect position, string text)
		{
			Host.GUICalls.Add(new GUIRecord("Label", position, text));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, text);
		}

		public static string TextArea(Rect position, string text)
		{
			return TextArea(position, text, -1);
		}

		public static string TextArea(Rect position, string text, GUIStyle style)
		{
			return TextArea(position, text, -1);
		}

		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
		{
			return TextArea(position, text, maxLength);
		}

		/// <summary>Returns the text given to Host.TypeText (once, cut to maxLength), else `text`.</summary>
		public static string TextArea(Rect position, string text, int maxLength)
		{
			string result = text;
			if (Host.s_typedText != null)
			{
				result = Host.s_typedText;
				Host.s_typedText = null;
				if (maxLength >= 0 && result.Length > maxLength)
					result = result.Substring(0, maxLength);
			}
			Host.GUICalls.Add(new GUIRecord("TextArea", position, result));
			return result;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Host.GUICalls.Add(new GUIRecord("DrawTexture", position, ReferenceEquals(image, null) ? string.Empty : image.name));
		}
	}

	public class GUILayout
	{
		public static void Label(string text)
		{
			Host.GUICalls.Add(new GUIRecord("LayoutLabel", new Rect(0f, 0f, 0f, 0f), text));
		}
	}
}
