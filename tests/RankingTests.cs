using System;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using UnityEngine;
using Xunit;

/// <summary>The ranking (paiwei) jobs, from the lobby's ranking panel through the team, the room and its
/// result back to the lobby, against the server stand-in.</summary>
public class RankingTests
{
	const string Panel = "UIMainMenu(Clone)/RankingPrePanel/";

	/// <summary>Logs in and closes the first entry's pop-ups, each once its reply has come (closing one before
	/// that would fail its reply).</summary>
	internal static Game Enter(string serverArgs = "")
	{
		var game = new Game(serverArgs);
		game.Login();
		foreach (string popup in new[] { "UIshouchong(Clone)", "ZhuanpanPanel(Clone)", "SevenDayPanel(Clone)" })
		{
			game.Until(() => game.Find(popup) != null, what: popup);
			game.Wait(1f);
			game.Click(popup + "/CloseBtn");
		}
		return game;
	}

	static void Open(Game game)
	{
		game.Click("UIMainMenu(Clone)/RoomContainer/Paiwei");
		LobbyTests.See(game, "当前段位：青铜");
	}

	/// <summary>The panel shows the tier, its stars, the games toward the season award and the award.</summary>
	[Fact]
	public void PanelShowsTierStarsAndSeasonAward()
	{
		using (var game = Enter())
		{
			Open(game);
			Assert.Equal("RankingPrePanel", UIMainMenu.Instance.m_UIStack.Peek().name);
			Assert.Equal("10/10", game.Label(Panel + "Schedule"));
			Assert.Equal(Vector3.one, game.Find(Panel + "Stars/1/0/Sprite").transform.localScale);
			Assert.Equal(Vector3.zero, game.Find(Panel + "Stars/1/1/Sprite").transform.localScale);
			Assert.Null(game.Find(Panel + "Stars/2"));
			Assert.Equal("X500", game.Label(Panel + "Awards/0/AwardItem/Num"));
			Assert.Equal("X10", game.Label(Panel + "Awards/1/AwardItem/Num"));
			Assert.Null(game.Find(Panel + "LeftBtn"));
			game.NoErrors();
		}
	}

	/// <summary>The arrows move the tiers one slot (the own tier's stars only while it is centred) and hide at the
	/// ends; the lobby's help button opens the ranking help, which closes.</summary>
	[Fact]
	public void ArrowsBrowseTiersAndHelpOpens()
	{
		using (var game = Enter())
		{
			Open(game);
			game.Click(Panel + "RightBtn");
			game.Wait(0.5f);
			Assert.Equal(Vector3.zero, game.Find(Panel + "Tiers/2").transform.localPosition);
			Assert.Equal(new Vector3(-200, 0, 0), game.Find(Panel + "Tiers/1").transform.localPosition);
			Assert.Null(game.Find(Panel + "Stars/1"));
			Assert.NotNull(game.Find(Panel + "LeftBtn"));
			for (int i = 0; i < 4; i++) game.Click(Panel + "RightBtn");
			Assert.Null(game.Find(Panel + "RightBtn"));
			for (int i = 0; i < 5; i++) game.Click(Panel + "LeftBtn");
			game.Wait(0.5f);
			Assert.Equal(Vector3.zero, game.Find(Panel + "Tiers/1").transform.localPosition);
			Assert.NotNull(game.Find(Panel + "Stars/1"));
			Assert.Null(game.Find(Panel + "LeftBtn"));
			game.Click("UIMainMenu(Clone)/LeftUp/HelpBtn");
			Assert.NotNull(game.Find(Panel + "Help"));
			game.Click(Panel + "Help/Close");
			Assert.Null(game.Find(Panel + "Help"));
			game.NoErrors();
		}
	}

	/// <summary>Opens the team from the ranking panel and starts matchmaking as its leader.</summary>
	static void StartAsLeader(Game game)
	{
		Open(game);
		game.Click(Panel + "StartGameBtn");
		game.Until(() => game.Find("TeamContainer/Team/StartBtn") != null, what: "the team");
		Assert.Equal("TeamContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
		game.Click("TeamContainer/Team/StartBtn");
	}

	/// <summary>The leader's start brings the matchmaking notice, then the room in camp 1 on a battle
	/// map with the camp HUD, own camp's bars blue.</summary>
	[Fact]
	public void TeamStartMatchesIntoACampRoom()
	{
		using (var game = Enter())
		{
			StartAsLeader(game);
			game.Until(() => game.Label("UIMainMenu(Clone)/WaitPanel/MatchName") == "排位赛匹配", what: "the matchmaking notice");
			Assert.Equal(Vector3.zero, game.Find("WaitPanel/QuitMatchBtn").transform.localScale);
			game.Until(() => game.Find("UIFight(Clone)/RankingContainer") != null, 30, "the ranking room");
			game.Until(() => UIFight.Instance.GameBegin, 30, "the start");
			game.Wait(0.5f);
			string[] bars = game.Screen.Split('\n');
			Assert.Equal(4, bars.Count(l => l.Contains("camp \"[0000ff]蓝队[-]\"")));
			Assert.Equal(5, bars.Count(l => l.Contains("camp \"[ff0000]红队[-]\"")));
			Assert.Equal(4, bars.Count(l => l.Contains("HP [you-1]")));
			Assert.Contains(Application.loadedLevelName, new[] { "Battle_1", "Battle_2" });
			Assert.Equal(1, GameKernel.Get<IBattlesys>().GetCampId());
			Assert.NotNull(game.Find("UIFight(Clone)/RankingContainer"));
			game.NoErrors();
		}
	}

	/// <summary>A second team's leader (a plain client) that queued first: camp 1, owner of the room's robots,
	/// which it readies and reports. Returns the room push.</summary>
	static LitJson.JsonData PeerTeamFirst(Game game, SocialPeer peer)
	{
		int team = (int)peer.Ask(16500, "{\"user_id\":" + peer.Id + "}")["team_id"];
		peer.Ask(15102, "{\"user_id\":" + peer.Id + ",\"team_id\":" + team + "}");
		StartAsLeader(game);
		LitJson.JsonData room = peer.Push(15104, game);
		game.Until(() => UIFight.HasInstance && Fight.Hero != null, 30, "the ranking room");
		// The robots wait: their true shots would change the scores the tests set.
		Fight.StopRobots();
		string hps = "";
		foreach (long id in Fighters(room, peer))
		{
			ReadyAway(peer, room, id);
			hps += (hps == "" ? "" : ",") + "{\"user_id\":" + id + ",\"user_hp\":1000}";
		}
		game.Until(() => UIFight.Instance.GameBegin, 30, "the start");
		peer.Ask(10039, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room["room_id"] + ",\"player_hp_list\":[" + hps + "]}");
		return room;
	}

	/// <summary>The peer readies one of its fighters on the map, in a row away from the game's hero.</summary>
	static void ReadyAway(SocialPeer peer, LitJson.JsonData room, long id)
	{
		peer.Ask(10012, "{\"user_id\":" + id + ",\"room_id\":" + room["room_id"] + ",\"position\":{\"x\":0.0,\"y\":0.0,\"z\":" + (20 + id % 10) + ".0}}");
	}

	static int Sum(Game game, string camp)
	{
		return Enumerable.Range(0, 5).Sum(i => int.Parse(game.Label("UIRankingResult(Clone)/" + camp + "/R" + i + "/RankingResultElement/Score")));
	}

	static long[] Fighters(LitJson.JsonData room, SocialPeer peer)
	{
		var robots = room["robot_list"];
		return new[] { peer.Id }.Concat(Enumerable.Range(0, robots.Count).Select(i => (long)(int)robots[i]["uid"])).ToArray();
	}

	/// <summary>In camp 2 the own camp is on the left of the HUD and the result; a kill by one of
	/// its fighters moves the camp score and the board; the game's end shows both camps' five rows with the own row
	/// first, a friend request goes from a row, the tier gains a star, and the way back leads to the lobby.</summary>
	[Fact]
	public void CampScoresResultAndTierChange()
	{
		Environment.SetEnvironmentVariable("MATCH_SECONDS", "8");
		using (var game = Enter())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			LitJson.JsonData room = PeerTeamFirst(game, peer);
			Assert.Equal(2, GameKernel.Get<IBattlesys>().GetCampId());
			var robots = room["robot_list"];
			var ours = Enumerable.Range(0, robots.Count).Select(i => robots[i]).First(r => (int)r["campId"] == 2);
			// Camp 2's robot takes two kills and the scores are read from the rows.
			foreach (var theirs in Enumerable.Range(0, robots.Count).Select(i => robots[i]).Where(r => (int)r["campId"] == 1).Take(2))
				Assert.Equal(0, (int)peer.Call(10022, "{\"caster_id\":" + ours["uid"] + ",\"target_id\":" + theirs["uid"] + ",\"room_id\":" + room["room_id"] + ",\"hp_damage\":1000}")["errno"]);
			game.Until(() => int.Parse(game.Label("UIFight(Clone)/RankingContainer/Camp1")) >= 20, what: "the camp score");
			Assert.Contains("\"" + (string)ours["name"] + "\"", game.Screen);

			game.Until(() => game.Find("UIRankingResult(Clone)") != null, 150, "the result");
			const string R = "UIRankingResult(Clone)/";
			int[] camp = { Sum(game, "Camp1"), Sum(game, "Camp2") };
			Assert.Equal(camp[0].ToString(), game.Label(R + "Camp1/Score"));
			Assert.Equal(camp[1].ToString(), game.Label(R + "Camp2/Score"));
			Assert.True(camp[0] > camp[1], "camp 2 won");
			Assert.Contains("Result [shengli]", game.Screen);
			Assert.Null(game.Find("UIFight(Clone)"));
			Assert.Equal(LobbyTests.Role.m_strName, game.Label(R + "Camp1/R0/RankingResultElement/Name"));
			Assert.Null(game.Find(R + "Camp1/R0/RankingResultElement/FriendBtn"));
			Assert.Equal(5, Enumerable.Range(0, 5).Count(i => game.Label(R + "Camp2/R" + i + "/RankingResultElement/Name") != ""));
			int row = Enumerable.Range(0, 5).First(i => game.Label(R + "Camp2/R" + i + "/RankingResultElement/Name") == "对手");
			game.Click(R + "Camp2/R" + row + "/RankingResultElement/FriendBtn");
			LobbyTests.See(game, "请求好友消息已经发送");
			peer.Push(16013, game);
			game.Until(() => LobbyTests.Role.m_CompetitionRanking.rankinglevel == 2, what: "the new star");

			game.Click(R + "ShareBtn");
			game.Click(R + "BackBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", 30, "the lobby");
			game.Wait(1);
			Open(game);
			Assert.Equal(Vector3.one, game.Find(Panel + "Stars/1/1/Sprite").transform.localScale);
			Assert.Equal("9/10", game.Label(Panel + "Schedule"));
			game.NoErrors();
		}
	}

	/// <summary>In camp 1 (the first team): the scores stay as sent; a lost game shows "shibai", and at one
	/// star of the lowest tier the loss takes none away.</summary>
	[Fact]
	public void LossInCampOneKeepsTheLowestStar()
	{
		Environment.SetEnvironmentVariable("MATCH_SECONDS", "8");
		using (var game = Enter())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			StartAsLeader(game);
			int team = (int)peer.Ask(16500, "{\"user_id\":" + peer.Id + "}")["team_id"];
			peer.Ask(15102, "{\"user_id\":" + peer.Id + ",\"team_id\":" + team + "}");
			LitJson.JsonData room = peer.Push(15104, game);
			Assert.Equal(2, (int)room["campId"]);
			game.Until(() => UIFight.HasInstance && Fight.Hero != null, 30, "the ranking room");
			Assert.Equal(1, GameKernel.Get<IBattlesys>().GetCampId());
			peer.Ready(Fight.Hero.transform.position + new Vector3(0, 0, 6));
			// The robots the server gave the peer's client are on the map too, so the server starts the match.
			foreach (long id in Fighters(room, peer).Skip(1))
				ReadyAway(peer, room, id);
			game.Until(() => UIFight.Instance.GameBegin, 30, "the start");
			peer.Push(10016, game);
			Fight.StopRobots();
			peer.Hp(1000000);
			game.Until(() => peer.Hit(Fight.Me, 5000) == 0, what: "the hit");
			game.Until(() => int.Parse(game.Label("UIFight(Clone)/RankingContainer/Camp2")) >= 10, what: "the camp score");
			game.Until(() => game.Find("UIRankingResult(Clone)") != null, 150, "the result");
			// The robots wait; the scores are read as each camp's rows add up.
			int[] camp = { Sum(game, "Camp1"), Sum(game, "Camp2") };
			Assert.Equal(camp[0].ToString(), game.Label("UIRankingResult(Clone)/Camp1/Score"));
			Assert.Equal(camp[1].ToString(), game.Label("UIRankingResult(Clone)/Camp2/Score"));
			Assert.True(camp[0] < camp[1], "camp 1 lost");
			Assert.Contains("Result [shibai]", game.Screen);
			Assert.Equal(LobbyTests.Role.m_strName, game.Label("UIRankingResult(Clone)/Camp1/R0/RankingResultElement/Name"));
			Assert.Contains("\"对手\"", game.Screen);
			LitJson.JsonData change = peer.Push(15100, game);
			Assert.Equal(2, (int)change["new_rankinfo"]["rankinglevel"]);
			game.Wait(1);
			Assert.Equal(1, LobbyTests.Role.m_CompetitionRanking.rankinglevel);
			Assert.Equal(1, LobbyTests.Role.m_CompetitionRanking.rankingType);
			game.NoErrors();
		}
	}
}
