// Stand-in for the Unity engine: Host, the driver the example and the tests use (scenes, assets, frame loop, input, records).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One entry of GUICalls: what an OnGUI call drew (Rect in GUI coordinates, y down).</summary>
	public class GUIRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;

		public GUIRecord(string kind, Rect rect, string text)
		{
			Kind = kind;
			Rect = rect;
			Text = text;
		}

		public override string ToString()
		{
			return Kind + " " + Rect + " \"" + Text + "\"";
		}
	}

	/// <summary>
	/// Drives the stand-in engine: builds scenes, runs frames, feeds input, and keeps what happened
	/// (log, errors, sounds, GUI calls).
	/// Frame order: queued input, time, Physics.Step, Start/Update, coroutines and Invokes, OnGUI,
	/// end-of-frame coroutines, pending Destroy, one-frame input cleared.
	/// </summary>
	public static class Host
	{
		public static float deltaTime = 1f / 30f;
		public static int Seed = 0;
		public static string PrefsFile = null;
		public static int touchCount;
		public static int screenWidth = 480, screenHeight = 320;

		public static List<string> Log = new List<string>();
		public static List<string> Errors = new List<string>();
		public static List<string> Played = new List<string>();
		public static List<GUIRecord> GUICalls = new List<GUIRecord>();

		// objects
		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Object> s_pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> s_deferredAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> s_invokes = new List<PendingInvoke>();
		static readonly Dictionary<int, Action> s_scenes = new Dictionary<int, Action>();
		static int s_nextId;
		static int s_buildDepth;
		internal static int s_assetDepth;

		// time
		internal static double s_time, s_realtime;
		internal static int s_frameCount;
		internal static float s_timeScale = 1f;
		static bool s_inFrame, s_inEndPhase;

		// input
		static readonly List<Action> s_inputQueue = new List<Action>();
		internal static Vector2 s_mousePos, s_pressPos, s_mouseDelta;
		internal static bool s_mouseDown, s_mouseUp, s_mouseHeld;
		internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		internal static string s_typedText;

		sealed class PendingInvoke
		{
			public MonoBehaviour owner;
			public string method;
			public int frame;
			public double time;
		}

		// ---------------------------------------------------------------- driver API

		/// <summary>Destroys everything and starts over: time, input, records, scenes, PlayerPrefs
		/// (reloaded from PrefsFile if set) and Random (reseeded with Seed).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_gameObjects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
			}
			s_gameObjects.Clear();
			s_behaviours.Clear();
			s_pendingDestroy.Clear();
			s_deferredAwake.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_scenes.Clear();
			s_buildDepth = 0;
			s_assetDepth = 0;
			s_time = 0;
			s_realtime = 0;
			s_frameCount = 0;
			s_timeScale = 1f;
			s_inFrame = false;
			s_inEndPhase = false;
			s_inputQueue.Clear();
			s_mousePos = s_pressPos = s_mouseDelta = Vector2.zero;
			s_mouseDown = s_mouseUp = s_mouseHeld = false;
			s_keysDown.Clear();
			s_typedText = null;
			touchCount = 0;
			Log.Clear();
			Errors.Clear();
			Played.Clear();
			GUICalls.Clear();
			GUI.depth = 0;
			GUI.color = Color.white;
			Application.targetFrameRate = -1;
			PlayerPrefs.ResetStore();
			Random.seed = Seed;
		}

		/// <summary>Writes PlayerPrefs to PrefsFile.</summary>
		public static void Quit()
		{
			PlayerPrefs.WriteFile();
		}

		public static void RegisterScene(int index, Action build)
		{
			s_scenes[index] = build;
		}

		/// <summary>Runs the scene's build; the Awakes of what it creates run after it, in creation order.</summary>
		public static void LoadScene(int index)
		{
			Action build;
			if (!s_scenes.TryGetValue(index, out build))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it is not registered");
				return;
			}
			s_buildDepth++;
			try
			{
				// The build only adds objects beside whatever already exists, while Unity's level
				// load first destroys the objects of the current scene.
				build();
			}
			finally
			{
				s_buildDepth--;
				if (s_buildDepth == 0)
					RunDeferredAwakes();
			}
		}

		/// <summary>Objects created inside `using (Host.Assets()) { }` are prefabs: no messages run on them.</summary>
		public static IDisposable Assets()
		{
			s_assetDepth++;
			return new AssetScope();
		}

		sealed class AssetScope : IDisposable
		{
			bool m_done;

			public void Dispose()
			{
				if (m_done)
					return;
				m_done = true;
				s_assetDepth--;
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Frame()
		{
			s_inFrame = true;
			try
			{
				foreach (Action a in s_inputQueue)
					a();
				s_inputQueue.Clear();

				float dt = Time.deltaTime;
				s_time += dt;
				s_realtime += deltaTime;
				s_frameCount++;

				try
				{
					// Physics steps once per frame by the scaled frame delta, while Unity steps it
					// at a fixed timestep, zero or more times per frame.
					Physics.Step(dt);
				}
				catch (Exception e)
				{
					RecordException(e);
				}

				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (!Runnable(b))
						continue;
					if (!b.m_started)
					{
						b.m_started = true;
						// Each behaviour's Start is followed at once by its own Update here, while
						// Unity runs all pending Starts before any Update of that frame.
						CallMessage(b, "Start", null, false);
						if (!Runnable(b))
							continue;
					}
					CallMessage(b, "Update", null, false);
				}

				foreach (Coroutine c in s_coroutines.ToArray())
				{
					if (c.m_done || c.m_endOfFrame)
						continue;
					if (!CanRun(c))
						Stop(c);
					else if (s_frameCount >= c.m_frame && s_time + 1e-6 >= c.m_time)
						Step(c);
				}
				foreach (PendingInvoke inv in s_invokes.ToArray())
				{
					if (inv.owner.m_destroyed)
					{
						s_invokes.Remove(inv);
					}
					else if (s_frameCount >= inv.frame && s_time + 1e-6 >= inv.time)
					{
						s_invokes.Remove(inv);
						if (!CallMessage(inv.owner, inv.method, null, false))
							Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
					}
				}

				GUICalls.Clear();
				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (Runnable(b) && b.m_started)
					{
						GUI.color = Color.white;
						// OnGUI runs once per frame in this stub, while Unity calls it once per
						// GUI event, so at least a layout and a repaint pass.
						CallMessage(b, "OnGUI", null, false);
					}
				}

				s_inEndPhase = true;
				foreach (Coroutine c in s_coroutines.ToArray())
				{
					if (c.m_done || !c.m_endOfFrame || s_frameCount < c.m_frame)
						continue;
					if (!CanRun(c))
						Stop(c);
					else
						Step(c);
				}
				s_inEndPhase = false;

				ProcessDestroys();

				s_mouseDown = false;
				s_mouseUp = false;
				s_mouseDelta = Vector2.zero;
				s_keysDown.Clear();
			}
			finally
			{
				s_inFrame = false;
				s_inEndPhase = false;
			}
		}

		// input, applied at the start of the next Frame()
		public static void MouseDown(Vector2 screenPos)
		{
			s_inputQueue.Add(delegate
			{
				s_mousePos = screenPos;
				s_pressPos = screenPos;
				s_mouseDown = true;
				s_mouseHeld = true;
			});
		}

		public static void MouseMove(Vector2 screenPos)
		{
			s_inputQueue.Add(delegate
			{
				s_mouseDelta = s_mouseDelta + (screenPos - s_mousePos);
				s_mousePos = screenPos;
			});
		}

		public static void MouseUp(Vector2 screenPos)
		{
			s_inputQueue.Add(delegate
			{
				s_mouseDelta = s_mouseDelta + (screenPos - s_mousePos);
				s_mousePos = screenPos;
				s_mouseUp = true;
				s_mouseHeld = false;
			});
		}

		public static void KeyDown(KeyCode key)
		{
			s_inputQueue.Add(delegate { s_keysDown.Add(key); });
		}

		/// <summary>The next GUI.TextArea call returns this text (once).</summary>
		public static void TypeText(string text)
		{
			s_typedText = text;
		}

		/// <summary>Every live, non-asset GameObject, active or not, in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects
		{
			get { return s_gameObjects.Where(go => !go.m_destroyed && !go.m_isAsset).ToList(); }
		}

		// ---------------------------------------------------------------- objects and lifecycle

		internal static void RegisterGameObject(GameObject go)
		{
			go.m_id = ++s_nextId;
			go.m_isAsset = s_assetDepth > 0;
			s_gameObjects.Add(go);
		}

		/// <summary>Adds a component to its object; with runAwake, fills null serialized fields and
		/// runs (or defers) Awake.</summary>
		internal static void Attach(GameObject go, Component c, bool runAwake)
		{
			c.m_go = go;
			c.m_id = ++s_nextId;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null))
				return;
			if (!go.m_isAsset)
				s_behaviours.Add(mb);
			if (runAwake)
			{
				Serialization.FillNulls(mb);
				RequestAwake(mb);
			}
		}

		static void RequestAwake(MonoBehaviour mb)
		{
			GameObject go = mb.m_go;
			if (mb.m_awoken || mb.m_destroyed || go.m_isAsset)
				return;
			if (s_buildDepth > 0)
			{
				if (!s_deferredAwake.Contains(mb))
					s_deferredAwake.Add(mb);
			}
			else if (go.activeInHierarchy)
			{
				mb.m_awoken = true;
				CallMessage(mb, "Awake", null, false);
			}
		}

		static void RunDeferredAwakes()
		{
			List<MonoBehaviour> list = s_deferredAwake
				.OrderBy(mb => mb.m_go.m_id)
				.ThenBy(mb => mb.m_go.m_components.IndexOf(mb))
				.ToList();
			s_deferredAwake.Clear();
			foreach (MonoBehaviour mb in list)
				RequestAwake(mb);
		}

		/// <summary>After SetActive or a parent change: Awake what became active, stop the coroutines
		/// of what became inactive.</summary>
		internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now && !wasActive)
			{
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false))
					RequestAwake(mb);
			}
			else if (!now && wasActive)
			{
				foreach (Coroutine c in s_coroutines.ToArray())
				{
					if (!CanRun(c))
						Stop(c);
				}
			}
		}

		static bool Runnable(MonoBehaviour b)
		{
			return !b.m_destroyed && b.m_awoken && b.m_enabled && b.m_go.activeInHierarchy;
		}

		internal static void QueueDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed)
				return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (!s_pendingDestroy.Contains(obj))
				s_pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			if (s_pendingDestroy.Count == 0)
				return;
			Object[] list = s_pendingDestroy.ToArray();
			s_pendingDestroy.Clear();
			// Destroyed behaviours get no OnDisable or OnDestroy message here, unlike Unity, which
			// sends OnDestroy to those that had been awoken.
			foreach (Object obj in list)
			{
				GameObject go = obj as GameObject;
				if (!ReferenceEquals(go, null))
				{
					Transform parent = go.m_transform.m_parent;
					if (!ReferenceEquals(parent, null))
						parent.m_children.Remove(go.m_transform);
					DestroyHierarchy(go);
				}
				else if (obj is Component)
				{
					Component c = (Component)obj;
					if (!ReferenceEquals(c.m_go, null))
						c.m_go.m_components.Remove(c);
					c.m_destroyed = true;
				}
				else
				{
					obj.m_destroyed = true;
				}
			}
			s_gameObjects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_deferredAwake.RemoveAll(b => b.m_destroyed);
			s_invokes.RemoveAll(i => i.owner.m_destroyed);
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!CanRun(c))
					Stop(c);
			}
		}

		static void DestroyHierarchy(GameObject go)
		{
			foreach (Transform child in go.m_transform.m_children)
				DestroyHierarchy(child.m_go);
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			go.m_destroyed = true;
		}

		// ---------------------------------------------------------------- Instantiate

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if (ReferenceEquals(srcRoot, null))
			{
				Component comp = original as Component;
				// Only GameObjects and components can be cloned here, while Unity's Instantiate
				// also copies other objects such as materials.
				if (ReferenceEquals(comp, null))
					throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in");
				srcRoot = comp.m_go;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> sources = new List<GameObject>();
			CollectHierarchy(srcRoot.m_transform, sources);

			// the objects and transforms first
			List<GameObject> copies = new List<GameObject>();
			foreach (GameObject src in sources)
			{
				GameObject dst = new GameObject(ReferenceEquals(src, srcRoot) ? src.m_name + "(Clone)" : src.m_name);
				dst.tag = src.tag;
				dst.layer = src.layer;
				dst.m_activeSelf = src.m_activeSelf;
				Transform st = src.m_transform, dt = dst.m_transform;
				map[src] = dst;
				map[st] = dt;
				if (ReferenceEquals(src, srcRoot))
				{
					dt.m_localPosition = place ? position : st.position;
					dt.m_localRotation = place ? rotation : st.rotation;
					dt.m_localScale = st.m_localScale;
				}
				else
				{
					dt.m_localPosition = st.m_localPosition;
					dt.m_localRotation = st.m_localRotation;
					dt.m_localScale = st.m_localScale;
					dt.Link((Transform)map[st.m_parent]);
				}
				copies.Add(dst);
			}

			// then every component, so that references can be remapped
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			for (int i = 0; i < sources.Count; i++)
			{
				foreach (Component sc in sources[i].m_components)
				{
					if (sc is Transform || sc.m_destroyed)
						continue;
					Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
					Attach(copies[i], dc, false);
					map[sc] = dc;
					pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
				}
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
				Serialization.CopyComponent(pair.Key, pair.Value, map);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				MonoBehaviour mb = pair.Value as MonoBehaviour;
				if (!ReferenceEquals(mb, null))
					Serialization.FillNulls(mb);
			}

			// Awake on the copy, in hierarchy order
			foreach (GameObject dst in copies)
			{
				foreach (Component c in dst.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null))
						RequestAwake(mb);
				}
			}
			return map[original];
		}

		static void CollectHierarchy(Transform t, List<GameObject> into)
		{
			into.Add(t.m_go);
			foreach (Transform child in t.m_children)
			{
				if (!child.m_destroyed)
					CollectHierarchy(child, into);
			}
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<(Type, string, bool), MethodInfo> s_messageCache = new Dictionary<(Type, string, bool), MethodInfo>();

		/// <summary>The method of that name on the class or the nearest base class declaring one
		/// (private too): with one parameter taking the argument, or with none.</summary>
		static MethodInfo FindMessage(Type type, string name, bool withArg)
		{
			MethodInfo found;
			var key = (type, name, withArg);
			if (s_messageCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo noArg = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int n = m.GetParameters().Length;
					if (withArg && n == 1 && found == null)
						found = m;
					else if (n == 0)
						noArg = m;
				}
				if (found == null)
					found = noArg;
				if (found != null)
					break;
			}
			s_messageCache[key] = found;
			return found;
		}

		/// <summary>Runs a message if the behaviour has it; exceptions are recorded, not thrown.
		/// Returns whether the method was found.</summary>
		internal static bool CallMessage(MonoBehaviour b, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMessage(b.GetType(), name, withArg);
			if (m == null)
				return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg))
					return false;
				args = new object[] { arg };
			}
			try
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				RecordException(e);
			}
			return true;
		}

		/// <summary>Appends "Type: message (at top frame)" to Errors, and to Log with "ERROR: ".</summary>
		internal static void RecordException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			string text = e.GetType().Name + ": " + e.Message;
			string top = StackTop(e);
			if (top != null)
				text += " (at " + top + ")";
			Errors.Add(text);
			Log.Add("ERROR: " + text);
		}

		static string StackTop(Exception e)
		{
			string trace = e.StackTrace;
			if (trace == null)
				return null;
			string first = null;
			foreach (string raw in trace.Split('\n'))
			{
				string line = raw.Trim();
				if (!line.StartsWith("at "))
					continue;
				line = line.Substring(3);
				int inPos = line.IndexOf(" in ", StringComparison.Ordinal);
				if (inPos >= 0)
				{
					string file = line.Substring(inPos + 4);
					int slash = Math.Max(file.LastIndexOf('/'), file.LastIndexOf('\\'));
					line = line.Substring(0, inPos) + " in " + file.Substring(slash + 1);
				}
				if (first == null)
					first = line;
				if (!line.StartsWith("System."))
					return line;
			}
			return first;
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new ArgumentNullException("routine");
			if (!ReferenceEquals(owner.m_go, null) && !owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static bool CanRun(Coroutine c)
		{
			MonoBehaviour o = c.m_owner;
			return !o.m_destroyed && (ReferenceEquals(o.m_go, null) || (!o.m_go.m_destroyed && o.m_go.activeInHierarchy));
		}

		static void Stop(Coroutine c)
		{
			c.m_done = true;
			s_coroutines.Remove(c);
		}

		/// <summary>Runs the routine to its next yield and decides when it resumes.</summary>
		static void Step(Coroutine c)
		{
			if (c.m_done)
				return;
			c.m_endOfFrame = false;
			bool more;
			try
			{
				more = c.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				RecordException(e);
				more = false;
			}
			if (!more)
			{
				Stop(c);
				return;
			}
			object yielded = c.m_routine.Current;
			c.m_frame = s_frameCount + 1;
			c.m_time = 0;
			// A yielded Coroutine, WWW or any other value resumes next frame here, while Unity
			// waits for a yielded Coroutine to finish and for a WWW to complete.
			if (yielded is WaitForEndOfFrame)
			{
				c.m_endOfFrame = true;
				c.m_frame = (s_inFrame && !s_inEndPhase) ? s_frameCount : s_frameCount + 1;
			}
			else if (yielded is WaitForSeconds)
			{
				c.m_time = s_time + ((WaitForSeconds)yielded).m_seconds;
			}
		}

		internal static void ScheduleInvoke(MonoBehaviour owner, string method, float delay)
		{
			PendingInvoke inv = new PendingInvoke();
			inv.owner = owner;
			inv.method = method;
			inv.frame = s_frameCount + 1;
			inv.time = s_time + delay;
			s_invokes.Add(inv);
		}
	}
}
