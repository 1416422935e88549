// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour); not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName ?? ""; set => objectName = value; }

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			// The root of the object's hierarchy is marked, unlike the engine, which warns and
			// keeps nothing when the object is not a root.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object Instantiate(Object original) => Cloner.Instantiate(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
		/// <summary>
		/// Only the name is returned, where the engine adds the type in brackets.
		/// </summary>
		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			isAsset = Engine.buildingAsset;
			if (!isAsset) Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Host call: what a scene file would hold. Awake follows when the object is in the scene and active.</summary>
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (!isAsset) Engine.pendingAwake.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault(c => !((Object)(object)c).destroyed);
		public T[] GetComponentsInChildren<T>() where T : class
		{
			var list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list) where T : class
		{
			if (!t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>().Where(c => !((Object)(object)c).destroyed));
			foreach (var child in t.children.ToArray()) Collect(child, list);
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (var child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.Trim('/').Split('/', 2);
				var top = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0] && o.activeInHierarchy);
				var t = top?.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		/// <summary>
		/// A tag that no object uses gives an empty array here, unlike the engine, which throws for
		/// a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public Camera camera => gameObject.camera;
		public Animation animation => gameObject.animation;
		public GUITexture guiTexture => gameObject.guiTexture;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Messages.Find(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
