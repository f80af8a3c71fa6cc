// Stand-in for the Unity engine's UnityEngine.Object: names, the destroyed-equals-null test, and
// finding, copying, keeping and destroying scene objects. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as Object;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		static GameObject GameObjectOf(Object target)
		{
			Component component = target as Component;
			return component != null ? component.gameObject : (GameObject)target;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObjectOf(target).kept = true;
		}

		/// <summary>
		/// The first component of the type on an active object.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				Component component = go.GetComponent(type);
				if (go.activeInHierarchy && component != null)
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// This stub destroys the object at once, unlike Unity, which destroys it only after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object target)
		{
			if (target == null)
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go == null)
			{
				Component component = (Component)target;
				Engine.Disable(component);
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				return;
			}
			go.Deactivate();
			go.Release();
		}

		/// <summary>
		/// Copies an object with its children and components; fields of the copy that referred to a
		/// part of the original refer to the matching part of the copy.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			// This stub accepts only a GameObject, unlike Unity, where copying a component copies
			// its GameObject and returns the new component.
			GameObject copy = Copy((GameObject)original, copies);
			copy.name = original.name + "(Clone)";
			foreach (Object part in copies.Values)
			{
				for (Type type = part.GetType(); part is Component && type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = field.GetValue(part) as Object;
						if ((object)value != null && copies.ContainsKey(value))
						{
							field.SetValue(part, copies[value]);
						}
					}
				}
			}
			copy.Activate();
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component component in original.components)
			{
				if (component is Transform == false)
				{
					// In this stub the clone is shallow, so arrays and lists stay shared with the
					// original, unlike Unity, which gives the clone its own serialized copies.
					Component part = (Component)component.MemberwiseClone();
					part.gameObject = copy;
					part.awoken = false;
					part.started = false;
					copy.components.Add(part);
					copies[component] = part;
				}
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copies).transform.parent = copy.transform;
			}
			return copy;
		}
	}
}
