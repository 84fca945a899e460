// Battle area: the random and ranking rooms (10010-10042, read by src/EVBEZA/BattleSystem.cs, CtrlGameState.cs and
// SocketIOComponent.cs). A room holds up to 10 fighters: its humans and the robots that fill it, each robot owned
// (simulated and reported) by one human's client. The room starts once every fighter is ready (at most 10 s after
// it opens) and ends MATCH_SECONDS (environment, 300 by default) later. With 9 robots outside the competition type
// the client plays a local round (PVE) and reports only its end; otherwise the server keeps each fighter's HP from
// the owners' HP reports and the damage requests, and announces deaths, respawns, scores, boxes and the result.
// Scores: 10 a kill, 2 an assist (a hit within 5 s before the death). The room's entry price (the lobby's room
// list) is paid as the room opens; awards are RoomAwardConfig's gold by placing. A classic match counts for the
// daily task 1, a ranking match for task 5 (Lobby.TaskDone).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_ENTER_RANDOM_MATCH = 10010, NOTIFY_ENTER_RANDOM_MATCH = 10011, REQ_ENTER_RANDOM_MATCH_READY = 10012,
			NOTIFY_OTHER_ENTER_RANDOM_MATCH = 10013, NOTIFY_START_MATCH = 10016, REQ_QUIT_RANDOM_ROOM = 10017, NOTIFY_END_MATCH = 10018,
			REQ_RECONNECT_INROOM_RESULT = 10019, REQ_RECORD_OPERATIONS = 10020, NOTIFY_OTHERS_OPERATIONS = 10021, REQ_DAMAGE_IN_ROOM = 10022,
			NOTIFY_DAMAGE_IN_ROOM = 10023, NOTIFY_DIE_IN_ROOM = 10024, REQ_REBORN_IN_ROOM = 10025, NOTIFY_REBORN_IN_ROOM = 10026,
			NOTIFY_BUILD_BATTLE_ITEM = 10028, NOTIFY_DISAPPEAR_BATTLE_ITEM = 10030, REQ_ADD_BUFF = 10031, NOTIFY_ADD_BUFF = 10032,
			NOTIFY_SCORE_CHANGE = 10033, REQ_CHANGE_ATTR = 10034, NOTIFY_CHANGE_ATTR = 10035, REQ_Add_Skill = 10037,
			NOTIFY_OTHERS_Add_Skill = 10038, REQ_UPDATE_HP = 10039, REQ_PVE_END = 10041, REQ_PVE_START = 10042,
			NOTIFY_ENTER_RANKING_GAME_ROOM = 15104, NOTIFY_RANKING_GAME_SCORE_CHANGE = 15105, NOTIFY_RANKING_GAME_OVER = 15106;
	}

	public partial class Account
	{
		/// <summary>The room the account fights in (or has just ended), null outside one.</summary>
		public Room room;
	}

	/// <summary>A fighter of a room: a human (its own account) or a robot (owned by a human).</summary>
	public class Fighter
	{
		public long id;
		public Account owner;
		public bool robot, ready, dead, hpKnown;
		public string name;
		public int role = 1, roleLevel = 1, aiId, campId, hp, maxHp, kills, deaths, helps, score;
		public List<int> fashions = new List<int>(), skills = new List<int>();
		public double x, y, z;
		public readonly Dictionary<long, DateTime> hitBy = new Dictionary<long, DateTime>();

		public JsonData Position()
		{
			var p = new JsonData();
			p["x"] = x;
			p["y"] = y;
			p["z"] = z;
			return p;
		}

		public JsonData PvpInfo()
		{
			var w = new JsonData();
			w["id"] = Battle.Weapon(role);
			w["level"] = 1;
			var r = new JsonData();
			r["id"] = role;
			r["level"] = roleLevel;
			var info = new JsonData();
			info["id"] = id;
			info["name"] = name;
			info["cur_weapon"] = w;
			info["cur_role"] = r;
			info["campId"] = campId;
			info["fashion_list"] = Server.ToJson(fashions);
			return info;
		}

		public JsonData Rank(int ranking)
		{
			var r = new JsonData();
			r["ranking"] = ranking;
			r["uid"] = id;
			r["userName"] = name;
			r["score"] = score;
			return r;
		}
	}

	public class Room
	{
		public int id, gameType, subType, scene, price, boxesBuilt, boxesGone;
		public bool ranking, pve, started, ended, paid, chiji;
		public readonly DateTime opened = DateTime.Now;
		public readonly List<Fighter> fighters = new List<Fighter>();

		public IEnumerable<Account> Humans { get { return fighters.Where(f => !f.robot && f.owner.room == this).Select(f => f.owner); } }

		public Fighter Get(JsonData data, string key)
		{
			long id = Server.Long(data, key);
			Fighter f = fighters.Find(x => x.id == id);
			if (f == null) throw new Refusal(3, "no fighter " + id + " in room " + this.id);
			return f;
		}

		/// <summary>Pushes to every human of the room but `except`.</summary>
		public void Push(int code, object payload, Account except = null)
		{
			foreach (Account a in Humans.ToArray()) if (a != except) Server.Push(a, code, payload);
		}

		/// <summary>The fighters by score (kills, then fewer deaths, break ties), placed 1..N.</summary>
		public List<Fighter> Placing()
		{
			return fighters.OrderByDescending(f => f.score).ThenByDescending(f => f.kills).ThenBy(f => f.deaths).ThenBy(f => f.id).ToList();
		}
	}

	public static class Battle
	{
		public const int Size = 10;
		static int s_NextRoom;
		static readonly Random s_Random = new Random();
		static readonly Dictionary<string, List<Account>> s_Waiting = new Dictionary<string, List<Account>>();
		static readonly List<Dictionary<string, string>> s_Roles = SocialFashion.Rows("RoleAttributeInfo");
		static readonly List<Dictionary<string, string>> s_Awards = SocialFashion.Rows("RoomAwardConfig");

		static double MatchSeconds
		{
			get
			{
				double s;
				return double.TryParse(Environment.GetEnvironmentVariable("MATCH_SECONDS"), out s) && s > 0 ? s : 300;
			}
		}

		/// <summary>A role's default weapon (RoleAttributeInfo.DefaultWeaponId), the weapon a fighter shows others.</summary>
		public static int Weapon(int role)
		{
			Dictionary<string, string> r = s_Roles.Find(x => x["ID"] == role.ToString());
			return r == null ? 0 : int.Parse(r["DefaultWeaponId"]);
		}

		/// <summary>The gold of a placing in RoomAwardConfig (its rows give "a..b" ranges), 0 when none.</summary>
		static int Award(int gameType, int subType, int ranking)
		{
			foreach (var r in s_Awards)
				if (In(r["GameType"], gameType) && In(r["RoomId"], subType) && In(r["Ranking"], ranking))
				{
					string[] p = r["AwardInfo"].Split(',');
					return p[0] == "1" ? int.Parse(p[1]) : 0;
				}
			return 0;
		}

		static bool In(string range, int v)
		{
			string[] p = range.Split(new[] { ".." }, StringSplitOptions.None);
			return v >= int.Parse(p[0]) && v <= int.Parse(p[p.Length - 1]);
		}

		static Account Me(Session session) { return SocialFriends.Me(session); }

		static Room MyRoom(Session session, JsonData data, bool running = true)
		{
			Room room = Me(session).room;
			if (room == null || (Server.Field(data, "room_id") != null && Server.Int(data, "room_id") != room.id)) throw new Refusal(1, "not in this room");
			if (running && (!room.started || room.ended)) throw new Refusal(2, "the match is not running");
			return room;
		}

		/// <summary>A fighter of the caller's room that the caller's client plays (itself or one of its robots).</summary>
		static Fighter Mine(Session session, Room room, JsonData data, string key = "user_id")
		{
			Fighter f = room.Get(data, key);
			if (f.owner != session.Account) throw new Refusal(403, "fighter " + f.id + " is not yours");
			return f;
		}

		/// <summary>Queues the player for a room of the lobby's list (refused with errno 99999 when it can't pay the
		/// entry); a room opens 2 s after the first player waits, with everyone waiting for the same room by then. The
		/// waiting count goes out just after the reply, as a real server answers first.</summary>
		[Request(Codes.REQ_ENTER_RANDOM_MATCH)]
		static Reply Enter(Session session, JsonData data)
		{
			Account me = Me(session);
			// The old classic screen (UIjingdian) names no room: the first classic room.
			int type = Server.Field(data, "game_type") == null ? 1 : Server.Int(data, "game_type"), sub = Server.Field(data, "game_sub_type") == null ? 1 : Server.Int(data, "game_sub_type");
			var ask = new JsonData();
			ask["gameType"] = type;
			JsonData rooms = Server.Handlers[Codes.REQ_ROOM_INFO](session, ask).data["room_info_List"];
			JsonData room = Enumerable.Range(0, rooms.Count).Select(i => rooms[i]).FirstOrDefault(r => (int)r["m_roomId"] == sub);
			if (room == null) throw new Refusal(400, "no room " + type + "/" + sub);
			if (me.gold < (int)room["m_room_price"]) throw new Refusal(Server.NotEnough, "金币不足");
			if (me.room != null && !me.room.ended) throw new Refusal(4, "already in a room");
			string key = type + "/" + sub;
			List<Account> queue;
			if (!s_Waiting.TryGetValue(key, out queue)) s_Waiting[key] = queue = new List<Account>();
			if (queue.Contains(me)) throw new Refusal(5, "already waiting");
			queue.Add(me);
			Server.After(0.1, () => Lobby.MatchCounts(queue, type, sub));
			if (queue.Count == 1)
			{
				Server.After(2, () =>
				{
					List<Account> now;
					if (s_Waiting.TryGetValue(key, out now) && now == queue) s_Waiting.Remove(key);
					if (queue.Count > 0) Open(queue.Take(Size).ToList(), type, sub, false).price = (int)room["m_room_price"];
				});
			}
			return Server.Ok();
		}

		/// <summary>Opens a room for the humans (each in campIds' camp, ranking rooms only), fills it with robots
		/// (shared out among the humans' clients in turn, so that with others in the room a client has at most 5
		/// and keeps reporting its moves, which Recorder stops with more than 6; in a ranking room 5 a camp) and
		/// tells each human its room, map and robots.</summary>
		public static Room Open(List<Account> humans, int gameType, int subType, bool ranking, List<int> campIds = null)
		{
			var room = new Room { id = ++s_NextRoom, gameType = gameType, subType = subType, ranking = ranking, scene = s_NextRoom % 2 == 1 ? 1 : 2 };
			for (int i = 0; i < humans.Count; i++)
			{
				Account a = humans[i];
				a.room = room;
				Account.Role role = a.roles.Find(r => r.id == a.cur_role);
				room.fighters.Add(new Fighter
				{
					id = a.id, owner = a, name = a.name, role = a.cur_role, roleLevel = role == null ? 1 : (int)role.level,
					campId = ranking ? campIds[i] : 0, fashions = a.fashions.Where(f => f.fashionStatus == 2).Select(f => f.fashionId).ToList(),
				});
			}
			for (int n = room.fighters.Count; n < Size; n++)
			{
				int camp = ranking ? (room.fighters.Count(f => f.campId == 1) < Size / 2 ? 1 : 2) : 0;
				long id = Server.NextPlayerId();
				room.fighters.Add(new Fighter { id = id, owner = humans[(n - humans.Count) % humans.Count], robot = true, name = "player" + id, role = 1 + n % 3, aiId = 1 + n % 3, campId = camp });
			}
			foreach (Account a in humans)
			{
				var robots = new JsonData();
				robots.SetJsonType(JsonType.Array);
				foreach (Fighter r in room.fighters.Where(f => f.robot && f.owner == a))
				{
					var ri = new JsonData();
					ri["id"] = r.role;
					ri["level"] = r.roleLevel;
					var robot = new JsonData();
					robot["uid"] = r.id;
					robot["aiId"] = r.aiId;
					robot["name"] = r.name;
					robot["headIconUrl"] = "";
					robot["curRoleInfo"] = ri;
					robot["battleItemInfoList"] = Server.ToJson(a.items);
					robot["campId"] = r.campId;
					robot["fashion_list"] = Server.ToJson(r.fashions);
					robots.Add(robot);
				}
				var notice = new JsonData();
				notice["room_id"] = room.id;
				notice["robot_list"] = robots;
				notice["scene_id"] = room.scene;
				if (ranking) notice["campId"] = room.fighters.Find(f => f.owner == a && !f.robot).campId;
				Server.Push(a, ranking ? Codes.NOTIFY_ENTER_RANKING_GAME_ROOM : Codes.NOTIFY_ENTER_RANDOM_MATCH, notice);
			}
			Server.After(10, () => Start(room));
			return room;
		}

		/// <summary>A fighter is on the map: the others see it come in; the answer lists everyone, and the match
		/// starts once all are in.</summary>
		[Request(Codes.REQ_ENTER_RANDOM_MATCH_READY)]
		static Reply Ready(Session session, JsonData data)
		{
			Room room = MyRoom(session, data, false);
			if (room.ended) throw new Refusal(2, "the match is over");
			Fighter f = Mine(session, room, data);
			JsonData pos = Server.Field(data, "position");
			f.x = Num(pos, "x");
			f.y = Num(pos, "y");
			f.z = Num(pos, "z");
			if (!f.ready)
			{
				f.ready = true;
				var notice = new JsonData();
				notice["playerPvPInfo"] = f.PvpInfo();
				notice["position"] = f.Position();
				room.Push(Codes.NOTIFY_OTHER_ENTER_RANDOM_MATCH, notice, session.Account);
			}
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (Fighter x in room.fighters)
			{
				var e = new JsonData();
				e["playerPvPInfo"] = x.PvpInfo();
				e["IfInRoom"] = x.ready;
				e["position"] = x.Position();
				list.Add(e);
			}
			var reply = new JsonData();
			reply["time_to_start"] = room.started ? 0 : Math.Max(0, 10 - (int)(DateTime.Now - room.opened).TotalSeconds);
			reply["list"] = list;
			if (room.fighters.All(x => x.ready)) Start(room);
			return Server.Ok(reply);
		}

		static double Num(JsonData data, string key)
		{
			JsonData v = Server.Field(data, key);
			if (v == null || !(v.IsDouble || v.IsInt || v.IsLong)) throw new Refusal(400, "bad or missing " + key);
			return v.IsDouble ? (double)v : v.IsInt ? (int)v : (long)v;
		}

		static void Start(Room room)
		{
			if (room.started || room.ended || room.chiji) return;
			room.started = true;
			foreach (Account a in room.Humans.ToArray()) Lobby.Give(a, new List<Award> { new Award(1, -Math.Min(room.price, (int)a.gold)) });
			double length = MatchSeconds;
			var notice = new JsonData();
			notice["time_to_end"] = (int)length;
			room.Push(Codes.NOTIFY_START_MATCH, notice);
			Server.After(length, () => End(room));
			Server.After(10, () => Box(room));
		}

		/// <summary>In a running room fought through the server, an item box turns up every 10 s near a human
		/// (at most 5 at a time), and goes again 20 s later.</summary>
		static void Box(Room room)
		{
			List<Fighter> humans = room.fighters.Where(f => !f.robot && f.owner.room == room).ToList();
			if (room.ended || humans.Count == 0) return;
			Server.After(10, () => Box(room));
			if (room.pve || room.boxesBuilt - room.boxesGone >= 5) return;
			Fighter near = humans[s_Random.Next(humans.Count)];
			var pos = new JsonData();
			pos["x"] = near.x + s_Random.Next(-30, 31) / 10.0;
			pos["y"] = near.y;
			pos["z"] = near.z + s_Random.Next(-30, 31) / 10.0;
			int id = ++room.boxesBuilt;
			var notice = new JsonData();
			notice["item_id"] = id;
			notice["position"] = pos;
			notice["i"] = 4;
			room.Push(Codes.NOTIFY_BUILD_BATTLE_ITEM, notice);
			Server.After(20, () =>
			{
				if (room.ended) return;
				var gone = new JsonData();
				gone["item_id"] = id;
				room.Push(Codes.NOTIFY_DISAPPEAR_BATTLE_ITEM, gone);
				room.boxesGone++;
			});
		}

		/// <summary>The end: each human gets the placings and its award (its gold is added), or in a ranking room
		/// both camps' results. A local round (PVE) ends on its client.</summary>
		static void End(Room room)
		{
			if (room.ended) return;
			room.ended = true;
			if (room.pve) return;
			foreach (Account a in room.Humans.ToArray())
			{
				Server.Push(a, room.ranking ? Codes.NOTIFY_RANKING_GAME_OVER : Codes.NOTIFY_END_MATCH, Result(room, a, true));
				Done(room, a);
			}
		}

		static JsonData Result(Room room, Account a, bool credit)
		{
			List<Fighter> placing = room.Placing();
			var result = new JsonData();
			if (room.ranking)
			{
				for (int camp = 1; camp <= 2; camp++)
				{
					var list = new JsonData();
					list.SetJsonType(JsonType.Array);
					foreach (Fighter f in placing.Where(x => x.campId == camp))
					{
						var e = new JsonData();
						e["uid"] = f.id;
						e["headIconId"] = f.robot ? 1 : f.owner.head_icon_id;
						e["rankinfo"] = Server.ToJson(f.robot ? new Account.Rank { rankingType = 1, rankinglevel = 1 } : f.owner.rankinfo);
						e["name"] = f.name;
						e["killNum"] = f.kills;
						e["helpKillNum"] = f.helps;
						e["dieNum"] = f.deaths;
						e["score"] = f.score;
						e["skillList"] = Server.ToJson(f.skills.Take(3).ToList());
						list.Add(e);
					}
					result["camp" + camp + "_score"] = placing.Where(x => x.campId == camp).Sum(x => x.score);
					result["camp" + camp + "_result_list"] = list;
				}
				return result;
			}
			var rows = new JsonData();
			rows.SetJsonType(JsonType.Array);
			for (int i = 0; i < placing.Count; i++)
			{
				Fighter f = placing[i];
				var e = new JsonData();
				e["uid"] = f.id;
				e["ranking"] = i + 1;
				e["userName"] = f.name;
				e["killNum"] = f.kills;
				e["helpKillNum"] = f.helps;
				e["dieNum"] = f.deaths;
				e["score"] = f.score;
				rows.Add(e);
			}
			int gold = Award(room.gameType, room.subType, placing.FindIndex(f => f.owner == a && !f.robot) + 1);
			if (credit && gold > 0) Lobby.Give(a, new List<Award> { new Award(1, gold) });
			var awards = new JsonData();
			awards.SetJsonType(JsonType.Array);
			if (gold > 0)
			{
				var award = new JsonData();
				award["m_awardType"] = 1;
				award["m_awardNum"] = gold;
				awards.Add(award);
			}
			result["result_list"] = rows;
			result["match_ranking"] = 0;
			result["match_score"] = 0;
			result["match_result"] = 0;
			result["awardList"] = awards;
			return result;
		}

		/// <summary>A client's recorded moves, shots and item uses, passed on to the others of the room.</summary>
		[Request(Codes.REQ_RECORD_OPERATIONS)]
		static Reply Operations(Session session, JsonData data)
		{
			Room room = MyRoom(session, data, false);
			Fighter f = Mine(session, room, data);
			JsonData ops = Server.Field(data, "OperData");
			if (ops == null || !ops.IsArray || ops.Count == 0) throw new Refusal(400, "bad or missing OperData");
			JsonData last = ops[ops.Count - 1];
			f.x = Num(last, "m_Posx");
			f.y = Num(last, "m_Posy");
			f.z = Num(last, "m_Posz");
			var notice = new JsonData();
			notice["user_id"] = f.id;
			notice["m_outTimeStamp"] = Server.Field(data, "m_outTimeStamp");
			notice["OperData"] = ops;
			room.Push(Codes.NOTIFY_OTHERS_OPERATIONS, notice, session.Account);
			return Server.Ok();
		}

		/// <summary>A hit by one of the caller's fighters: the target's HP falls (a death is announced with the
		/// killer and the assists, and the scores change); every human sees the hit with the HP left.</summary>
		[Request(Codes.REQ_DAMAGE_IN_ROOM)]
		static Reply Damage(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			Fighter caster = Mine(session, room, data, "caster_id"), target = room.Get(data, "target_id");
			int damage = Server.Int(data, "hp_damage");
			if (damage < 0) throw new Refusal(400, "bad hp_damage");
			if (caster.dead || target.dead) throw new Refusal(6, "a dead fighter");
			if (!target.hpKnown) throw new Refusal(7, "fighter " + target.id + " has reported no HP yet");
			if (room.ranking && caster.campId == target.campId) throw new Refusal(8, "same camp");
			target.hp = Math.Max(0, target.hp - damage);
			target.hitBy[caster.id] = DateTime.Now;
			var notice = new JsonData();
			foreach (string key in new[] { "caster_id", "target_id", "hp_damage", "if_crit", "if_fly_back", "if_burn", "if_ice", "if_blind", "if_stun", "if_confuse", "caster_bullet_num" })
				notice[key] = Server.Field(data, key);
			notice["target_current_hp"] = target.hp;
			room.Push(Codes.NOTIFY_DAMAGE_IN_ROOM, notice);
			if (target.hp == 0) Die(room, target, caster);
			return Server.Ok();
		}

		static void Die(Room room, Fighter dead, Fighter killer)
		{
			if (room.chiji) { Chiji.Died(room, dead, killer); return; }
			dead.dead = true;
			dead.deaths++;
			killer.kills++;
			killer.score += 10;
			var helpers = new JsonData();
			helpers.SetJsonType(JsonType.Array);
			foreach (var hit in dead.hitBy)
			{
				Fighter h = room.fighters.Find(x => x.id == hit.Key);
				if (h == killer || h == null || (DateTime.Now - hit.Value).TotalSeconds >= 5) continue;
				h.helps++;
				h.score += 2;
				helpers.Add(h.id);
			}
			dead.hitBy.Clear();
			var notice = new JsonData();
			notice["user_id"] = dead.id;
			notice["kill_id"] = killer.id;
			notice["if_only_die"] = false;
			notice["help_kill_id_list"] = helpers;
			room.Push(Codes.NOTIFY_DIE_IN_ROOM, notice);
			Scores(room);
		}

		/// <summary>Each human's scoreboard: the five best, its own placing and counts (and the camp scores).</summary>
		static void Scores(Room room)
		{
			List<Fighter> placing = room.Placing();
			var top = new JsonData();
			top.SetJsonType(JsonType.Array);
			for (int i = 0; i < Math.Min(5, placing.Count); i++) top.Add(placing[i].Rank(i + 1));
			foreach (Account a in room.Humans.ToArray())
			{
				int i = placing.FindIndex(f => f.owner == a && !f.robot);
				Fighter me = placing[i];
				var notice = new JsonData();
				notice["ranking_list"] = top;
				notice["self_ranking"] = me.Rank(i + 1);
				notice["self_killNum"] = me.kills;
				notice["self_helpKillNum"] = me.helps;
				notice["self_dieNum"] = me.deaths;
				if (room.ranking)
				{
					notice["camp1_score"] = placing.Where(x => x.campId == 1).Sum(x => x.score);
					notice["camp2_score"] = placing.Where(x => x.campId == 2).Sum(x => x.score);
				}
				Server.Push(a, room.ranking ? Codes.NOTIFY_RANKING_GAME_SCORE_CHANGE : Codes.NOTIFY_SCORE_CHANGE, notice);
			}
		}

		/// <summary>A dead fighter of the caller's comes back at full HP where it stands; everyone sees it.</summary>
		[Request(Codes.REQ_REBORN_IN_ROOM)]
		static Reply Reborn(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			Fighter f = Mine(session, room, data);
			if (!f.dead) throw new Refusal(9, "fighter " + f.id + " is alive");
			JsonData pos = Server.Field(data, "position");
			f.x = Num(pos, "x");
			f.y = Num(pos, "y");
			f.z = Num(pos, "z");
			f.dead = false;
			f.hp = f.maxHp;
			var notice = new JsonData();
			notice["user_id"] = f.id;
			notice["position"] = f.Position();
			room.Push(Codes.NOTIFY_REBORN_IN_ROOM, notice);
			return Server.Ok();
		}

		/// <summary>The HP the caller's client has for its own living fighters (heals are local); the answer gives
		/// every fighter's HP.</summary>
		[Request(Codes.REQ_UPDATE_HP)]
		static Reply UpdateHp(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			JsonData list = Server.Field(data, "player_hp_list");
			if (list == null || !list.IsArray) throw new Refusal(400, "bad or missing player_hp_list");
			for (int i = 0; i < list.Count; i++)
			{
				Fighter f = Mine(session, room, list[i]);
				if (!f.dead) SetHp(f, Server.Int(list[i], "user_hp"));
			}
			var hps = new JsonData();
			hps.SetJsonType(JsonType.Array);
			foreach (Fighter f in room.fighters.Where(x => x.hpKnown))
			{
				var e = new JsonData();
				e["user_id"] = f.id;
				e["user_hp"] = f.hp;
				hps.Add(e);
			}
			var reply = new JsonData();
			reply["player_hp_list"] = hps;
			return Server.Ok(reply);
		}

		static void SetHp(Fighter f, int hp)
		{
			if (hp < 0) throw new Refusal(400, "bad HP");
			f.hp = hp;
			f.maxHp = Math.Max(f.maxHp, hp);
			f.hpKnown = true;
		}

		/// <summary>A buff on one of the caller's fighters, shown to the other clients.</summary>
		[Request(Codes.REQ_ADD_BUFF)]
		static Reply AddBuff(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			Fighter f = Mine(session, room, data);
			if (!f.dead) SetHp(f, Server.Int(data, "self_hp"));
			var notice = new JsonData();
			notice["user_id"] = f.id;
			notice["buff_id"] = Server.Int(data, "buff_id");
			notice["buff_level"] = Server.Int(data, "buff_level");
			room.Push(Codes.NOTIFY_ADD_BUFF, notice, session.Account);
			return Server.Ok();
		}

		/// <summary>A skill one of the caller's fighters picked at a level-up, shown to the other clients.</summary>
		[Request(Codes.REQ_Add_Skill)]
		static Reply AddSkill(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			Fighter f = Mine(session, room, data);
			int skill = Server.Int(data, "skill_id");
			f.skills.Add(skill);
			var notice = new JsonData();
			notice["user_id"] = f.id;
			notice["room_id"] = room.id;
			notice["skill_id"] = skill;
			room.Push(Codes.NOTIFY_OTHERS_Add_Skill, notice, session.Account);
			return Server.Ok();
		}

		/// <summary>An attribute of one of the caller's fighters changed, shown to the other clients.</summary>
		[Request(Codes.REQ_CHANGE_ATTR)]
		static Reply ChangeAttr(Session session, JsonData data)
		{
			Room room = MyRoom(session, data);
			Fighter f = Mine(session, room, data);
			var notice = new JsonData();
			notice["user_id"] = f.id;
			notice["attr_name"] = Server.Int(data, "attr_name");
			notice["attr_value"] = Server.Str(data, "attr_value") ?? "";
			room.Push(Codes.NOTIFY_CHANGE_ATTR, notice, session.Account);
			return Server.Ok();
		}

		/// <summary>The caller's client plays this room locally (PVE): the server keeps out of its fight.</summary>
		[Request(Codes.REQ_PVE_START)]
		static Reply PveStart(Session session, JsonData data)
		{
			Room room = MyRoom(session, data, false);
			if (room.fighters.Any(f => !f.robot && f.owner != session.Account)) throw new Refusal(10, "other players are in the room");
			room.pve = true;
			return Server.Ok();
		}

		/// <summary>The end of a local round: the account gets the award of its placing, once.</summary>
		[Request(Codes.REQ_PVE_END)]
		static Reply PveEnd(Session session, JsonData data)
		{
			Account me = Me(session);
			Room room = me.room;
			if (room == null || !room.pve) throw new Refusal(1, "not in a local round");
			if (room.paid) throw new Refusal(11, "already ended");
			int ranking = Server.Int(data, "ranking");
			if (ranking < 1 || ranking > room.fighters.Count) throw new Refusal(400, "bad ranking");
			room.paid = true;
			room.ended = true;
			int gold = Award(room.gameType, room.subType, ranking);
			if (gold > 0) Lobby.Give(me, new List<Award> { new Award(1, gold) });
			Done(room, me);
			return Server.Ok();
		}

		static void Done(Room room, Account a)
		{
			if (room.ranking) Ranking.Done(room, a);
			if (room.ranking) Lobby.TaskDone(a, 5);
			else if (room.gameType == 1) Lobby.TaskDone(a, 1);
		}

		/// <summary>Back after a cut link: a human whose match ended meanwhile gets its result again.</summary>
		[Request(Codes.REQ_RECONNECT_INROOM_RESULT)]
		static Reply ReconnectResult(Session session, JsonData data)
		{
			Room room = MyRoom(session, data, false);
			if (room.ended && !room.pve) Server.Push(session.Account, room.ranking ? Codes.NOTIFY_RANKING_GAME_OVER : Codes.NOTIFY_END_MATCH, Result(room, session.Account, false));
			return Server.Ok();
		}

		/// <summary>Leaves the room (during the match or after its end).</summary>
		[Request(Codes.REQ_QUIT_RANDOM_ROOM)]
		static Reply Quit(Session session, JsonData data)
		{
			Room room = MyRoom(session, data, false);
			session.Account.room = null;
			return Server.Ok();
		}
	}
}
