// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): Unity's null rule, hierarchy cloning, life-cycle messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool destroyed;
		internal bool keptOnLoad;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool alive(Object o) { return (object)o != null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return !alive(a) && !alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return alive(o); }
		/// <summary>
		/// Returns only the name, while Unity's ToString also adds the type in parentheses, as in
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// An original that is neither a GameObject nor a Component fails the cast here with an
		/// InvalidCastException, while Unity can instantiate any Object, such as a
		/// ScriptableObject.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = Cloner.CloneHierarchy(source);
			return (Object)map[original];
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = Cloner.CloneHierarchy(source, position, rotation);
			return (Object)map[original];
		}
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (alive(obj) && !World.pendingDestroy.Contains(obj)) World.pendingDestroy.Add(obj);
		}
		/// <summary>
		/// For a child, this stub marks the root of its hierarchy as kept, whereas Unity honours
		/// DontDestroyOnLoad only for root objects and logs a warning for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		bool _activeSelf = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			World.objects.Add(this);
		}
		internal GameObject(string name, bool register) : this(name)
		{
			if (!register) World.objects.Remove(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && !isPrefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void SetActiveQuiet(bool value) { _activeSelf = value; }

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			List<GameObject> hierarchy = transform.hierarchyObjects();
			List<bool> before = hierarchy.ConvertAll(g => g.activeInHierarchy);
			_activeSelf = value;
			for (int i = 0; i < hierarchy.Count; i++)
			{
				if (before[i] == hierarchy[i].activeInHierarchy) continue;
				foreach (Component c in hierarchy[i].components.ToArray())
				{
					if (value) World.wake(c);
					else c.disable();
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			World.wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			foreach (GameObject go in transform.hierarchyObjects())
			{
				if (!go.activeInHierarchy && go != this) continue;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in transform.hierarchyObjects())
				if (go.activeInHierarchy || go == this)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed) found.Add(c as T);
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// Components are called whether or not the object is active, while Unity sends no messages
		/// to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && World.invoke(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started, onEnableDone;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		internal virtual bool isEnabled { get { return true; } }
		internal bool isActiveAndEnabled { get { return !destroyed && isEnabled && gameObject.activeInHierarchy; } }
		internal void disable()
		{
			if (onEnableDone) { onEnableDone = false; World.invoke(this, "OnDisable", null); }
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal override bool isEnabled { get { return _enabled; } }
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!value) disable();
				else World.wake(this);
			}
		}
	}

	public class Coroutine { internal IEnumerator routine; internal MonoBehaviour owner; internal float resumeTime; internal int resumeFrame; }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			World.coroutines.Add(co);
			World.step(co);
			return co;
		}
		public void StopAllCoroutines() { World.coroutines.RemoveAll(c => c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Vector3 position
		{
			get { return _parent == null ? localPos : _parent.TransformPoint(localPos); }
			set { localPos = _parent == null ? value : _parent.rotation.inverse * (value - _parent.position); }
		}
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion rotation
		{
			get { return _parent == null ? localRot : _parent.rotation * localRot; }
			set { localRot = _parent == null ? value : _parent.rotation.inverse * value; }
		}
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		/// <summary>
		/// Transforms in this stub have no scale, so a point is mapped by position and rotation
		/// alone, while Unity's TransformPoint also applies the scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * p; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal List<GameObject> hierarchyObjects()
		{
			List<GameObject> list = new List<GameObject> { gameObject };
			foreach (Transform child in children) list.AddRange(child.hierarchyObjects());
			return list;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The types passed in are ignored, so adding a component here never adds the components it
	/// requires, as Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
		public RequireComponent(Type type, Type type2) { }
	}

	/// <summary>
	/// Instantiate as Unity does it: new component instances, then the serialized fields copied, with
	/// references into the cloned hierarchy pointed at the clones.
	/// </summary>
	static class Cloner
	{
		internal static Dictionary<object, object> CloneHierarchy(GameObject source, Vector3? position = null, Quaternion? rotation = null)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> originals = source.transform.hierarchyObjects();
			foreach (GameObject o in originals)
			{
				GameObject c = new GameObject(o == source ? o.name + "(Clone)" : o.name, false);
				c.layer = o.layer;
				c.SetActiveQuiet(o.activeSelf);
				map[o] = c;
				map[o.transform] = c.transform;
				foreach (Component oc in o.components)
				{
					if (oc is Transform || oc.destroyed) continue;
					Component cc = (Component)Activator.CreateInstance(oc.GetType(), true);
					cc.gameObject = c;
					c.components.Add(cc);
					map[oc] = cc;
				}
			}
			foreach (GameObject o in originals)
			{
				Transform ct = ((GameObject)map[o]).transform;
				if (o != source) ct.parent = (Transform)map[o.transform.parent];
				ct.localPosition = o.transform.localPosition;
				ct.localRotation = o.transform.localRotation;
			}
			GameObject root = (GameObject)map[source];
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					copyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Object).Assembly);
			foreach (GameObject o in originals) World.objects.Add((GameObject)map[o]);
			foreach (GameObject o in originals)
				foreach (Component c in ((GameObject)map[o]).components.ToArray()) World.wake(c);
			return map;
		}

		static void copyFields(object from, object to, Dictionary<object, object> map, bool engineType)
		{
			// The walk stops below Behaviour, so Behaviour's private enabled flag is not copied
			// and a clone of a disabled behaviour starts enabled, while Unity's Instantiate keeps
			// the enabled state.
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engineType && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && serializable(f.FieldType))) continue;
					f.SetValue(to, copyValue(f.GetValue(from), map, engineType));
				}
		}

		static bool serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
		}

		static object copyValue(object value, Dictionary<object, object> map, bool engineType)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || engineType) return value;
			if (value is Array)
			{
				Array a = (Array)value, copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(copyValue(a.GetValue(i), map, false), i);
				return copy;
			}
			if (value is IList && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(copyValue(item, map, false));
				return copy;
			}
			if (t.Assembly == typeof(Object).Assembly) return value;
			object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			copyFields(value, clone, map, false);
			return clone;
		}
	}
}
