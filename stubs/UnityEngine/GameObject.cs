// Stand-in for the Unity engine's GameObject: components, activation, lookup by name and
// SendMessage. Not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool kept;
		readonly Transform _transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// An active object with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Creates the component through its constructor, public or not; on an active object it
		/// wakes and is enabled at once. Components that it requires are added first.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
				{
					AddComponent(require.m_Type0);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				Engine.Enable(component);
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject go in Tree())
			{
				T component = go.GetComponent<T>();
				if (go.activeInHierarchy && component != null)
				{
					return component;
				}
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (value == active)
			{
				return;
			}
			if (value)
			{
				active = true;
				Activate();
			}
			else
			{
				Deactivate();
				active = false;
			}
		}

		/// <summary>
		/// Calls the method of that name, public or not, on every component that has one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components.ToArray())
			{
				Engine.Send(component, methodName, value);
			}
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> tree = new List<GameObject> { this };
			foreach (Transform child in transform.children)
			{
				tree.AddRange(child.gameObject.Tree());
			}
			return tree;
		}

		internal void Activate()
		{
			foreach (GameObject go in Tree())
			{
				if (go.activeInHierarchy)
				{
					Array.ForEach(go.components.ToArray(), Engine.Enable);
				}
			}
		}

		internal void Deactivate()
		{
			foreach (GameObject go in Tree())
			{
				if (go.activeInHierarchy)
				{
					Array.ForEach(go.components.ToArray(), Engine.Disable);
				}
			}
		}

		internal void Release()
		{
			foreach (GameObject go in Tree())
			{
				go.destroyed = true;
				go.components.ForEach(component => component.destroyed = true);
				Engine.objects.Remove(go);
			}
			transform.parent = null;
		}
	}
}
