// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's scripts call, run by
// EngineLoop in place of Unity's player loop. Not Unity's code; plain behaviour written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		private static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Gives the name alone, where Unity's Object.ToString appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>Deep copy of a GameObject and its children, as a root at the given pose.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneStructure(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) c.CopyInto((Component)pair.Value, map);
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Engine.Activate(copy);
			if (original is Component) return map[original];
			return copy;
		}

		private static GameObject CloneStructure(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.activeSelfValue = source.activeSelfValue;
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (parent != null) copy.transform.AttachTo(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponentRaw(c.GetType());
			foreach (Transform child in source.transform.children.ToArray())
				CloneStructure(child.gameObject, copy.transform, map);
			return copy;
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			// A Transform falls through to the last branch and is only flagged destroyed here.
			// Unity refuses to destroy a Transform and logs an error instead.
			if (obj is GameObject go) Engine.DestroyObject(go);
			else if (obj is Component c && !(c is Transform)) Engine.DestroyComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		/// <summary>Called once the component is on its object (RequireComponent work).</summary>
		internal virtual void OnAdded() { }

		/// <summary>Copies what Unity serializes (public fields) into a clone, remapping references inside the copy.</summary>
		internal virtual void CopyInto(Component copy, Dictionary<Object, Object> map)
		{
			// Copies public fields only; Unity's Instantiate also copies private fields marked
			// SerializeField.
			for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(copy, CloneValue(f.GetValue(this), map));
			if (this is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
		}

		internal static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CloneValue(array.GetValue(i), map), i);
				return result;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object item in list) result.Add(CloneValue(item, map));
				return result;
			}
			if (!type.IsDefined(typeof(SerializableAttribute)) || value is Delegate) return null;
			object clone = Activator.CreateInstance(type, true);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(clone, CloneValue(f.GetValue(value), map));
			return clone;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb) Engine.RefreshEnabled(mb);
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal double resumeTime;
		internal Coroutine waitingOn;
		internal int lastFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// Starts the coroutine whether or not the owner is active. Unity refuses to start a
			// coroutine on an inactive object and logs an error.
			var co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == (object)this) co.done = true;
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
