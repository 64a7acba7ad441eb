// Stand-in for the Unity player loop (stand-in only, used by the host and tests): frames at a fixed
// 60 a second, lifecycle messages, coroutines, Invoke, end-of-frame destroys, scene loads and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<GameObject, double>> pendingDestroys = new List<KeyValuePair<GameObject, double>>();
		internal static bool loadingAsset;
		internal static double now;
		static int phase;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; public int frame; }

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		static Dictionary<string, Type> types;
		internal static Type FindType(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				foreach (Type t in typeof(Engine).Assembly.GetTypes())
					if (typeof(Object).IsAssignableFrom(t)) types.TryAdd(t.Name, t);
			}
			Type r;
			return types.TryGetValue(name, out r) ? r : null;
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.Error.WriteLine(e.ToString());
		}

		internal static void Invoke(Component c, MethodInfo m, object arg)
		{
			try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (Exception e) { Report(e); }
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
		}

		internal static void Awake(Component c)
		{
			c.awoken = true;
			Call(c, "Awake");
		}

		static bool Live(Component c) { return c.started && c.isEnabled && c.gameObject.activeInHierarchy; }

		public static void Step()
		{
			Input.BeginFrame();
			// Every frame lasts a fixed sixtieth of a second times timeScale, where Unity measures
			// the real time elapsed between frames.
			Time.deltaTime = Time.timeScale / 60f;
			now += Time.deltaTime;
			Time.time = (float)now;
			Time.frameCount++;
			foreach (Component c in components.Where(c => !c.started && c.awoken && c.isEnabled && c.gameObject.activeInHierarchy).ToList())
			{
				c.started = true;
				Call(c, "Start");
			}
			foreach (Component c in components.ToArray()) if (Live(c)) Call(c, "Update");
			RunCoroutines(false);
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.frame == Time.frameCount || now < i.due - 1e-6) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method);
				if (m != null) Invoke(i.owner, m, null);
			}
			RunCoroutines(true);
			foreach (var p in pendingDestroys.Where(p => p.Value <= now + 1e-6).ToList()) DestroyNow(p.Key);
			pendingDestroys.RemoveAll(p => p.Value <= now + 1e-6);
			if (Application.pendingLevel != null)
			{
				string level = Application.pendingLevel;
				Application.pendingLevel = null;
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parentRaw is null && !g.dontDestroyOnLoad) DestroyNow(g);
				Application.loadedLevelName = level;
				try { Application.SceneBuilder?.Invoke(level); } catch (Exception e) { Report(e); }
			}
			Input.EndFrame();
		}

		// The program losing (false) or regaining (true) focus: OnApplicationFocus and OnApplicationPause to the live components.
		public static void Focus(bool focus)
		{
			foreach (Component c in components.Where(Live).ToArray())
				foreach (string name in new[] { "OnApplicationFocus", "OnApplicationPause" })
				{
					MethodInfo m = FindMethod(c.GetType(), name);
					if (m != null && m.GetParameters().Length == 1) Invoke(c, m, name == "OnApplicationFocus" ? focus : !focus);
				}
		}

		public static void RunSeconds(float s)
		{
			int n = (int)Math.Round(s * 60);
			for (int i = 0; i < n && !Application.isQuitting; i++) Step();
		}

		internal static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			var all = new List<GameObject>();
			g.Collect(all);
			foreach (GameObject x in all)
			{
				x.destroyed = true;
				foreach (Component c in x.components) { c.destroyed = true; components.Remove(c); }
				objects.Remove(x);
			}
			g.transform.Attach(null);
			coroutines.RemoveAll(r => r.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = now + time, rate = rate, frame = Time.frameCount });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.Where(x => match(x))) c.done = true;
			coroutines.RemoveAll(match);
		}

		static void Resume(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					c.stack.TryPop(out _);
					if (c.stack.Count > 0) continue;
					c.done = true;
					coroutines.Remove(c);
					foreach (Coroutine w in coroutines.Where(x => x.waiting == c).ToArray()) Resume(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = y;
				c.frame = Time.frameCount;
				c.phase = phase;
				if (y is WaitForSeconds w2) c.until = now + w2.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object y = c.waiting;
			if (y is WaitForEndOfFrame) return endOfFrame && c.phase < phase;
			if (endOfFrame || c.frame >= Time.frameCount) return false;
			if (y is WaitForSeconds) return now >= c.until - 1e-6;
			return !(y is Coroutine w) || w.done;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			phase++;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Ready(c, endOfFrame)) Resume(c);
			}
		}

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			Resources.cache.Clear();
			Application.pendingLevel = null;
			Application.isQuitting = false;
			Application.loadedLevelName = "";
			Input.Clear();
			now = 0;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Random.seed = 0;
			PlayerPrefs.Load();
			// Unity keeps static fields as they are when a scene loads, but here, outside the
			// UnityEngine namespaces, every writable static field that holds its own type or an
			// Object is set to null.
			foreach (Type t in typeof(Engine).Assembly.GetTypes())
			{
				if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral && (f.FieldType == t || typeof(Object).IsAssignableFrom(f.FieldType)))
						f.SetValue(null, null);
			}
		}
	}
}
