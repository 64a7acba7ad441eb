// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (coroutines, Invoke, print) and the
// yield instructions WaitForSeconds, WaitForEndOfFrame and WaitForFixedUpdate.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectRaw;
		internal bool awoken, started;
		internal virtual bool isEnabled { get { return true; } }

		public GameObject gameObject { get { return gameObjectRaw; } }
		public Transform transform { get { return gameObjectRaw.transform; } }
		public override string name { get { return gameObjectRaw.name; } set { gameObjectRaw.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObjectRaw.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObjectRaw.GetComponents<T>(); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal override bool isEnabled { get { return _enabled; } }
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator root;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waiting;
		internal double until;
		internal int frame, phase;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.owner == this && c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
	}
}
