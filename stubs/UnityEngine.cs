//Stand-in for the Unity engine's UnityEngine namespace, which is a whole engine and not rebuilt here:
//only the members that src/ and the host in example/ call. The host builds the scenes and runs the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Max(0f, Math.Min(1f, t));
		}
	}

	public static class Time
	{
		//Every frame lasts a sixtieth of a second
		public static float deltaTime = 1f / 60f;
	}

	public static class Application
	{
		public static string loadedLevelName;
		//The level that LoadLevel asked for, loaded by the host when the frame ends
		public static string levelToLoad;

		public static void LoadLevel(string name)
		{
			levelToLoad = name;
		}
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class GameObject
	{
		//The objects of the loaded scene, in creation order
		public static List<GameObject> sceneObjects = new List<GameObject>();

		public string name;
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		private List<Component> _components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			sceneObjects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in _components)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Calls the named method, public or not, on each component that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in _components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	/// <summary>
	/// A box centred on its object's position.
	/// </summary>
	public class Collider2D : Component
	{
		public Vector2 size;
		public bool isTrigger;
	}

	public struct RaycastHit2D
	{
		public Vector2 normal;
	}

	public class Animator : Component
	{
		private static Dictionary<int, string> _stateNames = new Dictionary<int, string>();

		//The name of the state played last
		public string state;

		public static int StringToHash(string name)
		{
			int hash = name.GetHashCode();
			_stateNames[hash] = name;
			return hash;
		}

		public void Play(int stateNameHash)
		{
			state = _stateNames[stateNameHash];
		}
	}
}
