// The start (stand-in for the engine's player executable): does what the engine does with the first scene, its
// GameObject holding RootContextView, then runs frames and reads one command a line on standard input between them.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "LogoMovieScene";
		int i = Array.IndexOf(args, "--scene");
		if (i >= 0 && i + 1 < args.Length) scene = args[i + 1];
		Type root = Type.GetType("RootContextView, Game");
		if (root == null)
		{
			Console.Error.WriteLine("RootContextView is not in the build yet (see README).");
			return 1;
		}
		Engine.Boot();
		Engine.StartScene(scene);
		// The first scene's objects, with the fields and children the scene gave them: the startup error overlay
		// (ahead, so it has started before the root context's startup can fail) and the root context view.
		var overlay = Resources.Load<GameObject>("StartupErrorOverlay");
		if (overlay != null) UnityEngine.Object.Instantiate(overlay).name = "StartupErrorOverlay";
		var prefab = Resources.Load<GameObject>("RootContextView");
		if (prefab != null) UnityEngine.Object.Instantiate(prefab).name = "RootContextView";
		else new GameObject("RootContextView").AddComponent(root);

		var commands = new BlockingCollection<string>();
		new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) commands.Add(line); commands.CompleteAdding(); }) { IsBackground = true }.Start();
		int waitFrames = 0;
		// Frames are paced to real time, one each Engine.FrameSeconds at most, as the engine's frame rate limit does, so the
		// game's clock does not run ahead of the servers' and the user's.
		var clock = Stopwatch.StartNew();
		double nextFrame = 0;
		while (!Engine.QuitRequested)
		{
			if (waitFrames == 0 && commands.TryTake(out string command))
			{
				waitFrames = Run(command.Trim());
				continue;
			}
			if (waitFrames == 0 && commands.IsCompleted) break;
			if (waitFrames > 0) waitFrames--;
			Engine.Frame();
			nextFrame = Math.Max(nextFrame + Engine.FrameSeconds, clock.Elapsed.TotalSeconds);
			Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0.001, nextFrame - clock.Elapsed.TotalSeconds)));
		}
		if (!Engine.QuitRequested) Engine.Quit();
		return 0;
	}

	// Runs one command; returns the number of frames to run before the next one.
	static int Run(string command)
	{
		string[] parts = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return 0;
		string arg = parts.Length > 1 ? parts[1] : null;
		// A path runs to the end of the line (NGUI rows are named like "002. Blue"), as does an immediate-mode control's
		// text; only `type` has text after it.
		if (parts.Length > 2 && parts[0] != "type") arg += " " + parts[2];
		switch (parts[0])
		{
		case "wait":
			return int.TryParse(arg, out int n) ? n : 1;
		case "key":
			if (Enum.TryParse(arg, true, out KeyCode key)) Engine.PressKey(key);
			else Console.WriteLine("no key " + arg);
			return 1;
		case "dump":
			// Everything, then the immediate-mode controls drawn in the last frame; or the objects under a path.
			Console.Write(Engine.Dump(arg == null ? null : Engine.Find(arg, true))
				+ (arg == null && GUI.Drawn.Count > 0 ? "OnGUI\n  " + string.Join("\n  ", GUI.Drawn) + "\n" : ""));
			return 0;
		case "quit":
			Engine.Quit();
			return 0;
		case "click":
		case "type":
			if (arg != null && arg.StartsWith(Gui)) return Immediate(parts[0], arg.Substring(Gui.Length), parts.Length > 2 ? parts[2] : "");
			GameObject go = Engine.Find(arg, false);
			if (go == null) { Console.WriteLine("no object " + arg); return 0; }
			if (parts[0] == "type") SetText(go, parts.Length > 2 ? parts[2] : "");
			else Click(go);
			return 1;
		}
		Console.WriteLine("unknown command " + parts[0]);
		return 0;
	}

	// An immediate-mode control of the last frame's OnGUI: a button or toggle by its text, a text field by its order
	// on the screen (1 = the first drawn); the press or the text reaches the control in the next frame.
	const string Gui = "gui:";

	static int Immediate(string command, string control, string text)
	{
		if (command == "click")
		{
			if (GUI.Drawn.Any(c => c.StartsWith("Button \"" + control + "\"") || c.StartsWith("Toggle \"" + control + "\""))) GUI.Press(control);
			else Console.WriteLine("no button or toggle " + Gui + control);
		}
		else if (int.TryParse(control, out int n) && GUI.Drawn.Any(c => c.Contains("Field #" + n + " "))) GUI.Type(n, text);
		else Console.WriteLine("no text field " + Gui + control);
		return 1;
	}

	// A mouse click on a widget: NGUI's OnClick message, and uGUI's pointer click (a Button's onClick).
	static void Click(GameObject go)
	{
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		foreach (Component c in go.GetComponents<Component>())
			if (c is IPointerClickHandler handler) handler.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	// Typing into a field: sets the text of the first component with a writable `text`.
	static void SetText(GameObject go, string text)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite && p.PropertyType == typeof(string)) { p.SetValue(c, text); return; }
			FieldInfo f = c.GetType().GetField("text", BindingFlags.Instance | BindingFlags.Public);
			if (f != null && f.FieldType == typeof(string)) { f.SetValue(c, text); return; }
		}
		Console.WriteLine("no text field on " + go.name);
	}
}
