// Stand-in for UnityEngine.GameObject, with the blank scene's rules: Find and FindWithTag create what is
// missing, GetComponent<T> adds a missing component, and an added component gets its public object,
// list and array fields filled as Unity's serializer would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, dontDestroyOnLoad;
		internal string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.loadingAsset;
			transform = new Transform();
			Attach(transform);
			if (!isAsset) Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (!isAsset) Engine.components.Add(c);
		}

		internal static GameObject NewChild(Transform parent, string name)
		{
			bool asset = Engine.loadingAsset;
			Engine.loadingAsset = parent.gameObject.isAsset;
			GameObject g = new GameObject(name);
			Engine.loadingAsset = asset;
			g.transform.Attach(parent);
			return g;
		}

		internal void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform c in transform.children) c.gameObject.Collect(list);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parentRaw is null || transform.parentRaw.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (isAsset || destroyed) return;
			var all = new List<GameObject>();
			Collect(all);
			if (!value) Engine.StopCoroutines(r => all.Contains(r.owner.gameObject));
			else
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
						if (!c.awoken && g.activeInHierarchy) Engine.Awake(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Add(type, 0); }

		internal Component Add(Type type, int depth)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (isAsset) return c;
			if (depth < 2) Fill(c, depth);
			if (activeInHierarchy) Engine.Awake(c);
			return c;
		}

		// What the serializer gives a component of a scene: empty lists and arrays, blank objects.
		void Fill(Component c, int depth)
		{
			// A GameObject, Transform or component field gets a new child object here, while
			// Unity's serializer leaves such a reference null.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				object v = null;
				if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (t == typeof(GameObject)) v = NewChild(transform, f.Name);
				else if (t == typeof(Transform)) v = NewChild(transform, f.Name).transform;
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) v = NewChild(transform, f.Name).Add(t, depth + 1);
				if (v != null) f.SetValue(c, v);
			}
		}

		internal Component Peek(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		/// <summary>
		/// A type with no live component is added and returned here, while Unity's GetComponent
		/// returns null.
		/// </summary>
		public Component GetComponent(Type type)
		{
			Component c = Peek(type);
			if (c is not null || destroyed) return c;
			Type named = Engine.FindType(name.Replace("(Clone)", "").Trim());
			Type concrete = named != null && named.IsSubclassOf(type) && !named.IsAbstract ? named : type.IsAbstract || type.IsInterface ? null : type;
			return concrete == null ? null : Add(concrete, 0);
		}

		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
				if (m == null || c.destroyed) continue;
				found = true;
				Engine.Invoke(c, m, value);
			}
			if (!found) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = Engine.objects.FirstOrDefault(g => g.name == parts[0] && g.transform.parentRaw is null && g.activeInHierarchy) ?? new GameObject(parts[0]);
				return parts.Length > 1 ? root.transform.Find(parts[1]).gameObject : root;
			}
			// A name that matches no active object gives a new root object of that name, while
			// Unity's GameObject.Find returns null.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? new GameObject(name);
		}

		public static GameObject FindWithTag(string tag)
		{
			// With no active object carrying the tag, a new object with that tag is made, while
			// Unity returns null.
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy) ?? new GameObject(tag) { tag = tag };
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
