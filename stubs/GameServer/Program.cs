// The game-server stand-in: a plain server that lets the client's code run, on 127.0.0.1 only, one port for
// both HTTP GET /iplist.php (answers "127.0.0.1:<port>") and the game's WebSocket at "/".
//
//   mono stubs/GameServer/bin/Debug/net48/GameServer.exe [--port N] [--version V] [--download-url URL] [--verbose]
//
// --port 0 picks a free port. --version is the lowest client version let in (the login's "version" compared
// part by part; a lower one gets errno 1 with --download-url in errstr); by default any version is let in.
// GET /drop[?seconds=N] cuts every game link and takes none for N seconds (1 by default). One line "listening 127.0.0.1:<port>" goes to stdout once the port is open; gaps and errors go to stderr, and
// with --verbose every request too.
//
// Adding request handlers (one file per area, none of the existing files touched):
//   1. Copy the codes you need from src/NetWorkTypeEnm.cs into a `static partial class Codes` in your file.
//   2. Write static methods `[Request(Codes.X)] static Reply Name(Session session, JsonData data)` in any class.
//      They are found at start-up; one code may have one handler. They run one at a time under Server.Sync.
//      `data` is the request's "data"; `session.Account` is the logged-in account (null before login).
//   3. Answer with Server.Ok(payload) (payload: JsonData or any object, serialized by its public fields, whose
//      names must be the client's JSON keys) or Server.Error(errno, errstr); or throw new Refusal(errno, errstr)
//      (Server.NotEnough is errno 99999). Server.Long/Int/Str/Bool read request fields and refuse bad input.
//   4. Push events with Server.Push(account, code, payload), Server.PushAll(code, payload), session.Push(...);
//      run something later with Server.After(seconds, action), also under Server.Sync.
//   5. Per-account state is `partial class Account` (Account.cs): add your fields, with their starting values,
//      in your own file.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8998;
			for (int i = 0; i < args.Length; i += 2)
			{
				if (args[i] == "--verbose")
				{
					Server.Verbose = true;
					i--;
					continue;
				}
				if (i + 1 == args.Length)
				{
					Console.Error.WriteLine("missing value for " + args[i]);
					return 2;
				}
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--version": Server.MinVersion = args[i + 1]; break;
					case "--download-url": Server.DownloadUrl = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
				}
			}
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Server.Port = port;
			Server.RegisterHandlers();
			var http = new HttpServer(IPAddress.Loopback, port);
			DateTime down = DateTime.MinValue;
			http.Log.Level = LogLevel.Error;
			http.Log.Output = (data, file) => Console.Error.WriteLine(data.Message);
			http.OnGet += (sender, e) =>
			{
				// GET /drop cuts every game link, as a network cut or a restart of the server would: for a while no
				// link is taken, as a cut lasts (on loopback a client would be back before it could notice).
				if (e.Request.Url.AbsolutePath == "/drop")
				{
					down = DateTime.Now.AddSeconds(double.Parse(e.Request.QueryString["seconds"] ?? "1", System.Globalization.CultureInfo.InvariantCulture));
					foreach (IWebSocketSession s in http.WebSocketServices["/"].Sessions.Sessions) s.Context.WebSocket.Close();
				}
				// Response.Close(byte[], bool) of this package sends nothing, so the body is written to the stream.
				byte[] body = System.Text.Encoding.UTF8.GetBytes(e.Request.Url.AbsolutePath == "/iplist.php" ? "127.0.0.1:" + port : "");
				e.Response.StatusCode = body.Length > 0 || e.Request.Url.AbsolutePath == "/drop" ? 200 : 404;
				e.Response.ContentType = "text/plain; charset=utf-8";
				e.Response.ContentLength64 = body.Length;
				e.Response.OutputStream.Write(body, 0, body.Length);
				e.Response.Close();
			};
			http.AddWebSocketService<Session>("/", s => s.OriginValidator = origin => DateTime.Now >= down);
			try
			{
				http.Start();
			}
			catch (InvalidOperationException e)
			{
				Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + (e.InnerException ?? e).Message);
				return 1;
			}
			Console.WriteLine("listening 127.0.0.1:" + port);
			Console.Out.Flush();
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
