// Stand-in for the Unity 4 engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Written from the game's calls; no engine runs behind it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed object compares equal to null and tests false, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = (object)a == null || a.m_destroyed;
			bool b_null = (object)b == null || b.m_destroyed;
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public override bool Equals(object o)
		{
			return base.Equals(o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal Object copy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, and any other Object fails the cast. Unity's
			// Instantiate also accepts a component and clones its object.
			Transform t = ((GameObject)original).transform;
			return Engine.clone((GameObject)original, t.localPosition, t.localRotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		// The object goes at the end of the frame, or once t seconds have passed.
		public static void Destroy(Object obj, float t)
		{
			Engine.m_destroys.Add(new KeyValuePair<Object, float>(obj, Engine.m_now + t));
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.m_keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_keep;
		internal bool m_prefab;
		Transform m_transform;

		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.m_objects.Add(this);
			Engine.m_version++;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			m_active = value;
			Engine.m_version++;
			if (value)
				Engine.wake(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_transform.m_children.ToArray())
				t.gameObject.SetActiveRecursively(state);
			m_active = state;
			Engine.m_version++;
			if (state)
				Engine.wake(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_components)
			{
				if (c is T && !c.m_destroyed)
					return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.m_gameObject = this;
			// The engine's serializer leaves no public string field null.
			for (Type t = typeof(T); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType == typeof(string) && f.GetValue(c) == null)
						f.SetValue(c, "");
				}
			}
			m_components.Add(c);
			Engine.m_version++;
			Engine.wake(this);
			return c;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			// A missing receiver is only logged as a plain message here, while Unity reports it as
			// an error.
			if (!Engine.call(this, methodName, value))
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// Only active objects are found.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.m_objects)
			{
				// The name is compared whole, so a name with slashes finds nothing here. Unity's
				// Find reads slashes as a path down the hierarchy.
				if (!go.m_destroyed && go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.GetComponent<Renderer>(); } }
		public Animation animation { get { return m_gameObject.GetComponent<Animation>(); } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_started;

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;
		Vector3 m_euler;
		Quaternion m_rotation = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		// Setting the parent keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void attach(Transform value)
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = value;
			Engine.m_version++;
			if (value != null)
				value.m_children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string name)
		{
			// Only direct children are searched and the name is never split into a path, unlike
			// Unity's Transform.Find, which follows slash-separated paths.
			foreach (Transform t in m_children)
			{
				if (t.name == name && !t.gameObject.m_destroyed)
					return t;
			}
			return null;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		// Euler angles are kept in 0..360.
		public Vector3 localEulerAngles
		{
			get { return m_euler; }
			set
			{
				m_euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360));
				m_rotation = Quaternion.Euler(m_euler);
			}
		}

		public Quaternion localRotation
		{
			get { return m_rotation; }
			// The rotation is kept only as Euler angles and rebuilt from them, so the quaternion
			// read back can differ by rounding or have all its signs flipped. Unity stores the
			// quaternion itself.
			set { localEulerAngles = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
	}
}
