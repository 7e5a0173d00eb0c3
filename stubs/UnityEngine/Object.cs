// Stand-in for the Unity engine: objects, game objects, components and the scene that holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (a ? (object)a : null) == (b ? (object)b : null);
		public static bool operator !=(Object a, Object b) => !(a == b);

		internal Object Shallow() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => Copy(original, null, Quaternion.identity);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, position, rotation);

		static T Copy<T>(T original, Vector3? position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var copies = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			// Fields that point inside the copied hierarchy point at the copies.
			foreach (Object c in copies.Values.ToList())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && copies.TryGetValue(o, out Object mine))
							f.SetValue(c, mine);
			Host.Awaken(copy.Hierarchy());
			return original is GameObject ? (T)(Object)copy : (T)copies[original];
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Host.Destroy(obj, t);
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			scene.Add(this);
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type t in components.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Host.Awaken(Hierarchy());
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.Awaken(new[] { this });
			return c;
		}

		/// <summary>
		/// This stub compares the whole name and takes the first active match. Unity's
		/// GameObject.Find also reads slash-separated paths, which this stub does not.
		/// </summary>
		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal List<GameObject> Hierarchy() =>
			new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy())).ToList();

		internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
		{
			var go = (GameObject)Shallow();
			copies[this] = go;
			scene.Add(go);
			go.components = new List<Component>();
			foreach (Component c in components)
			{
				var mine = (Component)c.Shallow();
				copies[c] = mine;
				go.Attach(mine);
				if (mine is MonoBehaviour b) b.awoken = b.started = false;
				if (mine is Transform t)
				{
					go.transform = t;
					t.children = new List<Transform>();
					t.parentTransform = parent;
					parent?.children.Add(t);
				}
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(go.transform, copies);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Host.StartCoroutine(this, routine);
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent => parentTransform;

		/// <summary>
		/// Parent scale is ignored here. Unity's world position also applies each parent's scale,
		/// while this stub applies only the parent's rotation and offset.
		/// </summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		/// <summary>
		/// This looks only among direct children by exact name, whereas Unity's Transform.Find also
		/// follows paths such as a/b.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

		public bool IsChildOf(Transform p) => this == p || parent != null && parent.IsChildOf(p);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
