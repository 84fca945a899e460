// Lobby area: what src/UIMainMenu.cs and its panels ask as the lobby opens and as the player uses it: relief gold,
// red points, roles, talents, battle items, rooms and the wait panels' counts, mail, tasks, profile and settings
// (11001-11008, 10014, 10015, 10036, 10050, 10052, 12111-12116, 12405, 13001-13006, 14001-14004, 15001). Prices and levels are the tables'
// (data/bindata/tables.txt): a role's Price in zuanshi, role level-ups and talents (SkillInfo.NeedCoin) and items
// (BuffInfo/EquipInfo Price of the level bought) in gold. Shop, activities and the mini games are in LobbyShop.cs.
// Other areas mark their daily tasks done with Lobby.TaskDone (task 1: a classic match, 5: a ranking match).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_QUIT_RANDOM_MATCH = 10014, NOTIFY_MATCHED_PERSON_NUM = 10015, REQ_RECONECT_ROOM = 10036, REQ_ROOM_INFO = 10050, NOTIFY_MATCH_NUM = 10052;
		public const int REQ_BUY_ROLE = 11001, REQ_CHANGE_ROLE = 11002, REQ_LOCK_ITEM = 11003, REQ_UPDATE_ITEM = 11004,
			REQ_UPDATE_ROLE = 11005, REQ_UNLOCK_TALENT = 11006, REQ_CHANGE_TALENT = 11007, REQ_ALL_TALENT = 11008;
		public const int REQ_REQ_CDK_AWARD = 12111, REQ_CHANGE_NAME_INFO = 12112, REQ_CHANGE_NAME = 12113,
			REQ_CHANGE_HEAD_ICON_INFO = 12114, REQ_CHANGE_HEAD_ICON = 12115, REQ_BUY_HEAD_ICON = 12116, REQ_Bind_Wx = 12405;
		public const int REQ_MAIL_LIST = 13001, REQ_READ_MAIL = 13002, NOTIFY_NEW_MAIL = 13003, REQ_GIVE_GOLD = 13004, REQ_jiujijin = 13006;
		public const int REQ_TASK_LIST = 14001, REQ_TASK_AWARD = 14002, REQ_ACTIVEBOX_AWARD = 14003, REQ_RED_POINT = 14004;
		public const int REQ_TOWER_BATTLE_INFO = 15001;
	}

	/// <summary>An award as the client's AwardInfo: 1 gold, 2 diamond (coupons), 3 zuanshi, 4 yuanbao, 5 horns.</summary>
	public class Award
	{
		public int m_awardType, m_awardNum;

		public Award() { }
		public Award(int type, int num) { m_awardType = type; m_awardNum = num; }
	}

	public partial class Account
	{
		public List<Mail> mails = new List<Mail> { new Mail { MailId = 1, mailType = 1, Title = "欢迎来到枪手大作战", ShortDesc = "新手礼包", Content = "送上新手礼包，祝你旗开得胜！", DeadLineTime = "永久", AwardList = new List<Award> { new Award(1, 2000), new Award(3, 300) } } };
		public int mailSeq = 1;
		/// <summary>The day (yyyyMMdd) the daily counters below belong to; Lobby.Today resets them on a new day.</summary>
		public string day;
		public int reliefToday, towerFree;
		public Dictionary<int, int> taskProgress = new Dictionary<int, int>();
		public HashSet<int> tasksClaimed = new HashSet<int>(), boxesClaimed = new HashSet<int>();
		public List<int> headIcons = new List<int> { 1, 2 };
		public bool renamed;
		public HashSet<string> cdks = new HashSet<string>();
		public string wxOpenId;

		public class Mail
		{
			public int MailId, mailType;
			public string Title, ShortDesc, Content, DeadLineTime;
			public List<Award> AwardList = new List<Award>();
		}
	}

	public static class Lobby
	{
		public const int ReliefBelow = 500, Relief = 1000, ReliefPerDay = 2, TowerFreePerDay = 3, RenameCost = 100;
		static readonly List<Dictionary<string, string>> s_Roles = SocialFashion.Rows("RoleAttributeInfo"), s_LevelUps = SocialFashion.Rows("RoleLevelUpInfo"),
			s_Skills = SocialFashion.Rows("SkillInfo"), s_Items = SocialFashion.Rows("BattleItemInfo"), s_Buffs = SocialFashion.Rows("BuffInfo"),
			s_Equips = SocialFashion.Rows("EquipInfo"), s_Tasks = SocialFashion.Rows("TaskConfigInfo"), s_Boxes = SocialFashion.Rows("ActiveBoxConfig"),
			s_Heads = SocialFashion.Rows("HeadIconConfig"), s_AwardNames = SocialFashion.Rows("AwardCfgInfo");
		/// <summary>Codes handed out by events: each gives its awards once per account.</summary>
		static readonly Dictionary<string, List<Award>> s_Cdks = new Dictionary<string, List<Award>>
		{
			{ "QSDZZ666", new List<Award> { new Award(1, 5000), new Award(2, 1000), new Award(4, 1000) } },
			{ "XINSHOU88", new List<Award> { new Award(3, 100) } },
		};

		public static Account Me(Session s) { return SocialFriends.Me(s); }

		static Dictionary<string, string> Row(List<Dictionary<string, string>> table, params string[] keyValues)
		{
			return table.Find(r => Enumerable.Range(0, keyValues.Length / 2).All(i => In(r[keyValues[2 * i]], keyValues[2 * i + 1])));
		}

		/// <summary>A table cell against a value: the generator's "a..b" cells hold every value in between.</summary>
		static bool In(string cell, string v)
		{
			string[] p = cell.Split(new[] { ".." }, StringSplitOptions.None);
			int n, lo, hi;
			if (p.Length == 2 && int.TryParse(v, out n) && int.TryParse(p[0], out lo) && int.TryParse(p[1], out hi)) return n >= lo && n <= hi;
			return cell == v;
		}

		static int Num(Dictionary<string, string> row, string key) { string v; return row != null && row.TryGetValue(key, out v) ? (int)double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0; }

		/// <summary>Takes the amount of a currency (1 gold, 2 diamond, 3 zuanshi, 4 yuanbao) or refuses with errno 99999.</summary>
		public static void Pay(Account a, int type, long amount, string shortText = null)
		{
			if (amount < 0) throw new Refusal(400, "bad amount");
			long have = type == 1 ? a.gold : type == 2 ? a.diamond : type == 3 ? a.zuanshi : a.yuanbao;
			if (have < amount) throw new Refusal(Server.NotEnough, shortText ?? (type == 1 ? "金币不足" : type == 2 ? "兑换券不足" : type == 3 ? "钻石不足" : "元宝不足"));
			Add(a, type, -amount);
		}

		static void Add(Account a, int type, long n)
		{
			switch (type)
			{
				case 1: a.gold += n; break;
				case 2: a.diamond += n; break;
				case 3: a.zuanshi += n; break;
				case 4: a.yuanbao += n; break;
				case 5: a.horn_num += (int)n; break;
			}
		}

		/// <summary>Adds the awards and tells the client its new balances.</summary>
		public static List<Award> Give(Account a, List<Award> awards)
		{
			foreach (Award w in awards) Add(a, w.m_awardType, w.m_awardNum);
			SocialChat.PushMoney(a);
			return awards;
		}

		/// <summary>"type,num|type,num", as TaskConfigInfo.Award; or "金币x500" with an AwardCfgInfo name.</summary>
		public static List<Award> Awards(string text)
		{
			int x = text.IndexOf('x');
			if (x > 0) return new List<Award> { new Award(Num(Row(s_AwardNames, "Name", text.Substring(0, x)), "ID"), int.Parse(text.Substring(x + 1))) };
			return text.Split('|').Select(p => p.Split(',')).Select(p => new Award(int.Parse(p[0]), int.Parse(p[1]))).ToList();
		}

		/// <summary>"金币x500": the award's AwardCfgInfo name and number.</summary>
		public static string Name(Award w) { return Row(s_AwardNames, "ID", w.m_awardType.ToString())["Name"] + "x" + w.m_awardNum; }

		public static JsonData With(string key, object value)
		{
			var j = new JsonData();
			if (value is bool) j[key] = (bool)value;
			else if (value is int) j[key] = (int)value;
			else if (value is string) j[key] = (string)value;
			else j[key] = Server.ToJson(value) ?? new JsonData();
			return j;
		}

		/// <summary>Starts a new day's counters when the day has changed.</summary>
		public static void Today(Account a)
		{
			string today = DateTime.Now.ToString("yyyyMMdd");
			if (a.day == today) return;
			a.day = today;
			a.reliefToday = 0;
			a.towerFree = TowerFreePerDay;
			a.taskProgress.Clear();
			a.tasksClaimed.Clear();
			a.boxesClaimed.Clear();
			a.taskProgress[6] = 1;
			a.zhuanpanFree = LobbyShop.FreeSpinsPerDay;
			a.exchangedToday.Clear();
		}

		/// <summary>Counts a daily task as done (TaskConfigInfo ids).</summary>
		public static void TaskDone(Account a, int taskId)
		{
			Today(a);
			int n;
			a.taskProgress.TryGetValue(taskId, out n);
			a.taskProgress[taskId] = n + 1;
		}

		/// <summary>Every role's talents from the start: each role's list holds every talent (SkillInfo), one exclusive,
		/// one special and two common ones unlocked and equipped, which fill the lobby's four talent slots. Roles not
		/// owned are at level 0.</summary>
		public static List<Account.RoleTalents> StartTalents()
		{
			int[] equipped = { 3, 1, 9, 10 };
			return s_Roles.Select(r => new Account.RoleTalents
			{
				RoleId = Num(r, "ID"), RoleLevel = r["ID"] == "1" ? 1 : 0,
				TalentList = s_Skills.Where(s => s["SkillLevel"] == "1").Select(s => Num(s, "SkillID"))
					.Select(id => new Account.Talent { TalentId = id, IfUnlock = equipped.Contains(id), IfEquipe = equipped.Contains(id) }).ToList(),
			}).ToList();
		}

		static Account.RoleTalents Talents(Account a, JsonData data, bool owned = true)
		{
			int role = Server.Int(data, "role_id");
			Account.RoleTalents t = a.talents.Find(x => x.RoleId == role);
			if (t == null) throw new Refusal(400, "没有该角色");
			if (owned && a.roles.Find(r => r.id == role) == null) throw new Refusal(1, "尚未拥有该角色");
			return t;
		}

		static int TalentType(int id) { return Num(Row(s_Skills, "SkillID", id.ToString(), "SkillLevel", "1"), "IfZhuanshu"); }

		// ---- lobby start ----

		/// <summary>Relief gold: a player below ReliefBelow gold gets Relief gold, ReliefPerDay times a day.</summary>
		[Request(Codes.REQ_jiujijin)]
		static Reply Jiujijin(Session s, JsonData data)
		{
			Account a = Me(s);
			Today(a);
			var awards = new List<Award>();
			if (a.gold < ReliefBelow && a.reliefToday < ReliefPerDay)
			{
				a.reliefToday++;
				awards = Give(a, new List<Award> { new Award(1, Relief) });
			}
			return Server.Ok(With("award_list", awards));
		}

		/// <summary>The lobby's red dots (RedDots[id-1]): 1 a task or box to claim, 3 a free draw, 4 mail.</summary>
		[Request(Codes.REQ_RED_POINT)]
		static Reply RedPoint(Session s, JsonData data)
		{
			Account a = Me(s);
			var list = new List<int>();
			if (Tasks(a).Any(t => t.taskStatus == 1) || Boxes(a).Any(b => b.boxStatus == 1)) list.Add(1);
			if (LobbyShop.FreeDraw(a)) list.Add(3);
			if (a.mails.Count > 0) list.Add(4);
			return Server.Ok(With("red_list", list));
		}

		[Request(Codes.REQ_TOWER_BATTLE_INFO)]
		static Reply TowerInfo(Session s, JsonData data)
		{
			Account a = Me(s);
			Today(a);
			var j = new JsonData();
			j["free_num"] = a.towerFree;
			j["diamond_cost"] = 20;
			j["coin_got_max"] = 50000;
			return Server.Ok(j);
		}

		// ---- roles and talents ----

		[Request(Codes.REQ_BUY_ROLE)]
		static Reply BuyRole(Session s, JsonData data)
		{
			Account a = Me(s);
			Account.RoleTalents t = Talents(a, data, false);
			if (a.roles.Any(r => r.id == t.RoleId)) throw new Refusal(1, "已经拥有该角色");
			Pay(a, 3, Num(Row(s_Roles, "ID", t.RoleId.ToString()), "Price"));
			a.roles.Add(new Account.Role { id = t.RoleId, level = 1 });
			t.RoleLevel = 1;
			SocialChat.PushMoney(a);
			return Server.Ok();
		}

		[Request(Codes.REQ_CHANGE_ROLE)]
		static Reply ChangeRole(Session s, JsonData data)
		{
			Account a = Me(s);
			a.cur_role = Talents(a, data).RoleId;
			return Server.Ok();
		}

		/// <summary>One level up for RoleLevelUpInfo's NeedCoin gold (zuanshi above level 25), adding its talent points.</summary>
		[Request(Codes.REQ_UPDATE_ROLE)]
		static Reply UpdateRole(Session s, JsonData data)
		{
			Account a = Me(s);
			Account.RoleTalents t = Talents(a, data);
			Dictionary<string, string> up = Row(s_LevelUps, "ID", t.RoleId.ToString(), "Level", t.RoleLevel.ToString());
			if (up == null) throw new Refusal(2, "已经满级");
			Pay(a, t.RoleLevel >= 25 ? 3 : 1, Num(up, "NeedCoin"));
			t.RoleLevel++;
			t.TalenPoint += Num(up, "TalentPointGot");
			a.roles.Find(r => r.id == t.RoleId).level = t.RoleLevel;
			TaskDone(a, 4);
			SocialChat.PushMoney(a);
			return Server.Ok(With("role_talent_info", t));
		}

		[Request(Codes.REQ_ALL_TALENT)]
		static Reply AllTalent(Session s, JsonData data)
		{
			return Server.Ok(With("role_talent_list", Me(s).talents));
		}

		/// <summary>Unlocks a talent of an owned role for its SkillInfo NeedCoin gold, once the role has NeedLevel and
		/// NeedTalentPoint.</summary>
		[Request(Codes.REQ_UNLOCK_TALENT)]
		static Reply UnlockTalent(Session s, JsonData data)
		{
			Account a = Me(s);
			Account.RoleTalents t = Talents(a, data);
			int id = Server.Int(data, "talent_id");
			Account.Talent x = t.TalentList.Find(v => v.TalentId == id);
			if (x == null) throw new Refusal(400, "没有该技能");
			if (x.IfUnlock) throw new Refusal(1, "该技能已解锁");
			Dictionary<string, string> cfg = Row(s_Skills, "SkillID", id.ToString(), "SkillLevel", "1");
			if (t.RoleLevel < Num(cfg, "NeedLevel")) throw new Refusal(2, "角色等级不足");
			if (t.TalenPoint < Num(cfg, "NeedTalentPoint")) throw new Refusal(3, "技能点不足");
			Pay(a, 1, Num(cfg, "NeedCoin"));
			t.TalenPoint -= Num(cfg, "NeedTalentPoint");
			x.IfUnlock = true;
			SocialChat.PushMoney(a);
			return Server.Ok(With("role_talent_list", a.talents));
		}

		/// <summary>Puts an unlocked talent in the place of an equipped one of the same kind (exclusive, special, common).</summary>
		[Request(Codes.REQ_CHANGE_TALENT)]
		static Reply ChangeTalent(Session s, JsonData data)
		{
			Account.RoleTalents t = Talents(Me(s), data);
			int on = Server.Int(data, "equip_talent_id"), off = Server.Int(data, "unequip_talent_id");
			Account.Talent x = t.TalentList.Find(v => v.TalentId == on), y = t.TalentList.Find(v => v.TalentId == off);
			if (x == null || y == null || !x.IfUnlock || x.IfEquipe || !y.IfEquipe) throw new Refusal(1, "无法替换该技能");
			if (TalentType(on) != TalentType(off)) throw new Refusal(2, "只能替换同类型技能");
			x.IfEquipe = true;
			y.IfEquipe = false;
			return Server.Ok(With("role_talent_info", t));
		}

		// ---- battle items ----

		/// <summary>The item's BuffInfo (ItemType 1) or EquipInfo (2) row at that level, null past its last level.</summary>
		static Dictionary<string, string> ItemLevel(Dictionary<string, string> item, long level)
		{
			return Row(item["ItemType"] == "1" ? s_Buffs : s_Equips, "ID", item["ItemRelatedId"], "Level", level.ToString());
		}

		static Dictionary<string, string> Item(JsonData data)
		{
			Dictionary<string, string> item = Row(s_Items, "ID", Server.Int(data, "item_id").ToString());
			if (item == null || item["IfShow"] == "0") throw new Refusal(400, "没有该道具");
			return item;
		}

		/// <summary>Unlocks an item at level 1 for that level's Price in gold.</summary>
		[Request(Codes.REQ_LOCK_ITEM)]
		static Reply UnlockItem(Session s, JsonData data)
		{
			Account a = Me(s);
			Dictionary<string, string> item = Item(data);
			long id = Num(item, "ID");
			if (a.items.Any(i => i.id == id)) throw new Refusal(1, "该道具已解锁");
			Pay(a, 1, Num(ItemLevel(item, 1), "Price"));
			a.items.Add(new Account.Item { id = id, level = 1 });
			SocialChat.PushMoney(a);
			return Server.Ok();
		}

		/// <summary>One level up for the next level's Price in gold; the reply's level is text, as the client reads it.</summary>
		[Request(Codes.REQ_UPDATE_ITEM)]
		static Reply UpdateItem(Session s, JsonData data)
		{
			Account a = Me(s);
			Dictionary<string, string> item = Item(data);
			Account.Item owned = a.items.Find(i => i.id == Num(item, "ID"));
			if (owned == null) throw new Refusal(1, "尚未解锁");
			Dictionary<string, string> next = ItemLevel(item, owned.level + 1);
			if (next == null) throw new Refusal(2, "已经升至满级");
			Pay(a, 1, Num(next, "Price"));
			owned.level++;
			TaskDone(a, 3);
			SocialChat.PushMoney(a);
			var j = new JsonData();
			j["item_id"] = (int)owned.id;
			j["item_level"] = owned.level.ToString();
			return Server.Ok(j);
		}

		// ---- rooms ----

		/// <summary>The rooms of a game type: classic (1) and coin (2) rooms 1-3, the competition (3) room 1. Entry
		/// prices are in gold; the counts are the players fighting in each room now.</summary>
		[Request(Codes.REQ_ROOM_INFO)]
		static Reply RoomInfo(Session s, JsonData data)
		{
			Me(s);
			int type = Server.Int(data, "gameType");
			string[][] rooms =
			{
				new[] { "新手场", "初级场", "高级场" }, new[] { "100金币场", "1000金币场", "5000金币场" }, new[] { "百万夺宝赛" },
			};
			int[][] prices = { new[] { 0, 100, 500 }, new[] { 100, 1000, 5000 }, new[] { 1000 } };
			if (type < 1 || type > 3) throw new Refusal(400, "bad gameType");
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			for (int i = 0; i < rooms[type - 1].Length; i++)
			{
				int id = i + 1;
				var awards = new JsonData();
				awards.SetJsonType(JsonType.Array);
				foreach (Dictionary<string, string> r in SocialFashion.Rows("RoomAwardConfig").Where(r => In(r["GameType"], type.ToString()) && In(r["RoomId"], id.ToString())))
					foreach (string rank in Expand(r["Ranking"]))
					{
						var ra = new JsonData();
						ra["m_rangking"] = int.Parse(rank);
						ra["m_awardList"] = Server.ToJson(Awards(r["AwardInfo"]));
						awards.Add(ra);
					}
				var room = new JsonData();
				room["m_gameType"] = type;
				room["m_roomId"] = id;
				room["m_roomTitle"] = rooms[type - 1][i];
				room["m_room_icon"] = "http://127.0.0.1:" + Server.Port + "/room/" + type + "_" + id + ".png";
				room["m_room_desc"] = rooms[type - 1][i];
				room["m_room_desc_add"] = "入场" + prices[type - 1][i] + "金币";
				room["m_numOfMatch"] = Server.Players.Values.Count(p => p.room != null && !p.room.ended && p.room.gameType == type && p.room.subType == id);
				room["m_room_price"] = prices[type - 1][i];
				room["m_rangkingawardList"] = awards;
				list.Add(room);
			}
			JsonData reply = With("room_info_List", list);
			reply["room_rule"] = type == 3 ? "比赛按积分排名，前三名获得大奖" : "10人混战，按积分排名领取奖励";
			return Server.Ok(reply);
		}

		static IEnumerable<string> Expand(string cell)
		{
			string[] p = cell.Split(new[] { ".." }, StringSplitOptions.None);
			return Enumerable.Range(int.Parse(p[0]), int.Parse(p[p.Length - 1]) - int.Parse(p[0]) + 1).Select(i => i.ToString());
		}

		/// <summary>Battle's queues of players waiting for a room (type/sub -> players).</summary>
		static Dictionary<string, List<Account>> Waiting()
		{
			return (Dictionary<string, List<Account>>)typeof(Battle).GetField("s_Waiting", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		/// <summary>The wait panels' counts: everyone waiting for that room hears how many wait (10015); a competition
		/// room's count also goes to every player, for the lobby's room list (10052).</summary>
		public static void MatchCounts(List<Account> queue, int type, int sub)
		{
			var j = new JsonData();
			j["person_num"] = queue.Count;
			foreach (Account a in queue) Server.Push(a, Codes.NOTIFY_MATCHED_PERSON_NUM, j);
			if (type != 3) return;
			j["gameSubType"] = sub;
			Server.PushAll(Codes.NOTIFY_MATCH_NUM, j);
		}

		/// <summary>Leaves the queue before the room opens; a room already found can't be left from here.</summary>
		[Request(Codes.REQ_QUIT_RANDOM_MATCH)]
		static Reply QuitMatch(Session s, JsonData data)
		{
			Account a = Me(s);
			KeyValuePair<string, List<Account>> queue = Waiting().FirstOrDefault(q => q.Value.Contains(a));
			if (queue.Value == null) throw new Refusal(1, "不在匹配中");
			queue.Value.Remove(a);
			// An empty queue goes, so that a new wait for the room starts its own count to the room's opening.
			if (queue.Value.Count == 0) Waiting().Remove(queue.Key);
			string[] room = queue.Key.Split('/');
			MatchCounts(queue.Value, int.Parse(room[0]), int.Parse(room[1]));
			return Server.Ok();
		}

		/// <summary>After a reconnect the client asks again for the room it was waiting for: it stays (or is put back)
		/// in that room's queue.</summary>
		[Request(Codes.REQ_RECONECT_ROOM)]
		static Reply ReconnectRoom(Session s, JsonData data)
		{
			Account a = Me(s);
			if (Waiting().Values.Any(q => q.Contains(a))) return Server.Ok();
			var enter = new JsonData();
			enter["user_id"] = a.id;
			enter["game_type"] = Server.Int(data, "m_gameType");
			enter["game_sub_type"] = Server.Int(data, "m_roomId");
			return Server.Handlers[Codes.REQ_ENTER_RANDOM_MATCH](s, enter);
		}

		// ---- mail ----

		/// <summary>Puts a mail in the account's box and tells its client.</summary>
		public static void SendMail(Account a, int type, string title, string text, List<Award> awards)
		{
			a.mails.Add(new Account.Mail { MailId = ++a.mailSeq, mailType = type, Title = title, ShortDesc = title, Content = text, DeadLineTime = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd"), AwardList = awards });
			Server.Push(a, Codes.NOTIFY_NEW_MAIL, new JsonData());
		}

		[Request(Codes.REQ_MAIL_LIST)]
		static Reply MailList(Session s, JsonData data)
		{
			return Server.Ok(With("mail_list", Me(s).mails));
		}

		/// <summary>Takes the listed mails' awards and removes them.</summary>
		[Request(Codes.REQ_READ_MAIL)]
		static Reply ReadMail(Session s, JsonData data)
		{
			Account a = Me(s);
			JsonData ids = Server.Field(data, "mail_id_list");
			if (ids == null || !ids.IsArray || ids.Count == 0) throw new Refusal(400, "bad or missing mail_id_list");
			var mails = new List<Account.Mail>();
			for (int i = 0; i < ids.Count; i++)
			{
				Account.Mail m = a.mails.Find(x => x.MailId == (int)Server.Long(With("id", ids[i]), "id"));
				if (m == null) throw new Refusal(1, "邮件不存在");
				mails.Add(m);
			}
			a.mails.RemoveAll(mails.Contains);
			return Server.Ok(With("award_list", Give(a, mails.SelectMany(m => m.AwardList).ToList())));
		}

		// ---- tasks ----

		static List<CsTask> Tasks(Account a)
		{
			Today(a);
			return s_Tasks.Select(r => Num(r, "ID")).Select(id =>
			{
				int n;
				a.taskProgress.TryGetValue(id, out n);
				return new CsTask { taskId = id, totalSchedule = 1, curSchedule = Math.Min(n, 1), taskStatus = a.tasksClaimed.Contains(id) ? 2 : n >= 1 ? 1 : 0 };
			}).ToList();
		}

		static int ActivePoint(Account a) { return a.tasksClaimed.Sum(id => Num(Row(s_Tasks, "ID", id.ToString()), "ActivePoint")); }

		static List<CsBox> Boxes(Account a)
		{
			return s_Boxes.Select(r => new CsBox
			{
				boxId = Num(r, "ID"), boxStatus = a.boxesClaimed.Contains(Num(r, "ID")) ? 2 : ActivePoint(a) >= Num(r, "ActivePointNeed") ? 1 : 0,
			}).ToList();
		}

		public class CsTask { public int taskId, totalSchedule, curSchedule, taskStatus; }
		public class CsBox { public int boxId, boxStatus; }

		[Request(Codes.REQ_TASK_LIST)]
		static Reply TaskList(Session s, JsonData data)
		{
			Account a = Me(s);
			JsonData j = With("task_list", Tasks(a));
			j["cur_active_point"] = ActivePoint(a);
			j["active_box_list"] = Server.ToJson(Boxes(a));
			return Server.Ok(j);
		}

		/// <summary>A finished task's award (TaskConfigInfo.Award) and its active points.</summary>
		[Request(Codes.REQ_TASK_AWARD)]
		static Reply TaskAward(Session s, JsonData data)
		{
			Account a = Me(s);
			int id = Server.Int(data, "task_id");
			CsTask t = Tasks(a).Find(x => x.taskId == id);
			if (t == null) throw new Refusal(400, "没有该任务");
			if (t.taskStatus != 1) throw new Refusal(1, t.taskStatus == 2 ? "奖励已领取" : "任务尚未完成");
			a.tasksClaimed.Add(id);
			return Server.Ok(With("award_list", Give(a, Awards(Row(s_Tasks, "ID", id.ToString())["Award"]))));
		}

		/// <summary>An activity box once the day's active points reach its ActivePointNeed (award: its AwardDesc).</summary>
		[Request(Codes.REQ_ACTIVEBOX_AWARD)]
		static Reply BoxAward(Session s, JsonData data)
		{
			Account a = Me(s);
			int id = Server.Int(data, "box_id");
			CsBox b = Boxes(a).Find(x => x.boxId == id);
			if (b == null) throw new Refusal(400, "没有该宝箱");
			if (b.boxStatus != 1) throw new Refusal(1, b.boxStatus == 2 ? "宝箱已领取" : "活跃度不足");
			a.boxesClaimed.Add(id);
			return Server.Ok(With("award_list", Give(a, Awards(Row(s_Boxes, "ID", id.ToString())["AwardDesc"]))));
		}

		// ---- profile and settings ----

		[Request(Codes.REQ_GIVE_GOLD)]
		static Reply GiveGold(Session s, JsonData data)
		{
			Account a = Me(s);
			long to = Server.Long(data, "receiver_id"), n = Server.Long(data, "gold_num");
			Account b;
			if (!Server.Players.TryGetValue(to, out b)) throw new Refusal(1, "该玩家不存在");
			if (b == a) throw new Refusal(2, "不能赠送给自己");
			if (n <= 0) throw new Refusal(400, "赠送数量有误");
			Pay(a, 1, n);
			b.gold += n;
			SocialChat.PushMoney(a);
			SocialChat.PushMoney(b);
			return Server.Ok();
		}

		[Request(Codes.REQ_REQ_CDK_AWARD)]
		static Reply Cdk(Session s, JsonData data)
		{
			Account a = Me(s);
			string code = (Server.Str(data, "cdk_string") ?? "").Trim().ToUpperInvariant();
			List<Award> awards;
			if (!s_Cdks.TryGetValue(code, out awards)) throw new Refusal(1, "兑换码无效");
			if (!a.cdks.Add(code)) throw new Refusal(2, "该兑换码已使用");
			return Server.Ok(With("award_list", Give(a, awards)));
		}

		[Request(Codes.REQ_CHANGE_NAME_INFO)]
		static Reply NameInfo(Session s, JsonData data)
		{
			JsonData j = With("if_free", !Me(s).renamed);
			j["cost_diamond"] = RenameCost;
			return Server.Ok(j);
		}

		/// <summary>The first change is free, later ones cost RenameCost zuanshi; a name is one player's only.</summary>
		[Request(Codes.REQ_CHANGE_NAME)]
		static Reply ChangeName(Session s, JsonData data)
		{
			Account a = Me(s);
			string name = (Server.Str(data, "name_str") ?? "").Trim();
			if (name.Length == 0 || name.Length > 12) throw new Refusal(400, "名字长度有误");
			if (Server.Players.Values.Any(p => p != a && p.name == name)) throw new Refusal(1, "该名字已被使用");
			if (a.renamed)
			{
				Pay(a, 3, RenameCost);
				SocialChat.PushMoney(a);
			}
			a.renamed = true;
			a.name = name;
			return Server.Ok();
		}

		[Request(Codes.REQ_CHANGE_HEAD_ICON_INFO)]
		static Reply HeadInfo(Session s, JsonData data)
		{
			Account a = Me(s);
			JsonData j = With("owned_headicon_list", a.headIcons);
			j["cur_headicon"] = a.head_icon_id;
			j["unlocked_headicon_list"] = Server.ToJson(s_Heads.Select(r => Num(r, "ID")).Where(id => !a.headIcons.Contains(id)).ToList());
			return Server.Ok(j);
		}

		[Request(Codes.REQ_CHANGE_HEAD_ICON)]
		static Reply ChangeHead(Session s, JsonData data)
		{
			Account a = Me(s);
			int id = Server.Int(data, "headicon_id");
			if (!a.headIcons.Contains(id)) throw new Refusal(1, "尚未拥有该头像");
			a.head_icon_id = id;
			return Server.Ok();
		}

		/// <summary>Head icons on sale (JumpPage 8) cost JumpParam zuanshi.</summary>
		[Request(Codes.REQ_BUY_HEAD_ICON)]
		static Reply BuyHead(Session s, JsonData data)
		{
			Account a = Me(s);
			int id = Server.Int(data, "headicon_id");
			Dictionary<string, string> cfg = Row(s_Heads, "ID", id.ToString());
			if (cfg == null || cfg["JumpPage"] != "8") throw new Refusal(400, "该头像不能购买");
			if (a.headIcons.Contains(id)) throw new Refusal(1, "已经拥有该头像");
			Pay(a, 3, Num(cfg, "JumpParam"));
			a.headIcons.Add(id);
			SocialChat.PushMoney(a);
			return Server.Ok();
		}

		[Request(Codes.REQ_Bind_Wx)]
		static Reply BindWx(Session s, JsonData data)
		{
			Account a = Me(s);
			string openid = Server.Str(data, "wx_open_id");
			if (string.IsNullOrEmpty(openid)) throw new Refusal(400, "bad or missing wx_open_id");
			if (Server.Players.Values.Any(p => p != a && p.wxOpenId == openid)) throw new Refusal(1, "该微信已绑定其他账号");
			a.wxOpenId = openid;
			a.if_bind_wx = true;
			return Server.Ok();
		}
	}
}
