// Login area: LOGIN_SERVER (10001) and RECONNECT_TO_SERVER (10002), read by UILogin.OnLoginBack1 and
// SocketIOComponent.ResqReconnect1 (the reply's data is src/Login.cs's CsLoginBack).
using System;
using LitJson;

namespace GameServer
{
	public static class LoginHandlers
	{
		/// <summary>Creates the account on its first login, keyed by "account"; refuses with errno 1 and the
		/// download URL a client older than --version.</summary>
		[Request(Codes.LOGIN_SERVER)]
		static Reply Login(Session session, JsonData data)
		{
			string key = Server.Str(data, "account");
			if (string.IsNullOrEmpty(key))
			{
				throw new Refusal(400, "bad or missing account");
			}
			string version = Server.Str(data, "version");
			if (Server.MinVersion != null && version != null && CompareVersions(version, Server.MinVersion) < 0)
			{
				return Server.Error(1, Server.DownloadUrl);
			}
			Account a;
			if (!Server.Accounts.TryGetValue(key, out a))
			{
				a = new Account { id = Server.NextPlayerId(), account = key };
				string nick = Server.Str(data, "nick_name");
				a.name = string.IsNullOrEmpty(nick) ? "player" + a.id : nick;
				Server.Accounts[key] = a;
				Server.Players[a.id] = a;
			}
			Server.Bind(session, a);
			var baseInfo = new JsonData();
			baseInfo["id"] = a.id;
			baseInfo["name"] = a.name;
			baseInfo["gold"] = a.gold.ToString();
			baseInfo["diamond"] = a.diamond.ToString();
			baseInfo["cur_role"] = a.cur_role.ToString();
			baseInfo["zuanshi"] = a.zuanshi;
			baseInfo["yuanbao"] = a.yuanbao;
			var reply = new JsonData();
			reply["playerBaseInfo"] = baseInfo;
			reply["item_list"] = Server.ToJson(a.items);
			reply["role_list"] = Server.ToJson(a.roles);
			reply["cur_role"] = Server.ToJson(a.roles.Find(r => r.id == a.cur_role));
			reply["if_new_comer"] = a.if_new_comer;
			reply["if_bind_wx"] = a.if_bind_wx;
			reply["role_talent_list"] = Server.ToJson(a.talents);
			reply["head_icon_id"] = a.head_icon_id;
			reply["rankinfo"] = Server.ToJson(a.rankinfo);
			reply["fashion_list"] = Server.ToJson(a.fashions);
			a.if_new_comer = false;
			return Server.Ok(reply);
		}

		/// <summary>Binds the link to the returning player named by user_id.</summary>
		[Request(Codes.RECONNECT_TO_SERVER)]
		static Reply Reconnect(Session session, JsonData data)
		{
			Account a;
			if (!Server.Players.TryGetValue(Server.Long(data, "user_id"), out a))
			{
				return Server.Error(2, "unknown user " + Server.Str(data, "user_id"));
			}
			Server.Bind(session, a);
			return Server.Ok();
		}

		/// <summary>Compares dotted versions part by part, numerically where both parts are numbers.</summary>
		static int CompareVersions(string x, string y)
		{
			string[] a = x.Trim().Split('.'), b = y.Trim().Split('.');
			for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
			{
				string p = i < a.Length ? a[i] : "0", q = i < b.Length ? b[i] : "0";
				long m, n;
				int c = long.TryParse(p, out m) && long.TryParse(q, out n) ? m.CompareTo(n) : string.CompareOrdinal(p, q);
				if (c != 0)
				{
					return c;
				}
			}
			return 0;
		}
	}
}
