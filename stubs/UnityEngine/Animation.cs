// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip and AnimationEvent: nothing
// moves. Every clip name exists (1 s long); a played clip's time follows the frames up to its
// length, where it stays, and the clip's events are sent to the object as its time passes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length { get; } = 1f;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float length { get { return clip.length; } }
		internal bool enabled;
		internal bool running { get { return enabled && time < length; } }
	}

	public class Animation : Behaviour
	{
		// Clips are assets: clones of an object share them (and the events added to them); the
		// states are each object's own (a clone's copy of the pair names another owner).
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		Tuple<Animation, Dictionary<string, AnimationState>> states;

		public AnimationClip GetClip(string name)
		{
			AnimationClip clip;
			if (!clips.TryGetValue(name, out clip))
				clips[name] = clip = new AnimationClip { name = name };
			return clip;
		}

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null || !ReferenceEquals(states.Item1, this))
					states = Tuple.Create(this, new Dictionary<string, AnimationState>());
				return states.Item2;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!States.TryGetValue(name, out state))
					States[name] = state = new AnimationState { clip = GetClip(name) };
				return state;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.running) return true; return false; } }

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return States.TryGetValue(name, out state) && state.running;
		}

		// A clip that is still running goes on from where it is; otherwise it starts again.
		public void Play(string name)
		{
			AnimationState state = this[name];
			if (!state.running)
				state.time = 0f;
			foreach (AnimationState s in States.Values)
				s.enabled = s == state;
		}

		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			Play(name);
		}

		public void Rewind()
		{
			foreach (AnimationState s in States.Values)
				s.time = 0f;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		void Update()
		{
			if (Time.deltaTime <= 0f)
				return;
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.running)
					continue;
				float from = s.time, to = Mathf.Min(from + Time.deltaTime, s.length);
				s.time = to;
				List<AnimationEvent> events = s.clip.events;
				for (int i = 0; i < events.Count; i++)
					if ((events[i].time > from || (from == 0f && events[i].time == 0f)) && events[i].time <= to)
						gameObject.SendMessage(events[i].functionName, events[i]);
			}
		}
	}
}
