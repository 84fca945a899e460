// Battle-royale (chiji) area: 15200-15209, read by src/ChijiSystem.cs, ChijiGamePanel.cs, EVBEZA/CtrlGameState.cs
// (15204/15205) and EVBEZA/BattleSystem.cs. The schedule repeats from the server's start: sign-up for
// CHIJI_SIGNUP_SECONDS (environment, 1620 by default), then the pre-game for CHIJI_PRE_SECONDS (180), when the
// signed-up players are put (15204) into the pre-lobby room; at its end, with at least MinPlayers in the pre-lobby,
// they all go (15205) into one battle room of MATCH_SECONDS (300), fought through the room handlers of Battle.cs (no
// robots). A death there is announced with 15207; the wing fashion (id 1) saves a fighter once. Each fighter claims
// its award once: placing 1 + the fighters still alive, gold 50 a kill and 20 a fighter outlived (at most
// CoinGotMax). The chiji wheel gives a slot 1..12 (ChijiGamePanel's wheel), at most 3 held; they go into the next game.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_CHIJI_INFO = 15200, REQ_CHIJI_SIGNUP = 15201, REQ_CHIJI_SIGNUP_CANCELv = 15202, REQ_ENTER_PRE_CHIJI = 15203,
			NOTIFY_ENTER_PRE_CHIJI = 15204, NOTIFY_ENTER_CHIJI = 15205, REQ_CHIJI_BATTLE_INFO = 15206, NOTIFY_CHIJI_PERSON_DIE = 15207,
			REQ_CHIJI_BATTLE_AWARD = 15208, REQ_CHIJI_ZHUANPAN = 15209;
	}

	public partial class Account
	{
		/// <summary>Signed up for the next game; the items won on the chiji wheel (wheel slots 1..12), at most 3.</summary>
		public bool chijiQueued;
		public List<int> chijiItems = new List<int>();
	}

	public static class Chiji
	{
		public const int CoinGotMax = 100000, MinPlayers = 2, KillGold = 50, PlaceGold = 20;
		/// <summary>ChijiGameStatus: 1 sign-up, 2 pre-game.</summary>
		public const int Baoming = 1, PreGame = 2;

		static readonly DateTime s_Epoch = Process.GetCurrentProcess().StartTime;
		static readonly double s_Signup = Env("CHIJI_SIGNUP_SECONDS", 1620), s_PreTime = Env("CHIJI_PRE_SECONDS", 180), s_Match = Env("MATCH_SECONDS", 300);
		static readonly Random s_Random = new Random();
		static int s_NextRoom = 1000;
		/// <summary>The pre-lobby room of the running cycle (null during sign-up); fighters that used the wing; claims.</summary>
		static Room s_PreRoom;
		static readonly HashSet<Fighter> s_Saved = new HashSet<Fighter>(), s_Claimed = new HashSet<Fighter>();

		static Chiji() { Schedule(); }

		static double Env(string name, double d)
		{
			double s;
			return double.TryParse(Environment.GetEnvironmentVariable(name), out s) && s >= 0 ? s : d;
		}

		/// <summary>Seconds into the running cycle.</summary>
		static double InCycle() { return ((DateTime.Now - s_Epoch).TotalSeconds) % (s_Signup + s_PreTime); }

		static bool InPreGame() { return InCycle() >= s_Signup; }

		/// <summary>Times the running cycle's pre-game opening (unless it is open) and the game start.</summary>
		static void Schedule()
		{
			double t = InCycle();
			if (t < s_Signup) Server.After(s_Signup - t, OpenPre);
			else OpenPre();
			Server.After(s_Signup + s_PreTime - t, StartGame);
		}

		/// <summary>The pre-game opens: a pre-lobby room, and the signed-up players (but those in a running room) are
		/// put in it and asked in.</summary>
		static void OpenPre()
		{
			s_PreRoom = new Room { id = ++s_NextRoom, scene = 3, chiji = true };
			foreach (Account a in Server.Players.Values.Where(x => x.chijiQueued).ToArray())
			{
				if (a.room == null || a.room.ended)
				{
					a.room = s_PreRoom;
					s_PreRoom.fighters.Add(new Fighter { id = a.id, owner = a, name = a.name, role = a.cur_role });
				}
				Server.Push(a, Codes.NOTIFY_ENTER_PRE_CHIJI, Lobby.With("room_id", s_PreRoom.id));
			}
		}

		/// <summary>The game starts for those in the pre-lobby, if there are enough of them; the next cycle begins.</summary>
		static void StartGame()
		{
			Room pre = s_PreRoom;
			s_PreRoom = null;
			foreach (Account a in Server.Players.Values) a.chijiQueued = false;
			if (pre != null)
			{
				pre.ended = true;
				List<Account> humans = pre.Humans.ToList();
				if (humans.Count >= MinPlayers) Open(humans);
			}
			Schedule();
		}

		static void Open(List<Account> humans)
		{
			var room = new Room { id = ++s_NextRoom, scene = 3, chiji = true, started = true };
			foreach (Account a in humans)
			{
				a.room = room;
				a.chijiItems.Clear();
				Account.Role role = a.roles.Find(r => r.id == a.cur_role);
				room.fighters.Add(new Fighter
				{
					id = a.id, owner = a, name = a.name, role = a.cur_role, roleLevel = role == null ? 1 : (int)role.level,
					fashions = a.fashions.Where(f => f.fashionStatus == 2).Select(f => f.fashionId).ToList(),
				});
				Server.Push(a, Codes.NOTIFY_ENTER_CHIJI, Lobby.With("room_id", room.id));
			}
			Server.After(s_Match, () => room.ended = true);
		}

		static Room MyGame(Session s, JsonData data)
		{
			Room room = Lobby.Me(s).room;
			if (room == null || !room.chiji || !room.started || Server.Int(data, "room_id") != room.id) throw new Refusal(1, "not in this battle-royale game");
			return room;
		}

		static int Alive(Room room) { return room.fighters.Count(f => !f.dead); }

		[Request(Codes.REQ_CHIJI_INFO)]
		static Reply Info(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			double t = InCycle();
			var j = new JsonData();
			j["chiji_award"] = Server.ToJson(new List<Award>());
			j["chiji_game_status"] = t < s_Signup ? Baoming : PreGame;
			j["chiji_wait_time"] = Math.Max(1, (int)Math.Ceiling((t < s_Signup ? s_Signup : s_Signup + s_PreTime) - t));
			j["if_in_chiji_queue"] = a.chijiQueued;
			j["coin_got_max"] = CoinGotMax;
			j["item_list"] = Server.ToJson(a.chijiItems);
			return Server.Ok(j);
		}

		[Request(Codes.REQ_CHIJI_SIGNUP)]
		static Reply Signup(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			if (InPreGame()) throw new Refusal(1, "报名已截止");
			if (a.chijiQueued) throw new Refusal(2, "已经报名");
			a.chijiQueued = true;
			return Server.Ok();
		}

		[Request(Codes.REQ_CHIJI_SIGNUP_CANCELv)]
		static Reply Cancel(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			if (!a.chijiQueued) throw new Refusal(3, "没有报名");
			a.chijiQueued = false;
			return Server.Ok();
		}

		/// <summary>Into the pre-lobby room, while the pre-game is open.</summary>
		[Request(Codes.REQ_ENTER_PRE_CHIJI)]
		static Reply EnterPre(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			if (s_PreRoom == null) throw new Refusal(4, "大逃杀还未开放");
			if (a.room != null && !a.room.ended && a.room != s_PreRoom) throw new Refusal(5, "already in a room");
			if (a.room != s_PreRoom)
			{
				a.room = s_PreRoom;
				s_PreRoom.fighters.RemoveAll(f => f.owner == a);
				s_PreRoom.fighters.Add(new Fighter { id = a.id, owner = a, name = a.name, role = a.cur_role });
			}
			return Server.Ok(Lobby.With("room_id", s_PreRoom.id));
		}

		[Request(Codes.REQ_CHIJI_ZHUANPAN)]
		static Reply Wheel(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			if (a.chijiItems.Count >= 3) throw new Refusal(6, "当前已经有三个道具了");
			int slot = 1 + s_Random.Next(12);
			a.chijiItems.Add(slot);
			return Server.Ok(Lobby.With("item_id", slot));
		}

		[Request(Codes.REQ_CHIJI_BATTLE_INFO)]
		static Reply BattleInfo(Session s, JsonData data)
		{
			Room room = MyGame(s, data);
			var j = new JsonData();
			j["plan_id"] = room.id % 2 + 1;
			j["person_num"] = Alive(room);
			j["time_to_end"] = Math.Max(0, s_Match - (DateTime.Now - room.opened).TotalSeconds);
			return Server.Ok(j);
		}

		/// <summary>A fighter is out (a killer_name: killed by it, or by the ring, if the server has it alive) or, alone
		/// or at the end, the game is over for it: its placing, kills and gold, once.</summary>
		[Request(Codes.REQ_CHIJI_BATTLE_AWARD)]
		static Reply Award(Session s, JsonData data)
		{
			Room room = MyGame(s, data);
			Fighter me = room.Get(data, "user_id");
			if (me.owner != s.Account) throw new Refusal(403, "fighter " + me.id + " is not yours");
			if (s_Claimed.Contains(me)) throw new Refusal(7, "already claimed");
			string killer = Server.Str(data, "killer_name") ?? "";
			if (!me.dead && killer != "")
			{
				me.dead = true;
				me.deaths++;
				Announce(room, killer, me);
			}
			s_Claimed.Add(me);
			int ranking = 1 + room.fighters.Count(f => f != me && !f.dead);
			int gold = Math.Min(CoinGotMax, me.kills * KillGold + (room.fighters.Count - ranking) * PlaceGold);
			if (gold > 0) Lobby.Give(me.owner, new List<Award> { new Award(1, gold) });
			if (room.fighters.All(f => f.robot || s_Claimed.Contains(f))) room.ended = true;
			var j = new JsonData();
			j["kill_num"] = me.kills;
			j["gold_num"] = gold;
			j["ranking"] = ranking;
			return Server.Ok(j);
		}

		/// <summary>Battle.Die in a battle-royale room: the wing saves once (the client restores the HP), else the death
		/// is announced.</summary>
		public static void Died(Room room, Fighter dead, Fighter killer)
		{
			if (dead.fashions.Contains(1) && s_Saved.Add(dead)) return;
			dead.dead = true;
			dead.deaths++;
			killer.kills++;
			Announce(room, killer.name, dead);
		}

		static void Announce(Room room, string killer, Fighter dead)
		{
			var notice = new JsonData();
			notice["killer_name"] = killer;
			notice["dead_name"] = dead.name;
			notice["person_num"] = Alive(room);
			notice["dead_id"] = dead.id;
			room.Push(Codes.NOTIFY_CHIJI_PERSON_DIE, notice);
		}
	}
}
