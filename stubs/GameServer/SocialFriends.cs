// Social area, friends and private chat (16001-16014), read by src/FriendSystem.cs, FriendAddElement,
// FriendInfoContainer, RecommendFriendContainer, SerchFriendContainer, ChatContainer and ChatUI. A friend request
// waits in the other account's list until it is approved (both sides become friends and both get 16007) or refused.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_ADD_FRIEND = 16001, REQ_DELETE_FRIEND = 16002, REQ_FRIEND_LIST = 16003, REQ_FRIEDN_INFO = 16004;
		public const int REQ_SERCHFRIEND_BY_ID = 16005, REQ_RECOMMEND_FRIEND = 16006, NOTIFY_ADD_FRIEND = 16007;
		public const int NOTIFY_DELETE_FRIEND = 16008, REQ_CHAT_INFO_LIST = 16009, REQ_SEND_CHAT_MSG = 16010;
		public const int NOTIFY_NEW_CHAT_MSG = 16011, REQ_FRIEND_APPLY_LIST = 16012, NOTIFY_NEW_FRIEND_APPLY = 16013;
		public const int REQ_DEAL_WITH_FRIEND_APPLY = 16014;
	}

	public partial class Account
	{
		public List<long> friendIds = new List<long>();
		/// <summary>Players who asked to become this one's friend, oldest first.</summary>
		public List<long> applyIds = new List<long>();
		/// <summary>Private messages by friend id, both sides' lines in order.</summary>
		public Dictionary<long, List<P2PMsg>> chats = new Dictionary<long, List<P2PMsg>>();

		public class P2PMsg
		{
			public long uid;
			public string msgInfo;
		}

		/// <summary>The row the client's CsFriendBaseInfo reads.</summary>
		public JsonData Info()
		{
			var j = new JsonData();
			j["uid"] = id;
			j["headIconId"] = head_icon_id;
			j["name"] = name;
			j["LastLogin"] = Link != null ? "在线" : "离线";
			j["rankinfo"] = Server.ToJson(rankinfo);
			return j;
		}
	}

	public static class SocialFriends
	{
		/// <summary>The logged-in account; refuses a request before login.</summary>
		public static Account Me(Session s)
		{
			if (s.Account == null) throw new Refusal(401, "not logged in");
			return s.Account;
		}

		public static Account Player(long id, string missing = "该玩家不存在")
		{
			Account a;
			if (!Server.Players.TryGetValue(id, out a)) throw new Refusal(1, missing);
			return a;
		}

		public static JsonData List(IEnumerable<Account> accounts)
		{
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (Account a in accounts) list.Add(a.Info());
			return list;
		}

		public static IEnumerable<Account> Friends(Account me) { return me.friendIds.Select(i => Server.Players[i]); }

		static JsonData With(string key, JsonData value)
		{
			var j = new JsonData();
			j[key] = value;
			return j;
		}

		[Request(Codes.REQ_FRIEND_LIST)]
		static Reply FriendList(Session s, JsonData data)
		{
			return Server.Ok(With("friend_info_list", List(Friends(Me(s)))));
		}

		/// <summary>A player's card: the current role and the talents equipped on it.</summary>
		[Request(Codes.REQ_FRIEDN_INFO)]
		static Reply FriendInfo(Session s, JsonData data)
		{
			Me(s);
			Account a = Player(Server.Long(data, "friend_id"));
			Account.RoleTalents t = a.talents.Find(r => r.RoleId == a.cur_role);
			var skills = new JsonData();
			skills.SetJsonType(JsonType.Array);
			if (t != null) foreach (Account.Talent x in t.TalentList.Where(x => x.IfEquipe)) skills.Add(x.TalentId);
			JsonData reply = With("friend_info", a.Info());
			reply["role_id"] = a.cur_role;
			reply["skill_list"] = skills;
			return Server.Ok(reply);
		}

		/// <summary>friend_id comes as the typed text; it must be a player id.</summary>
		[Request(Codes.REQ_SERCHFRIEND_BY_ID)]
		static Reply Search(Session s, JsonData data)
		{
			Me(s);
			long id;
			if (!long.TryParse((Server.Str(data, "friend_id") ?? "").Trim(), out id)) throw new Refusal(400, "请输入正确的玩家ID");
			return Server.Ok(With("friend_info", Player(id, "没有找到该玩家").Info()));
		}

		/// <summary>Up to five other players who are not friends yet, online ones first, in a new order each time.</summary>
		[Request(Codes.REQ_RECOMMEND_FRIEND)]
		static Reply Recommend(Session s, JsonData data)
		{
			Account me = Me(s);
			var rnd = new Random();
			IEnumerable<Account> pick = Server.Players.Values.Where(a => a != me && !me.friendIds.Contains(a.id))
				.OrderBy(a => a.Link == null).ThenBy(a => rnd.Next()).Take(5);
			return Server.Ok(With("friend_info_list", List(pick)));
		}

		/// <summary>Files a request with each player named; refuses when none of them can take one.</summary>
		[Request(Codes.REQ_ADD_FRIEND)]
		static Reply Add(Session s, JsonData data)
		{
			Account me = Me(s);
			JsonData ids = Server.Field(data, "friend_id_list");
			if (ids == null || !ids.IsArray) throw new Refusal(400, "bad or missing friend_id_list");
			string why = "没有可添加的玩家";
			int sent = 0;
			for (int i = 0; i < ids.Count; i++)
			{
				var one = new JsonData();
				one["id"] = ids[i];
				Account a;
				if (!Server.Players.TryGetValue(Server.Long(one, "id"), out a)) why = "该玩家不存在";
				else if (a == me) why = "不能添加自己为好友";
				else if (me.friendIds.Contains(a.id)) why = "对方已经是您的好友";
				else
				{
					if (!a.applyIds.Contains(me.id))
					{
						a.applyIds.Add(me.id);
						Server.Push(a, Codes.NOTIFY_NEW_FRIEND_APPLY, With("friend_info", me.Info()));
					}
					sent++;
				}
			}
			return sent > 0 ? Server.Ok() : Server.Error(1, why);
		}

		[Request(Codes.REQ_FRIEND_APPLY_LIST)]
		static Reply Applies(Session s, JsonData data)
		{
			Account me = Me(s);
			return Server.Ok(With("friend_info_list", List(me.applyIds.Select(i => Server.Players[i]))));
		}

		/// <summary>operation_type as the client's buttons send it: 0 approves, 1 refuses.</summary>
		[Request(Codes.REQ_DEAL_WITH_FRIEND_APPLY)]
		static Reply Deal(Session s, JsonData data)
		{
			Account me = Me(s);
			long id = Server.Long(data, "target_id");
			int op = Server.Int(data, "operation_type");
			if (op != 0 && op != 1) throw new Refusal(400, "bad operation_type");
			if (!me.applyIds.Contains(id)) throw new Refusal(1, "没有该玩家的好友申请");
			Account a = Player(id);
			bool add = op == 0 && !me.friendIds.Contains(id);
			me.applyIds.Remove(id);
			if (add)
			{
				me.friendIds.Add(id);
				a.friendIds.Add(me.id);
				a.applyIds.Remove(me.id);
				me.chats[id] = a.chats[me.id] = new List<Account.P2PMsg>();
				Server.Push(a, Codes.NOTIFY_ADD_FRIEND, With("friend_info", me.Info()));
				Server.Push(me, Codes.NOTIFY_ADD_FRIEND, With("friend_info", a.Info()));
			}
			return Server.Ok();
		}

		[Request(Codes.REQ_DELETE_FRIEND)]
		static Reply Delete(Session s, JsonData data)
		{
			Account me = Me(s);
			long id = Server.Long(data, "friend_id");
			if (!me.friendIds.Remove(id)) throw new Refusal(1, "对方不是您的好友");
			Account a = Player(id);
			a.friendIds.Remove(me.id);
			me.chats.Remove(id);
			a.chats.Remove(me.id);
			var push = new JsonData();
			push["friend_id"] = me.id;
			Server.Push(a, Codes.NOTIFY_DELETE_FRIEND, push);
			return Server.Ok();
		}

		/// <summary>One conversation a friend, with the whole history.</summary>
		[Request(Codes.REQ_CHAT_INFO_LIST)]
		static Reply ChatList(Session s, JsonData data)
		{
			Account me = Me(s);
			var list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (Account a in Friends(me))
			{
				JsonData j = a.Info();
				j.Remove("LastLogin");
				j["if_login"] = a.Link != null ? 1 : 0;
				j["chatMsgList"] = Server.ToJson(me.chats[a.id].ToArray());
				list.Add(j);
			}
			return Server.Ok(With("friend_chat_info_list", list));
		}

		[Request(Codes.REQ_SEND_CHAT_MSG)]
		static Reply SendChat(Session s, JsonData data)
		{
			Account me = Me(s);
			long to = Server.Long(data, "receiver_id");
			string text = Server.Str(data, "msginfo");
			if (string.IsNullOrEmpty(text)) throw new Refusal(400, "消息不能为空");
			if (!me.friendIds.Contains(to)) throw new Refusal(1, "对方不是您的好友");
			var msg = new Account.P2PMsg { uid = me.id, msgInfo = text };
			me.chats[to].Add(msg);
			JsonData payload = With("msginfo", Server.ToJson(msg));
			Server.Push(Player(to), Codes.NOTIFY_NEW_CHAT_MSG, payload);
			return Server.Ok(payload);
		}
	}
}
