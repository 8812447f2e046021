// Stand-in for the Unity engine's objects (UnityEngine): game objects, components, transforms and behaviours,
// only what src/ and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// The scripts destroy only game objects.
		public static void Destroy(Object obj) => Host.doomed.Add((GameObject)obj);

		// Copies a game object's hierarchy with its components; references into it point at the copy's own parts.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			// Only a game object can be the original here, since this cast throws for anything
			// else; Unity's Instantiate also takes a component and returns the copy's matching
			// component.
			var source = (GameObject)(Object)original;
			Transform copy = Copy(source.transform, map);
			copy.gameObject.name = source.name + "(Clone)";
			copy.position = position;
			copy.rotation = rotation;
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
				{
					// Only public instance fields are carried over to the copies; Unity also
					// copies private fields marked SerializeField.
					foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						object value = field.GetValue(from);
						field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mine) ? mine : value);
					}
				}
			}
			return (T)map[original];
		}

		static Transform Copy(Transform from, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.gameObject.name) { tag = from.gameObject.tag, layer = from.gameObject.layer };
			go.SetActive(from.gameObject.activeSelf);
			go.transform.localPosition = from.localPosition;
			go.transform.localRotation = from.localRotation;
			map[from.gameObject] = go;
			foreach (var c in from.gameObject.components)
			{
				map[c] = c is Transform ? go.transform : go.AddComponent(c.GetType());
			}
			foreach (var child in from.children)
			{
				Copy(child, map).SetParent(go.transform, false);
			}
			return go.transform;
		}

		public static T FindObjectOfType<T>() where T : Object => Host.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Host.roots.Add(transform);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public bool CompareTag(string tag) => this.tag == tag;
		public void SetActive(bool value) => activeSelf = value;

		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (var child in transform.children)
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) => Host.Active().FirstOrDefault(g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		/// <summary>
		/// Set only in this stub; Unity's eulerAngles can also be read.
		/// </summary>
		public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public int childCount => children.Count;

		public void Translate(Vector3 translation) => position += rotation * translation;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

		// Only the form that keeps the local position (worldPositionStays false) is called.
		public void SetParent(Transform p, bool worldPositionStays)
		{
			(parent?.children ?? Host.roots).Remove(this);
			parent = p;
			(p?.children ?? Host.roots).Add(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Host.timers.Add(new Host.Timer { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Host.timers.RemoveAll(t => t.target == this);
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Prints the clip's name instead of playing it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
	}
}
