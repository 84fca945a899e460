// Tower defence area: the start and the end of a tower battle (REQ_TOWER_BATTLE_BEGIN 15002, read by
// src/TowerReadyPanel.cs; REQ_TOWER_BATTLE_END 15003, read by BattleSystem.OnTowerEnd). The tower info (15001) is
// the lobby's (Lobby.TowerInfo, with the same cost and maximum): a start takes one of the day's free tries, else
// DiamondCost zuanshi (errno 99999 when short). The end pays the battle's score as gold, 5 a point, at most
// CoinGotMax, once per start.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_TOWER_BATTLE_BEGIN = 15002, REQ_TOWER_BATTLE_END = 15003;
	}

	public partial class Account
	{
		/// <summary>A tower battle started and not yet ended.</summary>
		public bool towerRunning;
	}

	public static class Tower
	{
		public const int DiamondCost = 20, CoinGotMax = 50000, GoldPerScore = 5;

		[Request(Codes.REQ_TOWER_BATTLE_BEGIN)]
		static Reply Begin(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			Lobby.Today(a);
			if (a.towerFree > 0) a.towerFree--;
			else
			{
				Lobby.Pay(a, 3, DiamondCost);
				SocialChat.PushMoney(a);
			}
			a.towerRunning = true;
			return Server.Ok();
		}

		[Request(Codes.REQ_TOWER_BATTLE_END)]
		static Reply End(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			int score = Server.Int(data, "score"), loops = Server.Int(data, "loop_num");
			Server.Bool(data, "if_complete");
			if (score < 0 || loops < 0) throw new Refusal(400, "bad score or loop_num");
			if (!a.towerRunning) throw new Refusal(1, "没有进行中的闯塔");
			a.towerRunning = false;
			List<Award> award = Lobby.Give(a, new List<Award> { new Award(1, Math.Min(score * GoldPerScore, CoinGotMax)) });
			return Server.Ok(Lobby.With("award_list", award));
		}
	}
}
