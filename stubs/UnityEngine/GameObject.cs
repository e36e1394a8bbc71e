// Stand-in for the Unity engine: GameObject and Transform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;

		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponentRaw(typeof(Transform));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponentRaw(typeof(T)); }

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			c.OnAdded();
			return c;
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (wasActive != activeInHierarchy) Engine.Activate(this);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return null;
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type && !c.destroyed);
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(Transform node, bool includeInactive, List<T> found) where T : Component
		{
			foreach (Component c in node.gameObject.components)
				if (c is T t && !c.destroyed) found.Add(t);
			foreach (Transform child in node.children)
				if (includeInactive || child.gameObject.activeSelf) Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				received |= t.gameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		private bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				received = true;
				Engine.Call(c, m, value);
			}
			return received;
		}

		/// <summary>
		/// Only an exact whole name matches here. Unity's GameObject.Find also accepts a
		/// slash-separated path from parent to child, which finds nothing in this stub.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.Find(o => !o.destroyed && o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentNode;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws its own UnityException.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public Transform root { get { return parentNode == null ? this : parentNode.root; } }

		public Transform parent
		{
			get { return parentNode; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				AttachTo(value);
				position = worldPosition;
				rotation = worldRotation;
				if (wasActive != gameObject.activeInHierarchy) Engine.Activate(gameObject);
			}
		}

		internal void AttachTo(Transform newParent)
		{
			if (parentNode != null) parentNode.children.Remove(this);
			parentNode = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Vector3 position
		{
			// Ignores scale, which this Transform lacks; Unity's world position also applies each
			// parent's scale.
			get { return parentNode == null ? localPosition : parentNode.position + parentNode.rotation * localPosition; }
			set { localPosition = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * (value - parentNode.position); }
		}

		public Quaternion rotation
		{
			get { return parentNode == null ? localRotation : parentNode.rotation * localRotation; }
			set { localRotation = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * value; }
		}

		internal override void CopyInto(Component copy, Dictionary<Object, Object> map)
		{
			var t = (Transform)copy;
			t.localPosition = localPosition;
			t.localRotation = localRotation;
		}
	}
}
