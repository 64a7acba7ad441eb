// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (coroutines, Invoke, print) and the
// yield instructions WaitForSeconds, WaitForEndOfFrame and WaitForFixedUpdate.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken, started;
		internal virtual bool isEnabled { get { return true; } }

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		internal override bool isEnabled { get { return enabled; } }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame { }
	/// <summary>
	/// Nothing here runs fixed updates, so the engine resumes a coroutine that yields this on the
	/// next frame, as for null, where Unity waits for the next FixedUpdate.
	/// </summary>
	public sealed class WaitForFixedUpdate { }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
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
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.owner == this && c.method == methodName); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
	}
}
