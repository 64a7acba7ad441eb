// Stand-in for the Unity player's start: loads scene "Logo", then runs the host's commands from standard input.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Host.Start();
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
			if (!Host.Execute(line, Console.Out)) break;
	}
}
