/*
 * Keeps a Socket.IO-style connection over a WebSocket and carries traffic between the game and the
 * server. BeginAwake builds the socket, encoder, decoder, handler table and the two locked queues,
 * and it must run before Connect. Connect starts three loops: a thread that reconnects the socket
 * whenever it drops, a thread that pings the server and closes the socket when no pong comes back,
 * and a polling task that hands received events and replies to the main thread and spots
 * connection changes. Each request is stored in ackList under its packetId with its callback, and
 * a reply carrying that id runs the callback once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LitJson;
using UnityEngine;
using WebSocketSharp;
using JALTEVIO.Framework;
using EVBEZA;

namespace SocketIO
{
	public class SocketIOComponent : MonoBehaviour
	{
		public string url;

		/// <summary>
		/// Set by Connect and cleared by Close; every worker loop runs only while it is true, so
		/// clearing it lets the socket thread leave its loop and close the WebSocket.
		/// </summary>
		private volatile bool connected;

		/// <summary>
		/// Set before each ping and cleared by HandlePong; the ping thread stops waiting as soon as
		/// it turns false.
		/// </summary>
		private volatile bool thPinging;

		/// <summary>
		/// Set only by HandlePong; if it is still false after the wait, the ping thread closes the
		/// socket, and the socket thread then reconnects it.
		/// </summary>
		private volatile bool thPong;

		/// <summary>
		/// The last connection state seen by the polling loop; a difference from ws.ReadyState == Open
		/// raises connect or disconnect, and the JsonData and CSRecordData SendMsgToserver
		/// overloads send nothing while it is false.
		/// </summary>
		private volatile bool wsConnected;

		private Thread socketThread;

		private Thread pingThread;

		private Thread callbackThread;

		private WebSocket ws;

		private Encoder encoder;

		private Decoder decoder;

		private Parser parser;

		private Dictionary<string, List<Action<SocketIOEvent>>> handlers;

		/// <summary>
		/// Requests still waiting for a reply, oldest first; an entry leaves when its reply is
		/// invoked or when the polling loop expires it.
		/// </summary>
		private List<Ack> ackList;

		/// <summary>
		/// Shared request counter; SendMsgToserver and the Emit overloads that take data advance
		/// it, and the id written into a message is also the key of its Ack.
		/// </summary>
		public int packetId;

		private object eventQueueLock;

		/// <summary>
		/// Filled on the WebSocket's message thread and drained by the polling loop, always under
		/// eventQueueLock.
		/// </summary>
		private Queue<SocketIOEvent> eventQueue;

		private object ackQueueLock;

		/// <summary>
		/// Reply packets whose id matched a waiting Ack; they are held here until they can be
		/// invoked on the main thread.
		/// </summary>
		private Queue<Packet> ackQueue;

		public bool autoConnect = true;

		/// <summary>
		/// Passed to Thread.Sleep, so it is in milliseconds: the socket thread checks the link
		/// every 5 ms, and the ping thread waits this long while disconnected.
		/// </summary>
		private int reconnectDelay = 5;

		/// <summary>
		/// In seconds, so 1800 drops an unanswered request after 30 minutes.
		/// </summary>
		public float ackExpirationTime = 1800f;

		/// <summary>
		/// In seconds; RunPingThread multiplies this value and pingTimeout by 1000.
		/// </summary>
		public float pingInterval = 25f;

		public float pingTimeout = 60f;

		private static SocketIOComponent m_instance = null;

		private Semaphore sempaphore = new Semaphore(4, 4, "sempaphore");

		/// <summary>
		/// True until the first connect is seen: the first connect opens the login UI, and every
		/// later one is handled as a reconnect.
		/// </summary>
		private bool FirstFlag = true;

		public string sid { get; set; }

		public bool IsConnected
		{
			get
			{
				return this.connected;
			}
		}

		public WebSocket socket
		{
			get
			{
				return this.ws;
			}
		}

		/// <summary>
		/// Creates the singleton lazily and destroys any existing object named SocketIO first, so
		/// only the new component remains. It does not call BeginAwake, so the caller has to run it
		/// before Start calls Connect.
		/// </summary>
		public static SocketIOComponent Instance
		{
			get
			{
				if (SocketIOComponent.m_instance == null)
				{
					if (GameObject.Find("SocketIO") != null)
					{
						UnityEngine.Object.Destroy(GameObject.Find("SocketIO").gameObject);
					}
					SocketIOComponent.m_instance = new GameObject("SocketIO").AddComponent<SocketIOComponent>();
				}
				return SocketIOComponent.m_instance;
			}
		}

		public void BeginAwake(string s)
		{
			Debug.LogError(s);
			this.url = "ws://" + s;
			this.encoder = new Encoder();
			this.decoder = new Decoder();
			this.parser = new Parser();
			this.handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
			this.ackList = new List<Ack>();
			this.sid = null;
			this.packetId = 0;
			this.ws = new WebSocket(this.url, new string[0]);
			// The handlers are attached before any connect attempt, so the first open and the
			// first message reach them.
			this.ws.OnOpen += this.OnOpen;
			this.ws.OnMessage += this.OnMessage;
			this.ws.OnError += this.OnError;
			this.ws.OnClose += this.OnClose;
			this.wsConnected = false;
			this.eventQueueLock = new object();
			this.eventQueue = new Queue<SocketIOEvent>();
			this.ackQueueLock = new object();
			this.ackQueue = new Queue<Packet>();
			this.connected = false;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			TalkingDataGA.OnStart(TalkingDataGA.APP_ID, "1");
		}

		public void Start()
		{
			if (this.autoConnect)
			{
				this.Connect();
			}
		}

		public void Update()
		{
			this.WriteToFile();
		}

		/// <summary>
		/// JSONObject variant of the reconnect request; the UID is sent as a long, and the reply
		/// only has its errno read.
		/// </summary>
		public void OnReConnect()
		{
            Dictionary<string, JSONObject> dictionary = new Dictionary<string, JSONObject>();
			dictionary.Add("user_id", JSONObject.Create((long)GameKernel.Get<IDatacenter>().GetTheRoleData().UID));
			JSONObject data = new JSONObject(dictionary);
            SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.RECONNECT_TO_SERVER, data, new Action<JSONObject>(this.ResqReconnect));
		}

        public void ResqReconnect(JSONObject obj)
		{
			if (obj["errno"].n == 0f)
			{
			}
		}

		/// <summary>
		/// The polling loop posts this to the main thread after every connect except the first. It
		/// tells the server which user has returned, and ResqReconnect1 then restores the state the
		/// player was in.
		/// </summary>
		public void OnReConnect1()
		{
            JsonData jd = new JsonData();
			jd["user_id"] = new JsonData((double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
			SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.RECONNECT_TO_SERVER, jd, delegate(JsonData obj)
			{
				this.ResqReconnect1(obj);
			}, false);
		}

		/// <summary>
		/// On errno 0 the three checks are independent and more than one can fire: a pending match
		/// when the main menu's wait panel is open, a room when a room id is set, and ready state
		/// when the fight UI exists.
		/// </summary>
		public void ResqReconnect1(JsonData obj)
		{
			if ((int)obj["errno"] == 0)
			{
				if (UIComponent<UIMainMenu>.HasInstance && UIComponent<UIMainMenu>.Instance.WaitPanel.activeSelf)
				{
					UIComponent<UIMainMenu>.Instance.OnReconnectMatch();
				}
				if (UIComponent<UIZhezhao>.HasInstance && GameKernel.Get<IBattlesys>().getCurRoomId() != 0)
				{
					this.OnReConnectInRoomResult();
				}
				if (UIComponent<UIFight>.HasInstance)
				{
					GameKernel.Get<IBattlesys>().CheckNeedSendReady();
				}
			}
		}

		/// <summary>
		/// ResqReconnect1 calls this only after checking that the current room id is non-zero, and
		/// that id is sent along with the user id.
		/// </summary>
		public void OnReConnectInRoomResult()
		{
			JsonData jd = new JsonData();
			jd["user_id"] = new JsonData((double)GameKernel.Get<IDatacenter>().GetTheRoleData().UID);
			jd["room_id"] = (int)GameKernel.Get<IBattlesys>().getCurRoomId();
			SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_RECONNECT_INROOM_RESULT, jd, delegate(JsonData obj)
			{
				if ((int)obj["errno"] == 0)
				{
                    Debug.LogError("收到重连回报");
				}
			}, false);
		}

		/// <summary>
		/// Only the two threads are aborted here; the polling task stops only once connected
		/// becomes false.
		/// </summary>
		public void OnDestroy()
		{
			if (this.socketThread != null)
			{
				this.socketThread.Abort();
			}
			if (this.pingThread != null)
			{
				this.pingThread.Abort();
			}
			TalkingDataGA.OnEnd();
		}

		/// <summary>
		/// Close sends the disconnect and close packets and then clears connected, so every loop
		/// ends and the socket thread closes the socket.
		/// </summary>
		public void OnApplicationQuit()
		{
			this.Close();
		}

		/// <summary>
		/// connected is set first because every loop checks it before its first pass; both threads
		/// receive the same ws instance as their argument.
		/// </summary>
		public void Connect()
		{
			this.connected = true;
			this.socketThread = new Thread(new ParameterizedThreadStart(this.RunSocketThread));
			this.socketThread.Start(this.ws);
			this.pingThread = new Thread(new ParameterizedThreadStart(this.RunPingThread));
			this.pingThread.Start(this.ws);
			this.OnCallbackThread();
		}

		/// <summary>
		/// Runs on a Loom background task and polls every 33 ms. Handlers and ack callbacks are
		/// posted to the main thread, except the connect and disconnect events, which are emitted
		/// from this task directly.
		/// </summary>
		public void OnCallbackThread()
		{
			Loom.RunAsync(delegate
			{
				while (this.connected)
				{
					Thread.Sleep(33);
					// These unlocked checks only decide whether to take the locks; the queues are
					// read again under lock.
					if (this.eventQueue.Count > 0 || this.ackQueue.Count > 0 || this.wsConnected != (this.ws.ReadyState == WebSocketState.Open))
					{
						object obj = this.eventQueueLock;
						lock (obj)
						{
							while (this.eventQueue.Count > 0)
							{
								SocketIOEvent _event = this.eventQueue.Dequeue();
								// _event is declared inside the loop, so each posted delegate
								// captures its own event rather than the last one dequeued.
								Loom.QueueOnMainThread(delegate
								{
									this.EmitEvent(_event);
								});
							}
						}
						object obj2 = this.ackQueueLock;
						lock (obj2)
						{
							while (this.ackQueue.Count > 0)
							{
								Packet p = this.ackQueue.Dequeue();
								Loom.QueueOnMainThread(delegate
								{
									this.InvokeAck(p);
								});
							}
						}
						// A change from false to true counts as a connect and the reverse as a
						// disconnect.
						if (this.wsConnected != (this.ws.ReadyState == WebSocketState.Open))
						{
							this.wsConnected = (this.ws.ReadyState == WebSocketState.Open);
							if (this.wsConnected)
							{
								this.EmitEvent("connect");
								// The first connect opens UILogin if the game is still in the
								// login state; every later connect runs OnReConnect1 on the main
								// thread.
								if (this.FirstFlag)
								{
									this.FirstFlag = false;
									Loom.QueueOnMainThread(delegate
									{
                                        if(GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_LOGIN)
                                        {
                                            UISystem.Instance.CreateTheUIByName("UILogin", true);
                                        }
									});
								}
								else
								{
									Loom.QueueOnMainThread(delegate
									{
										this.OnReConnect1();
									});
								}
							}
							else
							{
								this.EmitEvent("disconnect");
							}
						}
					}
					// Only the oldest entry is checked and at most one is removed per pass, which
					// works because entries are appended in send order. The list is shared with the
					// main thread and the socket's thread, so every use of it holds its lock.
					lock (this.ackList)
					{
						if (this.ackList.Count > 0 && DateTime.Now.Subtract(this.ackList[0].time).TotalSeconds >= (double)this.ackExpirationTime)
						{
							this.ackList.RemoveAt(0);
						}
					}
				}
			});
		}


		/// <summary>
		/// EmitClose runs before connected is cleared, so both packets go out while the socket
		/// thread still holds the socket open.
		/// </summary>
		public void Close()
		{
			this.EmitClose();
			this.connected = false;
		}

		/// <summary>
		/// An event can have several callbacks, run in the order they were registered; registering
		/// the same callback twice adds it twice.
		/// </summary>
		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!this.handlers.ContainsKey(ev))
			{
				this.handlers[ev] = new List<Action<SocketIOEvent>>();
			}
			this.handlers[ev].Add(callback);
		}

		/// <summary>
		/// Removes one occurrence of the callback, and drops the key once its list is empty so
		/// EmitEvent returns early.
		/// </summary>
		public void Off(string ev, Action<SocketIOEvent> callback)
		{
			if (!this.handlers.ContainsKey(ev))
			{
				return;
			}
			List<Action<SocketIOEvent>> list = this.handlers[ev];
			if (!list.Contains(callback))
			{
				return;
			}
			list.Remove(callback);
			if (list.Count == 0)
			{
				this.handlers.Remove(ev);
			}
		}

		/// <summary>
		/// An id of -1 means no reply is expected; the payload is a one-element JSON array holding
		/// the event name.
		/// </summary>
		public void Emit(string ev)
		{
			this.EmitMessage(-1, string.Format("[\"{0}\"]", ev));
		}

		/// <summary>
		/// Sends the string with the current packetId without advancing it, and keys the Ack on
		/// that same id. EmitMessage parses the string, so it has to be JSON text.
		/// </summary>
		public void Emit(string ev, Action<JSONObject> action)
		{
			lock (this.ackList) this.ackList.Add(new Ack(this.packetId, action));
			this.EmitMessage(this.packetId, ev);
		}

		/// <summary>
		/// Same as above, except that the string is sent as is and not parsed.
		/// </summary>
		public void Emit(string ev, Action<JsonData> action)
		{
			lock (this.ackList) this.ackList.Add(new Ack(this.packetId, action));
			this.EmitMessageForString(this.packetId, ev);
		}

		/// <summary>
		/// Used by the JsonData SendMsgToserver, which has already advanced packetId.
		/// </summary>
		public void Emit(JsonData data, Action<JsonData> action)
		{
			// The Ack is kept before the send, so a reply that comes back at once finds it.
			lock (this.ackList) this.ackList.Add(new Ack(this.packetId, action));
			this.EmitMessage(this.packetId, data);
		}

		public void Emit(string ev, JSONObject data)
		{
			this.EmitMessage(-1, string.Format("[\"{0}\",{1}]", ev, data));
		}

		public void Emit(string ev, JsonData data)
		{
			this.EmitMessage(-1, string.Format("[\"{0}\",{1}]", ev, data.ToJson()));
		}

		/// <summary>
		/// Advances packetId before sending: with packetId at 4, both the packet and its Ack use 5.
		/// </summary>
		public void Emit(string ev, JSONObject data, Action<JSONObject> action)
		{
			this.EmitMessage(this.packetId += 1, string.Format("[\"{0}\",{1}]", ev, data));
			lock (this.ackList) this.ackList.Add(new Ack(this.packetId, action));
		}

		public void Emit(string ev, JsonData data, Action<JsonData> action)
		{
			this.EmitMessage(this.packetId += 1, string.Format("[\"{0}\",{1}]", ev, data.ToJson()));
			lock (this.ackList) this.ackList.Add(new Ack(this.packetId, action));
		}

		/// <summary>
		/// Retries Connect right away whenever the socket is down and sleeps reconnectDelay ms
		/// while it is up; once connected is cleared it closes the socket.
		/// </summary>
		private void RunSocketThread(object obj)
		{
			WebSocket webSocket = (WebSocket)obj;
			while (this.connected)
			{
				if (webSocket.ReadyState == WebSocketState.Open)
				{
					Thread.Sleep(this.reconnectDelay);
				}
				else
				{
					webSocket.Connect();
				
				}
			}
			webSocket.Close();
		}

		/// <summary>
		/// Each cycle sends a PING and waits in 200 ms steps while the socket is up, no pong has
		/// arrived and the time bound holds. It then closes the socket if thPong is still false and
		/// sleeps pingInterval before the next ping.
		/// </summary>
		private void RunPingThread(object obj)
		{
			WebSocket webSocket = (WebSocket)obj;
			int num = Mathf.FloorToInt(this.pingTimeout * 1000f);
			int num2 = Mathf.FloorToInt(this.pingInterval * 1000f);
			while (this.connected)
			{
				if (!this.wsConnected)
				{
					Thread.Sleep(this.reconnectDelay);
				}
				else
				{
					this.thPinging = true;
					this.thPong = false;
					this.EmitPacket(new Packet(EnginePacketType.PING));
					DateTime now = DateTime.Now;
					while (webSocket.ReadyState == WebSocketState.Open && this.thPinging && DateTime.Now.Subtract(now).TotalSeconds < (double)num)
					{
						Thread.Sleep(200);
					}
					if (!this.thPong)
					{
						webSocket.Close();
					}
					Thread.Sleep(num2);
				}
			}
		}

		/// <summary>
		/// Same draining and connection-change logic as OnCallbackThread, but it polls every 100 ms
		/// and ignores its argument.
		/// </summary>
		private void RunCallbackThread(object obj)
		{
			while (this.connected)
			{
				Thread.Sleep(100);
				if (this.eventQueue.Count > 0 || this.ackQueue.Count > 0 || this.wsConnected != (this.ws.ReadyState == WebSocketState.Open))
				{
					object obj2 = this.eventQueueLock;
					lock (obj2)
					{
						while (this.eventQueue.Count > 0)
						{
							SocketIOEvent _event = this.eventQueue.Dequeue();
							Loom.QueueOnMainThread(delegate
							{
								this.EmitEvent(_event);
							});
						}
					}
					object obj3 = this.ackQueueLock;
					lock (obj3)
					{
						while (this.ackQueue.Count > 0)
						{
							Packet p = this.ackQueue.Dequeue();
							Loom.QueueOnMainThread(delegate
							{
								this.InvokeAck(p);
							});
						}
					}
					if (this.wsConnected != (this.ws.ReadyState == WebSocketState.Open))
					{
						this.wsConnected = (this.ws.ReadyState == WebSocketState.Open);
						if (this.wsConnected)
						{
							this.EmitEvent("connect");
							if (this.FirstFlag)
							{
								this.FirstFlag = false;
								Loom.QueueOnMainThread(delegate
								{
									if (GameKernel.Get<IGameState>().GetCurGameState() == EnmGameState.GS_LOGIN)
									{
										UISystem.Instance.CreateTheUIByName("UILogin", true);
									}
								});
							}
							else
							{
								Loom.QueueOnMainThread(delegate
								{
									this.OnReConnect1();
								});
							}
						}
						else
						{
							this.EmitEvent("disconnect");
						}
					}
				}
				lock (this.ackList)
				{
					if (this.ackList.Count == 0)
					{
						continue;
					}
					if (DateTime.Now.Subtract(this.ackList[0].time).TotalSeconds >= (double)this.ackExpirationTime)
					{
						this.ackList.RemoveAt(0);
					}
				}
			}
		}

		/// <summary>
		/// raw is parsed into JsonData first, and the packet is an EVENT in the root namespace "/".
		/// </summary>
		private void EmitMessage(int id, string raw)
		{
			this.EmitPacket(new Packet(EnginePacketType.MESSAGE, SocketPacketType.EVENT, 0, "/", id, JsonMapper.ToObject(raw)));
		}

		private void EmitMessageForString(int id, string raw)
		{
			this.EmitPacket(new Packet(EnginePacketType.MESSAGE, SocketPacketType.EVENT, 0, "/", id, raw));
		}

		private void EmitMessage(int id, JsonData jd)
		{
			this.EmitPacket(new Packet(EnginePacketType.MESSAGE, SocketPacketType.EVENT, 0, "/", id, jd));
		}

		/// <summary>
		/// A socket-level DISCONNECT goes out first, then the engine CLOSE packet.
		/// </summary>
		private void EmitClose()
		{
			this.EmitPacket(new Packet(EnginePacketType.MESSAGE, SocketPacketType.DISCONNECT, 0, "/", -1, JsonMapper.ToObject(string.Empty)));
			this.EmitPacket(new Packet(EnginePacketType.CLOSE));
		}

		/// <summary>
		/// A SocketIOException from encoding or sending is ignored; the request's Ack, if any,
		/// stays in ackList until it expires.
		/// </summary>
		private void EmitPacket(Packet packet)
		{
			try
			{
				string rawData = this.encoder.EncodeNew(packet);
                this.ws.Send(rawData);
			}
			catch (SocketIOException)
			{
			}
		}

		private void OnOpen(object sender, EventArgs e)
		{
			this.EmitEvent("open");
		}

		/// <summary>
		/// Runs on the WebSocket's thread: OPEN, CLOSE, PING and PONG are handled right here, and
		/// only MESSAGE packets are queued for the main thread.
		/// </summary>
		private void OnMessage(object sender, MessageEventArgs e)
		{
			Packet packet = this.decoder.DecodeNew(e);
			switch (packet.enginePacketType)
			{
			case EnginePacketType.OPEN:
				this.HandleOpen(packet);
				break;
			case EnginePacketType.CLOSE:
				this.EmitEvent("close");
				break;
			case EnginePacketType.PING:
				this.HandlePing();
				break;
			case EnginePacketType.PONG:
				this.HandlePong();
				break;
			case EnginePacketType.MESSAGE:
				this.HandleMessage(packet);
				break;
			}
		}

		private void HandleOpen(Packet packet)
		{
			// Stores the session id the server assigns in its OPEN packet.
			this.sid = (string)packet.jsonData["sid"];
			this.EmitEvent("open");
		}

		private void HandlePing()
		{
			this.EmitPacket(new Packet(EnginePacketType.PONG));
		}

		private void HandlePong()
		{
			this.thPong = true;
			this.thPinging = false;
		}

		/// <summary>
		/// An ACK is queued only if a waiting Ack has its id; an unmatched ACK falls through and is
		/// dropped because it is not an EVENT. EVENT packets are parsed here, on the socket thread.
		/// </summary>
		private void HandleMessage(Packet packet)
		{
			if (packet.jsonData == null)
			{
				return;
			}
			if (packet.socketPacketType == SocketPacketType.ACK)
			{
				lock (this.ackList)
				for (int i = 0; i < this.ackList.Count; i++)
				{
					if (this.ackList[i].packetId == packet.id)
					{
						object obj = this.ackQueueLock;
						lock (obj)
						{
							this.ackQueue.Enqueue(packet);
						}
						return;
					}
				}
			}
			if (packet.socketPacketType == SocketPacketType.EVENT)
			{
				SocketIOEvent item = this.parser.ParseNew(packet);
				object obj2 = this.eventQueueLock;
				lock (obj2)
				{
					this.eventQueue.Enqueue(item);
				}
			}
		}

		private void OnError(object sender, WebSocketSharp.ErrorEventArgs e)
		{
			this.EmitEvent("error");
		}

		private void OnClose(object sender, CloseEventArgs e)
		{
			this.EmitEvent("close");
		}

		/// <summary>
		/// Builds a data-less event for lifecycle names such as open, close, error, connect and
		/// disconnect.
		/// </summary>
		private void EmitEvent(string type)
		{
			this.EmitEvent(new SocketIOEvent(null, type));
		}

		/// <summary>
		/// Exceptions from handlers are caught and ignored, so one failing handler does not stop
		/// the ones after it.
		/// </summary>
		private void EmitEvent(SocketIOEvent ev)
		{
			if (!this.handlers.ContainsKey(ev.name))
			{
				return;
			}
			List<Action<SocketIOEvent>> list = this.handlers[ev.name];
			for (int i = 0; i < list.Count; i++)
			{
				try
				{
					list[i](ev);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The Ack is removed before it is invoked, so a reply runs its callback at most once. json
		/// takes precedence over jsonData, and if both are null the Ack is dropped without being
		/// called.
		/// </summary>
		private void InvokeAck(Packet packet)
		{
			lock (this.ackList)
			for (int i = 0; i < this.ackList.Count; i++)
			{
				if (this.ackList[i].packetId == packet.id)
				{
					Ack ack = this.ackList[i];
					this.ackList.RemoveAt(i);
					if (packet.json != null)
					{
						ack.Invoke(packet.json);
					}
					else if (packet.jsonData != null)
					{
						ack.Invoke(packet.jsonData);
					}
					return;
				}
			}
		}

		/// <summary>
		/// Wraps data as {type, id, data}, where type is the enum number as a string and id is the
		/// next packetId. It does not check wsConnected, and the Emit it calls keys the Ack on that
		/// same id.
		/// </summary>
		public void SendMsgToserver(NetWorkTypeEnm type, JSONObject data, Action<JSONObject> callBack)
		{
            Dictionary<string, JSONObject> dictionary = new Dictionary<string, JSONObject>();
			dictionary.Add("type", JSONObject.CreateStringObject(((int)type).ToString()));
			dictionary.Add("id", JSONObject.CreateStringObject((++this.packetId).ToString()));
			dictionary.Add("data", data);
            JSONObject data2 = new JSONObject(dictionary);

            this.Emit(data2.ToString(), callBack);
		}

		/// <summary>
		/// Returns without sending, and without ever calling back, while disconnected. It adds a
		/// timeStamp, and with NeedWait it shows WaitingUI unless that UI is already open.
		/// </summary>
		public void SendMsgToserver(NetWorkTypeEnm type, JsonData data, Action<JsonData> callBack = null, bool NeedWait = false)
		{
			if (!this.wsConnected)
			{
				return;
			}
			JsonData jsonData = new JsonData();
			jsonData["type"] = ((int)type).ToString();
			jsonData["id"] = (++this.packetId).ToString();
			jsonData["data"] = data;
			jsonData["timeStamp"] = StringUtility.GetTimeStamp();
			this.Emit(jsonData, callBack);
			if (NeedWait && !UIComponent<WaitingUI>.HasInstance)
			{
				UISystem.Instance.CreateTheUIByName("WaitingUI", false);
			}
		}

		/// <summary>
		/// Serializes a CsMsg with the same fields as the JsonData overload and sends the text
		/// unparsed through EmitMessageForString.
		/// </summary>
		public void SendMsgToserver(NetWorkTypeEnm type, CSRecordData data, Action<JsonData> callBack = null)
		{
			if (!this.wsConnected)
			{
				return;
			}
			CsMsg csMsg = new CsMsg();
			csMsg.type = ((int)type).ToString();
			csMsg.id = (this.packetId++).ToString();
			csMsg.data = data;
			csMsg.timeStamp = StringUtility.GetTimeStamp();
			string s = JsonMapper.ToJson(csMsg);
			this.Emit(s, callBack);
		}

		/// <summary>
		/// Milliseconds since the Unix epoch in UTC, as a decimal string.
		/// </summary>
		public static string GetTimeStamp()
		{
			return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
		}

		/// <summary>
		/// str is JSON carrying nickname and openid; it is forwarded for account binding only if
		/// the main menu exists and is ignored otherwise.
		/// </summary>
		public void OnWXcallBack(string str)
		{
			JSONObject jsonobject = new JSONObject(str);
			string str2 = jsonobject["nickname"].str;
			string str3 = jsonobject["openid"].str;
			if (UIComponent<UIMainMenu>.HasInstance)
			{
				UIComponent<UIMainMenu>.Instance.ReqBindWx(str2, str3);
			}
		}

		public void OnQuitWxAccountBack(string str)
		{
			if (UIComponent<UILogin>.HasInstance)
			{
				UIComponent<UILogin>.Instance.OnQuitWxAccountBack();
			}
		}

		/// <summary>
		/// A result of "1" means success and asks the shop to check the purchase; any other value
		/// shows a failure tip.
		/// </summary>
		public void OnWXBuyBack(string jsonStr)
		{
			if (jsonStr == "1")
			{
				GameKernel.Get<IShopSys>().CheckBuy();
			}
			else
			{
				UISystem.Instance.showTip("支付失败");
				Debug.Log("OnWXBuyBack:5");
			}
		}

		/// <summary>
		/// Records the current time in seconds and deletes the previous log file, so each run
		/// starts a fresh one. It then routes every Unity log message to HandleLog.
		/// </summary>
		private void OnEnable()
		{
			this.isPause = false;
			this.isFocus = false;
			TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			this.LastBackTimestamp = (long)Convert.ToInt32(t.TotalSeconds);
			this.outpath = Application.persistentDataPath + "/outLog.txt";
			Debug.Log(Application.persistentDataPath);
			bool flag = File.Exists(this.outpath);
			if (flag)
			{
				File.Delete(this.outpath);
			}
			Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
		}

		/// <summary>
		/// Only a pause is acted on: it ends the TalkingData session and records when the app went
		/// to the background.
		/// </summary>
		private void OnApplicationPause(bool IsPause)
		{
			if (Application.isEditor)
			{
				return;
			}
			Debug.LogError("OnApplicationPause  " + IsPause);
			TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			if (IsPause)
			{
				TalkingDataGA.OnEnd();
				this.LastBackTimestamp = (long)Convert.ToInt32(t.TotalSeconds);
				Debug.LogError("LastBackTimestamp" + this.LastBackTimestamp);
			}
		}

		/// <summary>
		/// Gaining focus restarts TalkingData and asks for a relogin after more than 120 seconds
		/// away: left at 1000 and back at 1150 gives 150, which triggers it. Losing focus records
		/// the time.
		/// </summary>
		private void OnApplicationFocus(bool IsPause)
		{
			if (Application.isEditor)
			{
				return;
			}
			Debug.LogError("OnApplicationFocus  " + IsPause);
			TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
			if (IsPause)
			{
				TalkingDataGA.OnStart(TalkingDataGA.APP_ID, "1");
				long num = (long)Convert.ToInt32(t.TotalSeconds);
				Debug.LogError(string.Concat(new object[]
				{
					"nowTime",
					num,
					"LastBackTimestamp",
					this.LastBackTimestamp
				}));
				if (num - this.LastBackTimestamp > 120L)
				{
					UISystem.Instance.ShowRelogin();
				}
			}
			else
			{
				this.LastBackTimestamp = (long)Convert.ToInt32(t.TotalSeconds);
			}
		}

		/// <summary>
		/// Opens the file in append mode for each line and removes the line from the buffer once it
		/// is written; Remove drops the first equal string.
		/// </summary>
		public void WriteToFile()
		{
			bool flag = SocketIOComponent.mWriteTxt.Count > 0;
			if (flag)
			{
				string[] array = SocketIOComponent.mWriteTxt.ToArray();
				foreach (string text in array)
				{
					bool flag2 = true;
					using (StreamWriter streamWriter = new StreamWriter(this.outpath, flag2, System.Text.Encoding.UTF8))
					{
						streamWriter.WriteLine(text);
					}
					SocketIOComponent.mWriteTxt.Remove(text);
				}
			}
		}

		/// <summary>
		/// Only buffers the message; the stack trace and log type are dropped, and nothing reaches
		/// disk until WriteToFile runs.
		/// </summary>
		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			SocketIOComponent.mWriteTxt.Add(logString);
		}

		private bool isPause;

		private bool isFocus;

		private string outpath;

		private long LastBackTimestamp;

		/// <summary>
		/// Static, so every instance shares one buffer.
		/// </summary>
		private static List<string> mWriteTxt = new List<string>();
	}
    /// <summary>
    /// An event name with its payload in one of two JSON forms: the JSONObject constructors fill
    /// data, and the JsonData constructors fill jsondata and, optionally, the raw text.
    /// </summary>
    public class SocketIOEvent
    {
        public SocketIOEvent(string name) :
            this(name, null)
        {
        }

        public SocketIOEvent(string name, JSONObject data)
        {
            this.name = name;
            this.data = data;
        }

        public SocketIOEvent(JsonData data, string name)
        {
            this.name = name;
            jsondata = data;
        }
        public SocketIOEvent(JsonData data, string name, string jsonStr)
        {
            this.name = name;
            jsondata = data;
            if (jsonStr != null)
            {
                this.jsonStr = jsonStr;
            }
        }
        public string name { get; set; }

        public JSONObject data { get; set; }

        public JsonData jsondata { get; set; }

        public string jsonStr { get; set; }

        /// <summary>
        /// Prints only the JSONObject data, so events built from JsonData show an empty data field.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[SocketIOEvent: name={0}, data={1}]", name, data);
        }
    }
}
