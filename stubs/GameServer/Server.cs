// The server's core: the handler registry, the link to one client (Session), the reply and push helpers and the
// accounts. Frames are the client's (src/SocketIO): the engine digit, then for a MESSAGE the socket digit, the
// ack id and JSON. A request is an EVENT "42<id>{type, id, data, timeStamp}"; it is answered with the ACK
// "43<id>[{errno, errstr, data, timeStamp}]" under the frame's ack id, which is the id the client waits on.
// A push is the EVENT "42[\"<code>\",payload]". The engine digits are src/SocketIO/EnginePacketType.cs's (OPEN 0,
// CLOSE 1, PING 2, PONG 3, MESSAGE 4): the client pings with "2", answered "3". See Program.cs for adding handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using LitJson;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
	/// <summary>Marks a static method `Reply M(Session, JsonData)` as the handler of a request code.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RequestAttribute : Attribute
	{
		public readonly int Code;

		public RequestAttribute(int code)
		{
			this.Code = code;
		}
	}

	public delegate Reply Handler(Session session, JsonData data);

	/// <summary>What a handler answers: errno 0 with data, or an error number and text.</summary>
	public class Reply
	{
		public int errno;
		public string errstr = "";
		public JsonData data;
	}

	/// <summary>Thrown by a handler (or the field readers) to refuse a request with errno and errstr.</summary>
	public class Refusal : Exception
	{
		public readonly int Errno;

		public Refusal(int errno, string errstr) : base(errstr)
		{
			this.Errno = errno;
		}
	}

	public static partial class Codes
	{
		public const int LOGIN_SERVER = 10001;
		public const int RECONNECT_TO_SERVER = 10002;
	}

	public static partial class Server
	{
		/// <summary>Held while a handler, a timer action or a push runs; take it too when touching state.</summary>
		public static readonly object Sync = new object();
		public static readonly Dictionary<int, Handler> Handlers = new Dictionary<int, Handler>();
		/// <summary>Accounts by the login's "account" text, and by player id.</summary>
		public static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public static readonly Dictionary<long, Account> Players = new Dictionary<long, Account>();
		public const int NotEnough = 99999;
		public static int Port;
		public static string MinVersion;
		public static string DownloadUrl = "http://download.example/game.apk";
		/// <summary>--verbose: every request and its errno go to stderr.</summary>
		public static bool Verbose;
		static long s_NextPlayerId = 10000;
		static readonly HashSet<Timer> s_Timers = new HashSet<Timer>();

		public static void RegisterHandlers()
		{
			foreach (Type t in typeof(Server).Assembly.GetTypes())
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					var attr = m.GetCustomAttribute<RequestAttribute>();
					if (attr == null)
					{
						continue;
					}
					if (Handlers.ContainsKey(attr.Code))
					{
						throw new InvalidOperationException("two handlers for request " + attr.Code + ": " + t.Name + "." + m.Name);
					}
					Handlers[attr.Code] = (Handler)Delegate.CreateDelegate(typeof(Handler), m);
				}
			}
		}

		public static long NextPlayerId()
		{
			return ++s_NextPlayerId;
		}

		public static Reply Ok(object data = null)
		{
			return new Reply { data = ToJson(data ?? new JsonData()) };
		}

		public static Reply Error(int errno, string errstr)
		{
			return new Reply { errno = errno, errstr = errstr };
		}

		/// <summary>JsonData as it is; any other object through its public fields (names as the client's keys).</summary>
		public static JsonData ToJson(object o)
		{
			var jd = o as JsonData;
			if (jd != null)
			{
				if (jd.GetJsonType() == JsonType.None)
				{
					jd.SetJsonType(JsonType.Object);
				}
				return jd;
			}
			return o == null ? null : JsonMapper.ToObject(JsonMapper.ToJson(o));
		}

		/// <summary>Seconds since the Unix epoch as text, as the client's StringUtility reads timeStamp.</summary>
		public static string TimeStamp()
		{
			return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
		}

		public static JsonData Field(JsonData data, string key)
		{
			return data != null && data.IsObject && data.ContainsKey(key) ? data[key] : null;
		}

		/// <summary>A number field (int, long or double in the JSON, or a numeric string); refuses a missing one.</summary>
		public static long Long(JsonData data, string key)
		{
			JsonData v = Field(data, key);
			double d;
			if (v != null && v.IsInt)
			{
				return (int)v;
			}
			if (v != null && v.IsLong)
			{
				return (long)v;
			}
			if (v != null && v.IsDouble)
			{
				return (long)(double)v;
			}
			if (v != null && v.IsString && double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				return (long)d;
			}
			throw new Refusal(400, "bad or missing " + key);
		}

		public static int Int(JsonData data, string key)
		{
			return (int)Long(data, key);
		}

		/// <summary>A text field, or null when it is missing.</summary>
		public static string Str(JsonData data, string key)
		{
			JsonData v = Field(data, key);
			return v == null ? null : v.ToString();
		}

		public static bool Bool(JsonData data, string key)
		{
			JsonData v = Field(data, key);
			if (v != null && v.IsBoolean)
			{
				return (bool)v;
			}
			throw new Refusal(400, "bad or missing " + key);
		}

		/// <summary>Makes the session the account's link (a newer link replaces an older one).</summary>
		public static void Bind(Session session, Account account)
		{
			if (session.Account != null && session.Account != account && session.Account.Link == session)
			{
				session.Account.Link = null;
			}
			session.Account = account;
			account.Link = session;
		}

		/// <summary>Sends the event to the account's link; false when it is offline.</summary>
		public static bool Push(Account to, int code, object payload)
		{
			Session link = to == null ? null : to.Link;
			return link != null && link.Push(code, payload);
		}

		public static void PushAll(int code, object payload)
		{
			foreach (Account a in Players.Values.ToArray())
			{
				Push(a, code, payload);
			}
		}

		/// <summary>Runs the action once after the delay, under Sync; an exception is logged.</summary>
		public static void After(double seconds, Action action)
		{
			Timer timer = null;
			timer = new Timer(_ =>
			{
				lock (Sync)
				{
					s_Timers.Remove(timer);
					Run("timer", action);
				}
			}, null, Timeout.Infinite, Timeout.Infinite);
			lock (Sync)
			{
				s_Timers.Add(timer);
			}
			timer.Change((long)(seconds * 1000), Timeout.Infinite);
		}

		static void Run(string what, Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(what + " failed: " + e);
			}
		}

		/// <summary>Answers one request: its handler's reply, or an error for an unknown code, bad input or a fault.</summary>
		public static Reply Dispatch(Session session, string type, JsonData data)
		{
			int code;
			Handler handler;
			if (!int.TryParse(type, NumberStyles.Integer, CultureInfo.InvariantCulture, out code) || !Handlers.TryGetValue(code, out handler))
			{
				Console.Error.WriteLine("no handler for request " + type);
				return Error(404, "no handler for request " + type);
			}
			try
			{
				lock (Sync)
				{
					Reply reply = handler(session, data) ?? Ok();
					if (Verbose)
					{
						Console.Error.WriteLine("request " + type + " " + (data == null ? "null" : data.ToJson()) + " -> errno " + reply.errno);
					}
					return reply;
				}
			}
			catch (Refusal r)
			{
				return Error(r.Errno, r.Message);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("request " + type + " failed: " + e);
				return Error(500, "request " + type + " failed: " + e.Message);
			}
		}
	}

	/// <summary>One client's WebSocket link.</summary>
	public class Session : WebSocketBehavior
	{
		/// <summary>The account logged in on this link (set by login or reconnect), else null.</summary>
		public Account Account;

		protected override void OnOpen()
		{
			var open = new JsonData();
			open["sid"] = this.ID;
			open["upgrades"] = new JsonData();
			open["upgrades"].SetJsonType(JsonType.Array);
			open["pingInterval"] = 25000;
			open["pingTimeout"] = 60000;
			this.Send("0" + open.ToJson());
			this.Send("40");
		}

		protected override void OnClose(CloseEventArgs e)
		{
			lock (Server.Sync)
			{
				if (this.Account != null && this.Account.Link == this)
				{
					this.Account.Link = null;
				}
			}
		}

		protected override void OnMessage(MessageEventArgs e)
		{
			string frame = e.IsText ? e.Data : null;
			if (string.IsNullOrEmpty(frame))
			{
				return;
			}
			if (frame[0] == '2')
			{
				this.Send("3" + frame.Substring(1));
				return;
			}
			if (!frame.StartsWith("42", StringComparison.Ordinal))
			{
				return;
			}
			int i = 2;
			if (i < frame.Length && frame[i] == '/')
			{
				i = frame.IndexOf(',', i) + 1;
			}
			int start = i;
			while (i > 0 && i < frame.Length && char.IsDigit(frame[i]))
			{
				i++;
			}
			int ackId = i > start ? int.Parse(frame.Substring(start, i - start), CultureInfo.InvariantCulture) : -1;
			string type = null;
			JsonData data = null;
			try
			{
				JsonData request = JsonMapper.ToObject(frame.Substring(Math.Max(i, 2)));
				if (request.IsArray)
				{
					type = request.Count > 0 ? request[0].ToString() : "";
					data = request.Count > 1 ? request[1] : null;
				}
				else
				{
					type = Server.Str(request, "type");
					data = Server.Field(request, "data");
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("bad frame " + frame + ": " + ex.Message);
			}
			Reply reply = type == null ? Server.Error(400, "bad request") : Server.Dispatch(this, type, data);
			if (ackId < 0)
			{
				return;
			}
			var body = new JsonData();
			body["errno"] = reply.errno;
			body["errstr"] = reply.errstr ?? "";
			body["data"] = reply.data;
			body["timeStamp"] = Server.TimeStamp();
			this.Send("43" + ackId + "[" + body.ToJson() + "]");
		}

		/// <summary>Sends the event "<code>" with the payload; false when the link is closed.</summary>
		public bool Push(int code, object payload)
		{
			if (this.State != WebSocketState.Open)
			{
				return false;
			}
			var ev = new JsonData();
			ev.Add(code.ToString(CultureInfo.InvariantCulture));
			ev.Add(Server.ToJson(payload));
			this.Send("42" + ev.ToJson());
			return true;
		}
	}
}
