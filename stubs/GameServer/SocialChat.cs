// Social area, world chat and horns (13007-13010), read by src/CommonChat.cs and ChatUI. A normal message goes to
// everyone (13009); a horn message costs a horn and is pinned (if_top). The pinned pair 13008 answers is the last two
// horn messages, the welcome line until there are any. A horn costs HornPrice zuanshi (CommonChat.HornPrice; ChatUI
// shows the cost as zuanshi).
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_SEND_COMMON_MSG = 13007, REQ_GET_COMMON_MSG_INFO = 13008, NOTIFY_COMMON_MSG = 13009, REQ_BUY_HORN = 13010;
		public const int NOTIFY_MONEY_CHANGE = 12100;
	}

	public partial class Account
	{
		public int horn_num;
	}

	public static class SocialChat
	{
		public const int HornPrice = 100;
		static readonly List<JsonData> s_Pinned = new List<JsonData> { System("欢迎来到游戏，使用喇叭发言可全服置顶") };

		public static JsonData Msg(Account a, string text)
		{
			JsonData m = System(text);
			m["nameStr"] = a.name;
			m["headIconId"] = a.head_icon_id;
			m["id"] = a.id;
			m["rankinfo"] = Server.ToJson(a.rankinfo);
			return m;
		}

		/// <summary>A line from the server itself: sender "系统", id 0.</summary>
		public static JsonData System(string text)
		{
			var m = new JsonData();
			m["nameStr"] = "系统";
			m["msgStr"] = text;
			m["headIconId"] = 1;
			m["id"] = 0;
			m["rankinfo"] = Server.ToJson(new Account.Rank { rankingType = 1, rankinglevel = 1 });
			return m;
		}

		/// <summary>Sends a world message to every online player.</summary>
		public static void Broadcast(JsonData msg, bool top, bool system)
		{
			var push = new JsonData();
			push["chat_msg"] = msg;
			push["if_top"] = top;
			push["if_system"] = system;
			Server.PushAll(Codes.NOTIFY_COMMON_MSG, push);
		}

		/// <summary>The balances after a change (ShopSystem.OnMoneyChange).</summary>
		public static void PushMoney(Account a)
		{
			var j = new JsonData();
			j["gold"] = (int)a.gold;
			j["diamond"] = (int)a.diamond;
			j["zuanshi"] = (int)a.zuanshi;
			j["yuanbao"] = (int)a.yuanbao;
			Server.Push(a, Codes.NOTIFY_MONEY_CHANGE, j);
		}

		[Request(Codes.REQ_GET_COMMON_MSG_INFO)]
		static Reply Info(Session s, JsonData data)
		{
			var j = new JsonData();
			j["chat_msg1"] = s_Pinned[s_Pinned.Count - 1];
			j["chat_msg2"] = s_Pinned[s_Pinned.Count > 1 ? s_Pinned.Count - 2 : 0];
			j["horn_num"] = SocialFriends.Me(s).horn_num;
			return Server.Ok(j);
		}

		/// <summary>chat_type 0 is a normal message, 1 a horn message.</summary>
		[Request(Codes.REQ_SEND_COMMON_MSG)]
		static Reply Send(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			int type = Server.Int(data, "chat_type");
			string text = Server.Str(data, "chat_msg");
			if (type != 0 && type != 1) throw new Refusal(400, "bad chat_type");
			if (string.IsNullOrEmpty(text)) throw new Refusal(400, "输入为空，请重新输入");
			if (type == 1 && me.horn_num <= 0) throw new Refusal(1, "喇叭数量不足");
			JsonData msg = Msg(me, text);
			if (type == 1)
			{
				me.horn_num--;
				s_Pinned.Add(msg);
				if (s_Pinned.Count > 2) s_Pinned.RemoveAt(0);
			}
			Broadcast(msg, type == 1, false);
			return Server.Ok();
		}

		[Request(Codes.REQ_BUY_HORN)]
		static Reply Buy(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			int n = Server.Int(data, "horn_buy_num");
			if (n <= 0) throw new Refusal(400, "您最少需要购买一个喇叭");
			if (me.zuanshi < (long)n * HornPrice) throw new Refusal(Server.NotEnough, "钻石不足");
			me.zuanshi -= (long)n * HornPrice;
			me.horn_num += n;
			PushMoney(me);
			var j = new JsonData();
			j["horn_num"] = me.horn_num;
			return Server.Ok(j);
		}
	}
}
