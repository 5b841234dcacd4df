using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives level 0 as player/ does: the scene, frames at 30 a second, taps and holds, host messages.
static class Game {
	public static void Load(bool editor = false) {
		Application.isEditor = editor;
		Application.platform = editor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android;
		Time.timeScale = 1;
		Engine.loader = Scene.Load;
		Application.LoadLevel(0);
	}

	public static void Run(float seconds) {
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 30)); i++)
			Engine.Frame(1f / 30);
	}

	// The doll, whose name the symbol and the manager's children share.
	public static GameObject Doll() {
		return FindObject<Zoombie>().gameObject;
	}

	public static T FindObject<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectsOfType(typeof(T))[0];
	}

	public static Draw Drawn(string name) {
		return Engine.draws.LastOrDefault(d => d.name == name);
	}

	// Taps (or holds) the control last drawn with that style name, for one frame.
	public static void Press(string name, bool hold = false) {
		Rect r = Drawn(name).rect;
		Vector2 center = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		if (hold)
			Engine.Hold(center);
		else
			Engine.Tap(center);
		Run(0);
	}

	// Counts down, spins for at least the given seconds, then taps Throw once the yaw is between
	// from and to (the throw frame turns it a few degrees more).
	public static void Throw(float from, float to, float spin = 0) {
		Run(3.1f + spin);
		Transform man = GameObject.Find("stickman").transform;
		for (int i = 0; i < 300 && !(man.eulerAngles.y > from && man.eulerAngles.y < to); i++)
			Run(0);
		Press("throw");
	}

	// A good throw, then Run held from the next frames on.
	public static void ThrowAndHoldRun(float spin = 0) {
		Throw(210, 300, spin);
		Run(0.1f);
		Press("run", hold: true);
	}

	public static string Log(Action action) {
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
