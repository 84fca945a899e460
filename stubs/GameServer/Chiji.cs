// Battle-royale (chiji) area, as the lobby needs it: REQ_CHIJI_INFO (15200), read by src/ChijiSystem.cs GetChijiInfo
// when the lobby opens and by ChijiGamePanel while it counts down. Sign-up is open until the next game, which starts
// every GameEvery minutes on the clock; the chiji area adds the sign-up, the pre-game and the game itself.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_CHIJI_INFO = 15200;
	}

	public partial class Account
	{
		/// <summary>Signed up for the next game; the items won on the chiji wheel (battle item wheel indexes), at most 3.</summary>
		public bool chijiQueued;
		public List<int> chijiItems = new List<int>();
	}

	public static class Chiji
	{
		public const int GameEvery = 30, CoinGotMax = 100000;
		/// <summary>ChijiGameStatus: 1 sign-up, 2 pre-game.</summary>
		public const int Baoming = 1, PreGame = 2;

		/// <summary>Seconds until the next game starts (at least 1, so a countdown that ends asks again for a new one).</summary>
		public static int SecondsToGame()
		{
			DateTime now = DateTime.Now;
			DateTime next = now.Date.AddMinutes((Math.Floor(now.TimeOfDay.TotalMinutes / GameEvery) + 1) * GameEvery);
			return Math.Max(1, (int)Math.Ceiling((next - now).TotalSeconds));
		}

		[Request(Codes.REQ_CHIJI_INFO)]
		static Reply Info(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			var j = new JsonData();
			j["chiji_award"] = Server.ToJson(new List<Award>());
			j["chiji_game_status"] = Baoming;
			j["chiji_wait_time"] = SecondsToGame();
			j["if_in_chiji_queue"] = a.chijiQueued;
			j["coin_got_max"] = CoinGotMax;
			j["item_list"] = Server.ToJson(a.chijiItems);
			return Server.Ok(j);
		}
	}
}
