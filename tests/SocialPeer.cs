// A second player for the social tests: its own account on the game's server stand-in, driven as a plain client
// speaking the game's frames (the engine holds one game at a time). It logs in by a device id, sends requests and
// waits for their answers, and keeps the pushes it gets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LitJson;
using WebSocketSharp;

public sealed class SocialPeer : IDisposable
{
	readonly WebSocket ws;
	readonly Dictionary<int, JsonData> answers = new Dictionary<int, JsonData>();
	readonly List<KeyValuePair<int, JsonData>> pushes = new List<KeyValuePair<int, JsonData>>();
	int next;
	public readonly long Id;
	public readonly string Name;

	public SocialPeer(int port, string name)
	{
		ws = new WebSocket("ws://127.0.0.1:" + port + "/");
		ws.OnMessage += (s, e) => Take(e.Data);
		ws.Connect();
		JsonData me = Ask(10001, "{\"account\":\"peer-" + Guid.NewGuid().ToString("N") + "\",\"nick_name\":\"" + name + "\"}")["playerBaseInfo"];
		Id = (long)(int)me["id"];
		Name = name;
	}

	void Take(string frame)
	{
		lock (pushes)
		{
			if (frame.StartsWith("43"))
			{
				int i = frame.IndexOf('[');
				answers[int.Parse(frame.Substring(2, i - 2))] = JsonMapper.ToObject(frame.Substring(i))[0];
			}
			else if (frame.StartsWith("42["))
			{
				JsonData ev = JsonMapper.ToObject(frame.Substring(2));
				pushes.Add(new KeyValuePair<int, JsonData>(int.Parse((string)ev[0]), ev[1]));
			}
			Monitor.PulseAll(pushes);
		}
	}

	/// <summary>Sends a request (data as JSON text) and returns the whole answer {errno, errstr, data}.</summary>
	public JsonData Call(int code, string data)
	{
		int id;
		lock (pushes) id = ++next;
		ws.Send("42" + id + "{\"type\":\"" + code + "\",\"id\":\"" + id + "\",\"data\":" + data + "}");
		lock (pushes)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!answers.ContainsKey(id))
				if (!Monitor.Wait(pushes, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero)) throw new TimeoutException("no answer to " + code);
			return answers[id];
		}
	}

	/// <summary>A request that must succeed; returns its data.</summary>
	public JsonData Ask(int code, string data)
	{
		JsonData a = Call(code, data);
		if ((int)a["errno"] != 0) throw new Exception(code + " refused: " + a["errstr"]);
		return a["data"];
	}

	/// <summary>Waits for a push of the code that the game's steps let arrive (game may be null).</summary>
	public JsonData Push(int code, Game game = null)
	{
		for (int n = 0; n < 600; n++)
		{
			lock (pushes)
			{
				int i = pushes.FindIndex(p => p.Key == code);
				if (i >= 0)
				{
					JsonData d = pushes[i].Value;
					pushes.RemoveAt(i);
					return d;
				}
			}
			if (game != null) game.Wait(0.05f);
			else Thread.Sleep(10);
		}
		throw new TimeoutException("no push " + code + " for " + Name);
	}

	public bool Got(int code) { lock (pushes) return pushes.Any(p => p.Key == code); }

	public void Dispose() { ws.Close(); }
}
