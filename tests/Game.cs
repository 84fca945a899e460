// The game as the host program joins it, for the tests: a fresh engine, a server stand-in process on a free loopback
// port, the first scene's object, frames stepped until a result, and touches as the host sends them.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	const float Frame = 1f / 30f;
	readonly Process server;
	public readonly int Port;
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>Starts the server stand-in and the game on a new device (a new guest account).</summary>
	public Game(string serverArgs = "")
	{
		server = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameServer.exe") + " --port 0 " + serverArgs)
		{
			UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
		});
		server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (ServerErrors) ServerErrors.Add(e.Data); };
		server.BeginErrorReadLine();
		string line = server.StandardOutput.ReadLine() ?? throw new Exception("the server stand-in did not start");
		Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", dataDir);
		Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "test-" + Guid.NewGuid().ToString("N"));
		Start();
	}

	public readonly System.Collections.Generic.List<string> ServerErrors = new System.Collections.Generic.List<string>();

	static readonly System.Collections.Generic.Queue<Action> s_LoomQueue = (System.Collections.Generic.Queue<Action>)typeof(Loom)
		.GetField("s_Queue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

	/// <summary>Starts the game again from its first scene, as a new start of the app on the same device.</summary>
	public void Start()
	{
		Engine.Reset();
		// The last game's socket threads stop within their next poll; what they queued meanwhile is dropped.
		Thread.Sleep(200);
		lock (s_LoomQueue) s_LoomQueue.Clear();
		UICamera.Reset();
		PlayerPrefs.Forget();
		Engine.SetText("IpListUrl", "http://127.0.0.1:" + Port + "/iplist.php");
		new GameObject("GameStart").AddComponent<GameStart>();
	}

	/// <summary>Steps frames (at about ten times real speed, so replies keep pace) until the condition holds.</summary>
	public void Until(Func<bool> condition, float seconds = 20f, string what = null)
	{
		for (float t = 0; t < seconds; t += Frame)
		{
			Engine.Step(Frame);
			if (condition()) return;
			Thread.Sleep(3);
		}
		throw new TimeoutException("waited " + seconds + " s for " + (what ?? "a condition") + "\n" + Show.Tree(null) + Errors());
	}

	public void Wait(float seconds) { for (float t = 0; t < seconds; t += Frame) { Engine.Step(Frame); Thread.Sleep(3); } }

	/// <summary>The active object at PATH (from a root, or its last parts), or null.</summary>
	public GameObject Find(string path) { return Show.Find(path); }

	/// <summary>A touch (or other input) in the next frame, after its Start calls, as Unity's input comes.</summary>
	public bool Input(Func<bool> touch)
	{
		bool took = false;
		Engine.Step(Frame, () => took = touch());
		return took;
	}

	public void Click(string path)
	{
		GameObject go = Find(path);
		Assert.True(go != null, "no active object at " + path + "\n" + Show.Tree(null));
		Assert.True(Input(() => UICamera.Click(go)), "nothing took the touch at " + path);
	}

	public void Type(string path, string text, bool submit = true)
	{
		GameObject go = Find(path);
		Assert.True(Input(() => UICamera.Type(go, text, submit)), "no input at " + path);
	}

	/// <summary>A message from the device to a named object (the host's `send`).</summary>
	public void Send(string obj, string method, string arg)
	{
		Input(() => { GameObject.Find(obj).SendMessage(method, arg); return true; });
	}

	public string Screen { get { return Show.Tree(null); } }

	public string Label(string path) { GameObject go = Find(path); return go == null ? null : go.GetComponent<UILabel>().text; }

	/// <summary>Exceptions that game code threw in messages, coroutines and callbacks, and the server's error lines.</summary>
	public string Errors()
	{
		return string.Join("\n", Engine.Exceptions.Select(e => e.ToString()).Concat(ServerErrors).ToArray());
	}

	public void NoErrors() { Assert.True(Engine.Exceptions.Count == 0, Errors()); }

	/// <summary>Guest login from the first screen to the lobby; a new account's tutorial is skipped (as by a player
	/// who has done it) unless asked for.</summary>
	public void Login(bool tutorial = false)
	{
		Until(() => Find("UILogin(Clone)/WinLogin") != null || Find("UILogin(Clone)/StartBtn") != null, what: "the login screen");
		Click(Find("UILogin(Clone)/WinLogin") != null ? "UILogin(Clone)/WinLogin" : "UILogin(Clone)/StartBtn");
		var guide = JALTEVIO.Framework.GameKernel.Get<IGuidesys>();
		Until(() =>
		{
			if (!tutorial && guide.GetEnumGuideType() == EnumGuideType.EnumGuideType_jingdianmoshi) guide.SetEnumGuideType(EnumGuideType.NONE);
			return UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene";
		}, what: "the lobby");
		Wait(0.5f);
	}

	public void Dispose()
	{
		Engine.Reset();
		foreach (string clock in new[] { "MATCH_SECONDS", "CHIJI_SIGNUP_SECONDS", "CHIJI_PRE_SECONDS" }) Environment.SetEnvironmentVariable(clock, null);
		try { server.Kill(); } catch (InvalidOperationException) { }
		server.Dispose();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
