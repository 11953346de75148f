// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): named objects with components, found by name, copied, kept across scenes and
// destroyed as Unity does it; MonoBehaviour messages are called by name. No rendering or physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object tests false, as in Unity.
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null || go.destroyed) return;
			go.destroyed = true;
			Engine.objects.Remove(go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) b.Send("OnDestroy");
			}
		}

		// Copies the object with new components of the same kinds, named as Unity names a clone.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject(from.name + "(Clone)");
			copy.activeSelf = from.activeSelf;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in from.components.Where(c => !(c is Transform)))
				copy.components.Add(c.CopyTo(copy));
			return copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			((GameObject)(c != null ? c.gameObject : target)).keep = true;
		}

		// The components of type T on active objects (for the host).
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;

		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			transform.rotation = Quaternion.Euler(0, 0, 0);
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			Engine.Change(this, "active", name + (activeSelf ? " shown" : " hidden"), name + (value ? " shown" : " hidden"));
			activeSelf = value;
		}

		// Finds an active object by name.
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		// Calls the named method on every MonoBehaviour of the object (as for OnMouseUp).
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Send(methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject to)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = to;
			return c;
		}
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}

		// Calls a message by name, as Unity does; an exception is logged and the game goes on.
		internal void Send(string message)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try {
				m.Invoke(this, null);
			}
			catch (TargetInvocationException e) {
				Engine.LogException(e);
			}
		}
	}
}
