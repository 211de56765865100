// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour (lifecycle messages, Invoke, coroutines), with Instantiate's hierarchy cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only components of active objects are searched, so FindObjectsOfType&lt;GameObject&gt;()
		/// gives an empty array in this stub, while Unity returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (var go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components) if (c is T t) found.Add(t);
			return found.ToArray();
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return Cloner.Clone(original, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Cloner.Clone(original, Tuple.Create(position, rotation));
		}

		// The real work happens at the end of the frame (after t seconds of scaled time).
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj is null) return;
			Engine.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Engine.now + t));
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (tr.parent is null || tr.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(tr is RectTransform)) tr = tr.ToRect();
				return tr;
			}
			// [RequireComponent] and [DisallowMultipleComponent] are not read here: Unity adds the
			// required components and refuses a second copy of a disallowed one, and this stub
			// does neither.
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is Behaviour b) Engine.Refresh(b);
			return c;
		}
		internal void SetTransform(Transform t) { tr = t; }

		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t) return t;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components) if (c is T t) list.Add(t);
			foreach (var child in go.tr.children) Collect(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (Transform t = tr; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name containing '/' finds nothing here, while Unity
			// reads it as a path down the hierarchy.
			foreach (var go in Engine.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that no object carries, defined or not, gives null in this stub, where Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal virtual void Cloned() { }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; Engine.Refresh(this); }
		}
		public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal double waitUntil;
		internal int resumeFrame;
		internal Coroutine waitingOn;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Engine.Print("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
			Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, method = m, due = Engine.now + time, rate = repeatRate });
		}
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Engine.Print("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.methodName == methodName) c.done = true;
		}
	}

	// Instantiate: clones a whole hierarchy and points references into the original at the clone.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static T Clone<T>(T original, Tuple<Vector3, Quaternion> place) where T : Object
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Objects that are neither a GameObject nor a Component get a shallow copy that keeps
			// their name and shares their arrays and lists, while Unity's Instantiate copies
			// serialized fields and appends "(Clone)" to the name.
			if (src == null) return (T)memberwise.Invoke(original, null);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Engine.suspend++;
			GameObject root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			var rt = root.transform;
			rt.localPosition = src.transform.position; rt.localRotation = src.transform.rotation;
			if (place != null) { rt.position = place.Item1; rt.rotation = place.Item2; }
			foreach (var pair in map) if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			Engine.suspend--;
			Engine.RefreshTree(root);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			if (!src.activeSelf) go.SetActive(false);
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			if (st is RectTransform) t = t.ToRect();
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[st] = t;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				// Every field is copied as it stands, private and non-serialized ones included,
				// and readonly fields and collections other than arrays and List<T> stay shared
				// with the original after Remap; Unity's Instantiate copies only serialized fields
				// and leaves the rest as a fresh instance sets them.
				var copy = (Component)memberwise.Invoke(c, null);
				copy.go = go;
				if (copy is MonoBehaviour mb) { mb.awoken = mb.isOn = mb.started = false; }
				copy.Cloned();
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in st.children.ToArray())
				CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					object v = f.GetValue(c), n = RemapValue(v, map);
					if (!ReferenceEquals(v, n)) f.SetValue(c, n);
				}
		}

		static object RemapValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
			if (v is Events.UnityEventBase e) return e.CloneRemapped(map);
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) copy.Add(RemapValue(item, map));
				return copy;
			}
			return v;
		}

		// A listener on an object of the hierarchy (or a lambda that holds one) calls the clone's.
		internal static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
		{
			object target = d.Target;
			if (target is Object o) target = map.TryGetValue(o, out var n) ? n : o;
			else if (target != null && target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
			{
				var fields = target.GetType().GetFields(Fields);
				if (Array.Exists(fields, f => f.GetValue(d.Target) is Object v && map.ContainsKey(v)))
				{
					target = memberwise.Invoke(target, null);
					foreach (var f in fields) f.SetValue(target, RemapValue(f.GetValue(target), map));
				}
			}
			return ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
		}
	}
}
