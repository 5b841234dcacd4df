/*
 * Reads commands from standard input until it ends and drives the engine with them. The --editor
 * argument picks the platform, and Scene.Load becomes the level loader and builds level 0. After
 * that, each command runs frames, presses or holds a button among the last frame's draws, holds a
 * key, sends a message, switches the app to background or foreground, or prints the scene. Input
 * that a command sets is seen only by the frames run after it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The Unity player's part: loads level 0, then runs frames at 30 a second as typed commands ask.
// By default it runs as the Android device; --editor runs it as in the editor.
Application.isEditor = args.Contains("--editor");
Application.platform = Application.isEditor ? RuntimePlatform.LinuxEditor : RuntimePlatform.Android;
// Set before LoadLevel, which builds the level through this loader.
Engine.loader = Scene.Load;
Application.LoadLevel(0);

string line;
while ((line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	string command = words.Length > 0 ? words[0] : "";
	if (command == "wait" && words.Length == 2 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds)) {
		Run(seconds);
	} else if ((command == "press" || command == "hold") && words.Length == 2) {
		// Draws come from the previous frame's OnGUI pass, so a button must already be on screen;
		// if several buttons share the style name, the one drawn last wins.
		Draw control = Engine.draws.LastOrDefault(d => d.name == words[1] && d.kind.EndsWith("Button"));
		if (control == null) {
			Console.WriteLine("no " + words[1] + " on the screen");
			continue;
		}
		// The pointer goes to the middle of the button: a rect at (100, 200) sized 50 by 40 gives
		// (125, 220), which Rect.Contains accepts.
		Vector2 center = new Vector2(control.rect.x + control.rect.width / 2, control.rect.y + control.rect.height / 2);
		if (command == "press")
			Engine.Tap(center);
		else
			Engine.Hold(center);
		// Run(0) still runs one frame, and the tap is seen in that frame.
		Run(0);
	} else if (command == "release" && words.Length == 1) {
		Engine.Release();
		Run(0);
	} else if (command == "key" && words.Length == 3 && Enum.TryParse(words[1], out KeyCode key)
		&& float.TryParse(words[2], CultureInfo.InvariantCulture, out seconds)) {
		// The key reads as down for every frame of this run only.
		Engine.keys.Add(key);
		Run(seconds);
		Engine.keys.Remove(key);
	} else if (command == "send" && words.Length == 3) {
		GameObject target = GameObject.Find(words[1]);
		if (target == null)
			Console.WriteLine("no object " + words[1]);
		else
			target.SendMessage(words[2]);
	} else if (line.Trim() == "background" || line.Trim() == "foreground") {
		Engine.Pause(command == "background");
	} else if (line.Trim() == "look") {
		Look();
	} else {
		Console.WriteLine("unknown command: " + line);
	}
}

// At least one frame.
static void Run(float seconds) {
	// Seconds become frames at 30 a second, rounded: 0.5 gives 15 frames, and 0.01 rounds to 0 but
	// still gives 1.
	for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 30)); i++)
		Engine.Frame(1f / 30);
}

static void Look() {
	Console.WriteLine("== screen, time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + ", time scale " + Time.timeScale);
	foreach (Draw draw in Engine.draws)
		Console.WriteLine("draw " + draw.kind + " " + draw.name + " " + draw.rect + (draw.rotation != 0 ? " rotated " + draw.rotation.ToString("F0") : ""));
	foreach (GameObject go in Engine.Live()) {
		string path = go.name;
		for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
			path = parent.name + "/" + path;
		if (go.GetComponent<AudioSource>() != null)
			continue;
		if (go.guiText != null)
			Console.WriteLine("text " + path + ": " + go.guiText.text);
		else if (go.camera != null && go.camera.enabled)
			Console.WriteLine("camera " + path + " at " + go.transform.position + " fov " + go.camera.fieldOfView);
		else
			Console.WriteLine("object " + path + " at " + go.transform.position + " yaw " + go.transform.eulerAngles.y.ToString("F0")
				+ (go.animation != null && go.animation.playing != null ? " playing " + go.animation.playing : ""));
	}
}
