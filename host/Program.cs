// The host program: Unity's part of the player and no more. It creates the first scene's object (GameStart), runs
// frames at 30 per second, and reads typed commands on standard input as a player's touches and the device's messages.
//   click PATH | press PATH | drag DX DY [PATH] | release     touches (PATH: a path from a root, or its last parts)
//   type PATH TEXT | enter PATH TEXT                           typing into an input; enter also submits it
//   send OBJECT METHOD [ARG]                                   a message to a named object, as the device sends it
//   key KEYCODE                                                a device key for one frame (Escape is Android's back key)
//   background | foreground                                    the app leaves or comes back (pause and focus messages)
//   show [PATH]                                                the active UI tree (or the tree at PATH): labels, sprites
//   wait SECONDS | quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
	const float Frame = 1f / 30f;

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		bool verbose = args.Contains("--verbose");
		Engine.LogSink = (type, text) =>
		{
			if (verbose || type == LogType.Exception || type == LogType.Error) Console.Error.WriteLine(type + ": " + text);
		};
		var commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		new GameObject("GameStart").AddComponent<GameStart>();
		var clock = Stopwatch.StartNew();
		double next = 0, waitUntil = 0;
		while (!Application.quitRequested)
		{
			if (commands.IsCompleted && commands.Count == 0 && clock.Elapsed.TotalSeconds >= waitUntil) break;
			Engine.Step(Frame, () =>
			{
				string line;
				while (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out line))
				{
					Console.WriteLine("> " + line);
					waitUntil = Run(line.Trim(), clock.Elapsed.TotalSeconds);
				}
			});
			next += Frame;
			double sleep = next - clock.Elapsed.TotalSeconds;
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		Engine.Reset();
		return 0;
	}

	/// <summary>Runs one command; answers until when the next one waits.</summary>
	static double Run(string line, double now)
	{
		string[] w = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return now;
		try
		{
			switch (w[0])
			{
				case "click": Check(UICamera.Click(Find(w[1])), line); break;
				case "press": Check(UICamera.Press(Find(w[1])), line); break;
				case "drag": Check(UICamera.Drag(new Vector2(float.Parse(w[1]), float.Parse(w[2])), w.Length > 3 ? Find(w[3]) : null), line); break;
				case "release": Check(UICamera.Release(), line); break;
				case "type":
				case "enter":
					string[] t = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					Check(UICamera.Type(Find(t[1]), t.Length > 2 ? t[2] : "", w[0] == "enter"), line);
					break;
				case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null, SendMessageOptions.DontRequireReceiver); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
				case "background": Application.SetFocus(false); break;
				case "foreground": Application.SetFocus(true); break;
				case "show": Console.Write(Show.Tree(w.Length > 1 ? Find(w[1]) : null)); break;
				case "wait": return now + double.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) { Console.WriteLine("! " + e.Message); }
		return now;
	}

	static void Check(bool ok, string line) { if (!ok) Console.WriteLine("! nothing took the touch: " + line); }

	static GameObject Find(string path) { return Show.Find(path) ?? throw new ArgumentException("no active object at " + path); }
}
