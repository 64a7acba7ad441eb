// Stand-in for UnityEngine.Object: names, Instantiate (clones a GameObject tree with its
// components and field values), Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType,
// and the Unity rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; } = "";
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here, and a component throws an
			// InvalidCastException, while Unity's Instantiate also clones a component together
			// with its object.
			GameObject source = (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			if (source.isAsset) root.activeSelf = true;
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			var all = new List<GameObject>();
			root.Collect(all);
			foreach (GameObject g in all)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (!c.awoken) Engine.Awake(c);
			return root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(s.name);
			g.activeSelf = s.activeSelf;
			g.tag = s.tag;
			map[s] = g;
			map[s.transform] = g.transform;
			Transform t = g.transform;
			t.localPosition = s.transform.localPosition;
			t.localRotation = s.transform.localRotation;
			t.localScale = s.transform.localScale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				g.Attach(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in s.transform.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			// Every instance field is copied except delegates, private and non-serialized ones
			// included, while Unity's Instantiate copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(Remap(e, map));
				return n;
			}
			return v;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			// The cast makes a component throw an InvalidCastException, while Unity's Destroy
			// removes just that component.
			if (!Dead(obj)) Engine.pendingDestroys.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.now + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is not null) g.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.components)
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
			return null;
		}
	}
}
