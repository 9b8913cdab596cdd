// Stand-in for the Unity 4 engine's runtime services: Time, Input, Application, Screen,
// PlayerPrefs, Resources, Debug and LayerMask. Engine itself is stand-in only: it does the
// engine's part for the start and the tests (runs frames, builds scenes, keeps prefabs, takes input).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> m_objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> m_destroys = new List<KeyValuePair<Object, float>>();
		internal static float m_now;
		internal static int m_version;
		internal static bool m_building;
		internal static string m_level;
		internal static string m_press;
		static string s_pressed;
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		public static float deltaTime = 1 / 60f;
		public static string DataPath = ".";
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static bool Quitted;
		public static string Scene;
		public static List<string> Log = new List<string>();
		public static List<string> Gui = new List<string>();
		public static Action<string> Print = Console.WriteLine;

		public static void AddScene(string name, Action build)
		{
			s_scenes[name] = build;
		}

		// A prefab is built once, kept out of every scene, and cloned by Instantiate.
		public static void AddPrefab(string path, Func<GameObject> build)
		{
			m_building = true;
			GameObject go = build();
			m_building = false;
			mark_prefab(go);
			s_prefabs[path] = go;
		}

		static void mark_prefab(GameObject go)
		{
			m_objects.Remove(go);
			m_version++;
			go.m_prefab = true;
			foreach (Transform t in go.transform.m_children)
				mark_prefab(t.gameObject);
		}

		internal static GameObject prefab(string path)
		{
			GameObject go;
			s_prefabs.TryGetValue(path, out go);
			return go;
		}

		// Starts the game afresh on the named scene.
		public static void Start(string scene)
		{
			foreach (GameObject go in m_objects.ToArray())
				destroy_now(go);
			m_destroys.Clear();
			m_level = null;
			s_pressed = null;
			Log.Clear();
			Input.clear();
			Quitted = false;
			m_now = 0;
			load(scene);
		}

		static void load(string name)
		{
			Action build;
			if (!s_scenes.TryGetValue(name, out build))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in m_objects.ToArray())
			{
				if (!go.transform.root.gameObject.m_keep)
					destroy_now(go);
			}
			Physics.clear();
			Scene = name;
			m_building = true;
			build();
			m_building = false;
			foreach (GameObject go in m_objects.ToArray())
			{
				if (go.transform.parent == null)
					wake(go);
			}
		}

		public static void Press(KeyCode key)
		{
			Input.m_next.Add(key);
		}

		public static void Tilt(float x)
		{
			Input.acceleration = new Vector3(x, 0, 0);
		}

		// One touch moving by delta, seen on the next frame.
		public static void Touch(Vector2 delta)
		{
			Input.m_touch = new Touch { deltaPosition = delta };
		}

		// The GUILayout button with this text answers true on the next frame.
		public static void PressButton(string text)
		{
			s_pressed = text;
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - deltaTime / 2 && !Quitted; t += deltaTime)
				Frame();
		}

		public static void Frame()
		{
			m_now += deltaTime;
			Input.begin_frame();
			m_press = s_pressed;
			s_pressed = null;
			List<MonoBehaviour> all = behaviours();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.m_started && live(mb))
				{
					mb.m_started = true;
					invoke(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in all)
			{
				if (mb.m_started && live(mb))
					invoke(mb, "Update", null);
			}
			Physics.triggers();
			Gui.Clear();
			// OnGUI runs once per frame here, after Update. Unity calls it at least twice a frame,
			// for layout and repaint, so here GUILayout code sees only one pass.
			foreach (MonoBehaviour mb in behaviours())
			{
				if (mb.m_started && live(mb))
					invoke(mb, "OnGUI", null);
			}
			foreach (KeyValuePair<Object, float> d in m_destroys.ToArray())
			{
				if (d.Value <= m_now + deltaTime / 2)
				{
					m_destroys.Remove(d);
					destroy_now(d.Key);
				}
			}
			if (m_level != null)
			{
				string level = m_level;
				m_level = null;
				load(level);
			}
		}

		static bool live(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in m_objects)
			{
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static void destroy_now(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c != null)
				{
					c.m_destroyed = true;
					c.gameObject.m_components.Remove(c);
					m_version++;
				}
				return;
			}
			foreach (Transform t in go.transform.m_children.ToArray())
				destroy_now(t.gameObject);
			foreach (Component c in go.m_components)
				c.m_destroyed = true;
			go.transform.attach(null);
			go.m_destroyed = true;
			m_objects.Remove(go);
			m_version++;
		}

		// Awake runs once on the active components of a scene object, outside a scene build.
		internal static void wake(GameObject go)
		{
			if (m_building || go.m_prefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_awake)
				{
					mb.m_awake = true;
					invoke(mb, "Awake", null);
				}
			}
			foreach (Transform t in go.transform.m_children.ToArray())
				wake(t.gameObject);
		}

		static MethodInfo method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!s_methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				s_methods[key] = m;
			}
			return m;
		}

		static bool invoke(Component c, string name, object value)
		{
			MethodInfo m = method(c.GetType(), name);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		// Calls the method on every component of the object that has it; false when none has.
		internal static bool call(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (Component c in go.m_components.ToArray())
				found |= invoke(c, name, value);
			return found;
		}

		// Clones the whole hierarchy with its components, points references inside it at the
		// clones, places it, then wakes it.
		internal static GameObject clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool building = m_building;
			m_building = true;
			GameObject go = clone_tree(original, null, map);
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			go.transform.rotation = rotation;
			foreach (Object o in map.Values)
			{
				for (Type t = o.GetType(); t != typeof(Component) && o is Component; t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(o);
						Object to;
						if (v is Object && map.TryGetValue((Object)v, out to))
							f.SetValue(o, to);
					}
				}
			}
			m_building = building;
			wake(go);
			return go;
		}

		static GameObject clone_tree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.m_active = src.m_active;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.attach(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)c.copy();
				copy.m_gameObject = go;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
				{
					mb.m_awake = false;
					mb.m_started = false;
				}
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform t in src.transform.m_children)
				clone_tree(t.gameObject, go.transform, map);
			return go;
		}

		// The texts of the visible labels and of the last frame's GUILayout controls.
		public static List<string> Labels()
		{
			List<string> texts = new List<string>();
			foreach (GameObject go in m_objects)
			{
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.enabled && go.activeInHierarchy && label.text != "")
					texts.Add((go.transform.parent == null ? "" : go.transform.parent.name + "/") + go.name + ": " + label.text);
			}
			texts.AddRange(Gui);
			return texts;
		}
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step of Engine.deltaTime, 1/60 unless changed. Unity gives the measured duration
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only these keys exist, with values 0 to 7, unlike Unity's KeyCode, where A is 97.
		/// </summary>
		None, A, E, Q, W, Escape, Home, Menu
	}

	public struct Touch
	{
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> m_next = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		internal static Touch? m_touch;

		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		/// <summary>
		/// At most one touch, holding only a delta and lasting one frame after Engine.Touch.
		/// Unity's Touch also carries position, phase and finger id.
		/// </summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		internal static void clear()
		{
			m_next.Clear();
			s_down.Clear();
			s_up.Clear();
			m_touch = null;
			touches = new Touch[0];
			acceleration = new Vector3();
		}

		// A pressed key is down on one frame and up on the next.
		internal static void begin_frame()
		{
			s_up = s_down;
			s_down = m_next;
			m_next = new HashSet<KeyCode>();
			touches = m_touch.HasValue ? new Touch[] { m_touch.Value } : new Touch[0];
			m_touch = null;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return s_up.Contains(key);
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor, Android
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Engine.DataPath; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }

		// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.m_level = name;
		}

		public static void Quit()
		{
			Engine.Quitted = true;
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
		/// <summary>
		/// Fixed at 800, unlike Unity, where it is the current screen width.
		/// </summary>
		public static int width = 800;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only and lost when the process ends, unlike Unity's PlayerPrefs, which
		/// are saved to disk.
		/// </summary>
		static Dictionary<string, object> s_prefs = new Dictionary<string, object>();

		public static void DeleteAll()
		{
			s_prefs.Clear();
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// A registered prefab, else a text file under Resources/, else null as for a missing asset.
		public static Object Load(string path)
		{
			GameObject go = Engine.prefab(path);
			if (go != null || path == "")
				return go;
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path));
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				// Only .txt and .xml files become TextAssets here. Unity also imports .bytes files
				// as TextAsset.
				if (file.EndsWith(".txt") || file.EndsWith(".xml"))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.Log.Add(line);
			Engine.Print(line);
		}

		// Lines are drawn only in the editor's scene view; there is none here.
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class LayerMask
	{
		static Dictionary<string, int> s_layers = new Dictionary<string, int>();

		public static int NameToLayer(string layerName)
		{
			int layer;
			if (!s_layers.TryGetValue(layerName, out layer))
			{
				// Any name gets a layer, numbered from 8 in order of first request. Unity returns
				// -1 for a name not defined among the project's layers.
				layer = 8 + s_layers.Count;
				s_layers[layerName] = layer;
			}
			return layer;
		}
	}
}
