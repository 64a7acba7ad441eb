// Stand-in for UnityEngine's Resources and TextAsset: assets read from Resources/ beside the program
// (text files, blank textures, prefabs described in text) and blank prefabs where no file exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			if (!cache.TryGetValue(path, out o)) cache[path] = o = Read(path);
			return o;
		}

		static Object Read(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			foreach (string ext in new[] { ".xml", ".json", ".txt" })
				if (File.Exists(file + ext)) return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
			if (File.Exists(file + ".png")) return CreateAsset(Engine.FindType("Texture2D"), name);
			bool asset = Engine.loadingAsset;
			Engine.loadingAsset = true;
			try
			{
				GameObject root = new GameObject(name);
				if (!File.Exists(file + ".prefab")) { root.activeSelfRaw = false; return root; }
				Component last = null;
				foreach (string raw in File.ReadAllLines(file + ".prefab"))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					if (line.StartsWith("component "))
					{
						last = root.AddComponent(Engine.FindType(line.Substring(10).Trim()));
						continue;
					}
					int colon = line.IndexOf(':');
					string[] head = line.Substring(0, colon).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					FieldInfo f = last.GetType().GetField(head[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					Type type = head[1] == "GameObject" ? typeof(GameObject) : Engine.FindType(head[1]);
					var items = new List<object>();
					foreach (string item in line.Substring(colon + 1).Split(','))
						if (item.Trim().Length > 0) items.Add(CreateAsset(type, item.Trim()));
					Type ft = f.FieldType, et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
					for (int i = 0; i < items.Count; i++)
						if (items[i] is GameObject g && typeof(Component).IsAssignableFrom(et)) items[i] = g.GetComponent(et);
					if (ft.IsArray)
					{
						Array a = Array.CreateInstance(et, items.Count);
						for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
						f.SetValue(last, a);
					}
					else
					{
						IList list = (IList)(f.GetValue(last) ?? Activator.CreateInstance(ft));
						foreach (object item in items) list.Add(item);
						f.SetValue(last, list);
					}
				}
				return root;
			}
			finally { Engine.loadingAsset = asset; }
		}

		static Object CreateAsset(Type type, string name)
		{
			Object o;
			if (type == typeof(GameObject)) o = new GameObject(name) { activeSelfRaw = false };
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name) { activeSelfRaw = false }.AddComponent(type);
			else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else o = (Object)Activator.CreateInstance(type, 2, 2);
			o.name = name;
			return o;
		}
	}
}
