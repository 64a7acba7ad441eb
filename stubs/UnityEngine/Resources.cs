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
			if (File.Exists(file + ".png")) return new Texture2D { name = name };
			bool asset = Engine.loadingAsset;
			Engine.loadingAsset = true;
			try
			{
				GameObject root = new GameObject(name);
				if (!File.Exists(file + ".prefab")) { root.activeSelf = false; return root; }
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
					FieldInfo f = last.GetType().GetField(head[0]);
					Type type = Engine.FindType(head[1]), et = f.FieldType.GetGenericArguments()[0];
					IList list = (IList)(f.GetValue(last) ?? Activator.CreateInstance(f.FieldType));
					foreach (string item in line.Substring(colon + 1).Split(','))
					{
						Object o = CreateAsset(type, item.Trim());
						list.Add(o is GameObject g && typeof(Component).IsAssignableFrom(et) ? g.GetComponent(et) : o);
					}
					f.SetValue(last, list);
				}
				return root;
			}
			finally { Engine.loadingAsset = asset; }
		}

		static Object CreateAsset(Type type, string name)
		{
			Object o = type == typeof(GameObject) ? new GameObject(name) { activeSelf = false } : (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}
	}
}
