// Stand-in for UnityEngine's Application, Screen, Time, Input (with KeyCode), Random, Debug, SystemInfo and
// the inspector attributes: plain state driven by the Engine frame loop and the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		internal static string pendingLevel;
		public static Action<string> SceneBuilder;
		public static bool isQuitting;
		public static string loadedLevelName = "";
		public static int targetFrameRate;
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void Quit() { isQuitting = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// This stub gives a fixed 1136 by 640, unlike Unity, which reports the actual screen or
		/// window size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		internal static int frameCount;
	}

	public enum KeyCode { Escape = 27, Space = 32 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { pressed.Clear(); down.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds its
		/// generator differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("Log: " + message); }
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}
