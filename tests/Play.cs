using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the level as the example does and plays it with the example's commands.
public abstract class Play {
	protected Play() {
		Program.Start();
		Engine.log.Clear();
	}

	protected static void Run(params string[] commands) {
		foreach (string command in commands)
			Program.Command(command);
	}

	protected static GameObject Find(string name) {
		return Engine.objects.FirstOrDefault(g => g.name == name);
	}

	protected static string[] Lines(string text) {
		return Engine.log.Where(l => l.Contains(text)).ToArray();
	}

	protected static float At(string line) {
		return float.Parse(line.Split(' ')[0]);
	}

	// The alpha of the last frame's GUI draw that starts so, or -1.
	protected static float Alpha(string draw) {
		string line = GUI.lines.FirstOrDefault(l => l.StartsWith(draw));
		return line == null ? -1 : float.Parse(line.Split(' ').Last());
	}
}
