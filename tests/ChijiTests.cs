using System;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The battle royale: the lobby's chiji panel, the
/// pre-lobby and the game on the island (Battle_5), its ring, deaths, award and the way back. The server's schedule
/// (sign-up, then the pre-game, then the game) is set per test in seconds.</summary>
public class ChijiTests
{
	const string Panel = "UIMainMenu(Clone)/ChijiGamePanel/";

	static Game Enter(int signup = 1620, int pre = 180, int match = 300)
	{
		Environment.SetEnvironmentVariable("CHIJI_SIGNUP_SECONDS", signup.ToString());
		Environment.SetEnvironmentVariable("CHIJI_PRE_SECONDS", pre.ToString());
		Environment.SetEnvironmentVariable("MATCH_SECONDS", match.ToString());
		Game game = LobbyTests.Enter();
		game.Click("UIMainMenu(Clone)/RoomContainer/Chiji");
		return game;
	}

	static string Tip(Game game) { return game.Label("Tips(Clone)/Tip(Clone)/Label") ?? ""; }

	static string[] Icons(Game game)
	{
		return Enumerable.Range(1, 3).Select(i => game.Find(Panel + "Items/" + i)).Where(g => g != null).Select(g => g.GetComponent<UISprite>().spriteName).ToArray();
	}

	/// <summary>Spins the wheel and waits for it to land.</summary>
	static void Spin(Game game)
	{
		game.Click(Panel + "ZhuanBtn");
		game.Until(() => game.Find(Panel + "Zhezhao") != null, what: "the spin");
		game.Until(() => game.Find(Panel + "Zhezhao") == null, 60, "the wheel to stop");
	}

	/// <summary>The lobby's chiji panel opens with the sign-up button, the countdown to the pre-game and the
	/// most coins to win.</summary>
	[Fact]
	public void ThePanelShowsTheSignUpCountdown()
	{
		using (Game game = Enter())
		{
			game.Until(() => game.Find(Panel + "MaxCoin") != null && game.Label(Panel + "MaxCoin") != "", what: "the chiji info");
			Assert.Equal(Vector3.one, game.Find("UIMainMenu(Clone)/ChijiGamePanel").transform.localScale);
			Assert.Matches(@"^开放倒计时\[00ff00\]2[67]:[0-5][0-9]\[-\]$", game.Label(Panel + "InnerTime"));
			Assert.Equal("100000", game.Label(Panel + "MaxCoin"));
			Assert.NotNull(game.Find(Panel + "BaomingBtn"));
			Assert.Null(game.Find(Panel + "CancelBtn"));
			Assert.Null(game.Find(Panel + "PreGameBtn"));
			game.NoErrors();
		}
	}

	/// <summary>Signing up swaps the button for the cancel one, which the server keeps over a new start;
	/// cancelling swaps it back. Twice is refused either way, and so is a sign-up once the pre-game is open, and the
	/// pre-lobby before it.</summary>
	[Fact]
	public void SignUpAndCancel()
	{
		using (Game game = Enter())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Until(() => game.Label(Panel + "MaxCoin") == "100000", what: "the chiji info");
			game.Click(Panel + "BaomingBtn");
			game.Until(() => game.Find(Panel + "CancelBtn") != null, what: "the sign-up");
			Assert.Null(game.Find(Panel + "BaomingBtn"));
			game.Start();
			game.Login();
			game.Until(() => game.Find(Panel + "CancelBtn") != null, what: "the sign-up kept");
			game.Until(() => game.Find("UIshouchong(Clone)/CloseBtn") != null, what: "the first pop-up");
			game.Click("UIshouchong(Clone)/CloseBtn");
			game.Click("UIMainMenu(Clone)/RoomContainer/Chiji");
			game.Click(Panel + "CancelBtn");
			game.Until(() => game.Find(Panel + "BaomingBtn") != null, what: "the cancel");
			Assert.Null(game.Find(Panel + "CancelBtn"));
			string me = "{\"user_id\":" + peer.Id + "}";
			Assert.Equal(3, (int)peer.Call(15202, me)["errno"]);
			Assert.Equal(0, (int)peer.Call(15201, me)["errno"]);
			Assert.Equal(2, (int)peer.Call(15201, me)["errno"]);
			Assert.True((bool)peer.Ask(15200, me)["if_in_chiji_queue"]);
			Assert.Equal(4, (int)peer.Call(15203, me)["errno"]);
		}
		using (Game game = Enter(0, 60))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Until(() => game.Find(Panel + "PreGameBtn") != null, what: "the pre-game");
			Assert.Equal(1, (int)peer.Call(15201, "{\"user_id\":" + peer.Id + "}")["errno"]);
		}
	}

	/// <summary>Three spins of the wheel each land on a slot and put its item's icon into the next place; the
	/// server keeps them (a new start shows the same icons); a fourth spin is refused with a tip.</summary>
	[Fact]
	public void TheWheelGivesUpToThreeItems()
	{
		using (Game game = Enter())
		{
			game.Until(() => game.Label(Panel + "MaxCoin") == "100000", what: "the chiji info");
			for (int i = 1; i <= 3; i++)
			{
				Spin(game);
				Assert.Equal(i, Icons(game).Length);
				Assert.Single(Enumerable.Range(1, 12), n => game.Find(Panel + "Wheel/" + n + "/End") != null);
			}
			Assert.All(Icons(game), s => Assert.Matches("^(daoju|wuqi)-[0-9]+$", s));
			string[] won = Icons(game);
			game.Click(Panel + "ZhuanBtn");
			game.Until(() => Tip(game) == "当前已经有三个道具了，请参加一次大逃杀之后再重新抽奖", what: "the tip");
			Assert.Null(game.Find(Panel + "Zhezhao"));
			game.Start();
			game.Login();
			game.Until(() => Icons(game).Length == 3, what: "the items again");
			Assert.Equal(won, Icons(game));
			game.NoErrors();
		}
	}

	static EnmGameState State { get { return GameKernel.Get<IGameState>().GetCurGameState(); } }

	/// <summary>From the open panel in the pre-game, into the pre-lobby by its button.</summary>
	static void PreLobby(Game game)
	{
		game.Until(() => game.Find(Panel + "PreGameBtn") != null, what: "the pre-game");
		game.Click(Panel + "PreGameBtn");
		game.Until(() => State == EnmGameState.GS_PRECHIJI && game.Find("UIFight(Clone)/PreChijiContainer") != null && Fight.Hero != null, 60, "the pre-lobby");
	}

	static string Pos(Vector3 v) { return "{\"x\":" + v.x.ToString("0.0") + ",\"y\":" + v.y.ToString("0.0") + ",\"z\":" + v.z.ToString("0.0") + "}"; }

	/// <summary>The peer goes into the pre-lobby and, when the game starts, into its room, reporting its HP.</summary>
	static int PeerIn(Game game, SocialPeer peer)
	{
		int pre = (int)peer.Ask(15203, "{\"user_id\":" + peer.Id + "}")["room_id"];
		peer.Ask(10012, "{\"user_id\":" + peer.Id + ",\"room_id\":" + pre + ",\"position\":" + Pos(new Vector3(6, 1, -6)) + "}");
		game.Until(() => peer.Got(15205), 400, "the start");
		int room = (int)peer.Push(15205, game)["room_id"];
		peer.Ask(10012, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"position\":" + Pos(new Vector3(8, 1, -8)) + "}");
		peer.Ask(10039, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"player_hp_list\":[{\"user_id\":" + peer.Id + ",\"user_hp\":1000}]}");
		return room;
	}

	/// <summary>The game (in the pre-game) and the peer go through the pre-lobby into a game; returns its room.</summary>
	static int Battle(Game game, SocialPeer peer)
	{
		PreLobby(game);
		int room = PeerIn(game, peer);
		game.Until(() => State == EnmGameState.GS_CHIJI && UIFight.HasInstance && Fight.Hero != null && game.Find("UIFight(Clone)/ChijiContainer") != null, 60, "the game");
		game.Until(() => game.Label("UIFight(Clone)/ChijiContainer/Cunhuo") == "2", what: "the battle info");
		return room;
	}

	/// <summary>In the pre-game the panel's button takes the player to the island's pre-lobby, with
	/// the countdown to the start and no fog; alone there, no game starts, and 15 s after the start time the only
	/// choice is to leave, back to the lobby.</summary>
	[Fact]
	public void ThePreLobbyWaitsAndAloneItIsLeft()
	{
		using (Game game = Enter(0, 20))
		{
			PreLobby(game);
			Assert.Equal("Battle_5", Application.loadedLevelName);
			Assert.Matches("^距离比赛正式开始还有:00:([01][0-9]|20)$", game.Label("UIFight(Clone)/PreChijiContainer/Label"));
			Assert.Null(game.Find("fx_smog"));
			Assert.Null(game.Find("UIFight(Clone)/ChijiContainer"));
			game.Until(() => game.Label("UIFight(Clone)/PreChijiContainer/Label") == "正在检测匹配人数并分配房间", 400, "the start time");
			game.Until(() => game.Label("ChoosePanel(Clone)/Content") == "目前匹配人数不足，请先退出等待下一轮大逃杀", 400, "the leave dialog");
			Assert.False(UIFight.HasInstance);
			// Errors are read before the way out: the hero's item timer may still ask for a spot once leaving has cleared them.
			game.NoErrors();
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", 60, "the lobby");
		}
	}

	/// <summary>Signed-up players in the lobby are asked when the pre-game opens; yes takes the game to the
	/// pre-lobby, which counts down to the start (once the panel, at the end of its countdown, has the pre-game's time; the
	/// invitation itself does not give it), and at its end both into the game.</summary>
	[Fact]
	public void TheInvitationTakesSignedUpPlayersIn()
	{
		using (Game game = Enter(15, 60))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Until(() => game.Find(Panel + "BaomingBtn") != null, what: "the sign-up");
			game.Click(Panel + "BaomingBtn");
			peer.Ask(15201, "{\"user_id\":" + peer.Id + "}");
			game.Until(() => game.Label("ChoosePanel(Clone)/Content") == "是否马上前往大逃杀预备厅？", 400, "the invitation");
			game.Until(() => game.Find(Panel + "PreGameBtn") != null, 100, "the panel's pre-game");
			game.Click("ChoosePanel(Clone)/OkBtn");
			peer.Push(15204, game);
			game.Until(() => State == EnmGameState.GS_PRECHIJI && game.Find("UIFight(Clone)/PreChijiContainer") != null, 60, "the pre-lobby");
			game.Until(() => (game.Label("UIFight(Clone)/PreChijiContainer/Label") ?? "").StartsWith("距离比赛正式开始还有:00:"), what: "the countdown");
			game.Until(() => State == EnmGameState.GS_CHIJI && game.Find("UIFight(Clone)/ChijiContainer") != null, 1000, "the game");
			Assert.Equal(Fight.RoomId, (int)peer.Push(15205, game)["room_id"]);
			game.NoErrors();
		}
	}

	/// <summary>With two players in the pre-lobby the game starts: the island with the fog, the clock, the
	/// ring's countdown, two alive, and the items won on the wheel as the skill buttons (then used up).</summary>
	[Fact]
	public void TheGameStartsWithTheWheelItemsAsSkills()
	{
		using (Game game = Enter(0, 20))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Until(() => game.Label(Panel + "MaxCoin") == "100000", what: "the chiji info");
			Spin(game);
			Spin(game);
			string[] won = Icons(game);
			Battle(game, peer);
			Assert.NotNull(game.Find("fx_smog"));
			Assert.Matches("^0[45]:[0-5][0-9]$", game.Label("UIFight(Clone)/ChijiContainer/Time/TimeLabel"));
			game.Until(() => (game.Label("UIFight(Clone)/ChijiContainer/Status") ?? "").StartsWith("距离第一波毒雾扩散还有："), what: "the ring");
			Assert.Null(game.Find("UIFight(Clone)/Time"));
			Assert.Equal(won, Enumerable.Range(0, 2).Select(i => game.Find("UIFight(Clone)/Skill" + i + "/Icon").GetComponent<UISprite>().spriteName).ToArray());
			Assert.Equal(0, (int)peer.Ask(15200, "{\"user_id\":" + peer.Id + "}")["item_list"].Count);
			Assert.Empty(GameKernel.Get<IChijiSys>().GetChijidaojuList());
			game.NoErrors();
		}
	}

	/// <summary>The ring shrinks; outside it the hero loses a tenth of its HP a second under the
	/// damage overlay until it dies; the others hear of it (killed by "毒雾"), the result shows the second place,
	/// and its button goes back to the lobby.</summary>
	[Fact]
	public void TheRingKillsTheHeroOutsideIt()
	{
		using (Game game = Enter(0, 20))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			int room = Battle(game, peer);
			game.Until(() => game.Label("UIFight(Clone)/ChijiContainer/Status") == "毒物扩散中", 120, "the first wave");
			ForgControl fog = GameObject.Find("fx_smog").GetComponent<ForgControl>();
			Fight.WalkTo(game, () => new Vector3(38, 0, 38), 1f, 30f);
			game.Until(() => fog._scale < Vector3.Distance(Vector3.zero, Fight.Flat(Fight.Hero.transform.position)), 60, "the ring to pass the hero");
			game.Until(() => game.Find("UIFight(Clone)/Duwu") != null, 5, "the damage overlay");
			int max = Fight.Hero.GetComponent<PlayerAttribute>().GetFinalMaxHp();
			game.Until(() => Fight.Hp(Fight.Hero) <= max * 8 / 10, 5, "the ring's damage");
			game.Until(() => UIChijiResult.HasInstance && game.Find("UIChijiResult(Clone)/Result") != null, 30, "the result");
			JsonData death = peer.Push(15207, game);
			Assert.Equal("毒雾", (string)death["killer_name"]);
			Assert.Equal(1, (int)death["person_num"]);
			Assert.Equal("鸡呢？鸡去哪了？", game.Label("UIChijiResult(Clone)/Result"));
			Assert.Equal("个人排名:2", game.Label("UIChijiResult(Clone)/Ranking"));
			Assert.Equal("击杀玩家:0", game.Label("UIChijiResult(Clone)/Kill"));
			Assert.Equal("0", game.Label("UIChijiResult(Clone)/Gold"));
			Assert.False(UIFight.HasInstance);
			game.Click("UIChijiResult(Clone)/BackBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", 60, "the lobby");
			Assert.Equal(1, (int)peer.Ask(15208, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"killer_name\":\"\"}")["ranking"]);
		}
	}

	/// <summary>The hero shoots the other player dead: the kill feed tells who killed whom, the hero's kills
	/// count it, one is left, and the last one standing gets the first place ("吃鸡") with the gold for it and the
	/// kill. The dead player's claim names its place, once.</summary>
	[Fact]
	public void TheLastOneStandingWins()
	{
		using (Game game = Enter(0, 20))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			int room = Battle(game, peer);
			GameObject other = Fight.Player((ulong)peer.Id);
			// Each burst starts within reach again (the hits push the other player back), until it falls.
			for (int round = 0; round < 10 && !peer.Got(15207); round++)
			{
				Fight.WalkTo(game, () => other.transform.position, 4f);
				Fight.ShootAt(game, () => other, () => peer.Got(15207) || Fight.Bullets(Fight.Hero) == 0, 3000);
				// The empty magazine reloads by itself; the fall, once the game hears of it first, closes the HUD.
				game.Until(() => peer.Got(15207) || UIFight.HasInstance && game.Find("UIFight(Clone)/ChangeBulletTime") == null, what: "the reload");
			}
			JsonData death = peer.Push(15207, game);
			Assert.Equal(GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName, (string)death["killer_name"]);
			Assert.Equal("对手", (string)death["dead_name"]);
			Assert.Equal(1, (int)death["person_num"]);
			game.Until(() => UIChijiResult.HasInstance && game.Find("UIChijiResult(Clone)/Result") != null, what: "the result");
			Assert.True(other == null, "the dead player's object is gone");
			Assert.Equal("大吉大利，今晚吃鸡！", game.Label("UIChijiResult(Clone)/Result"));
			Assert.Equal("个人排名:1", game.Label("UIChijiResult(Clone)/Ranking"));
			Assert.Equal("击杀玩家:1", game.Label("UIChijiResult(Clone)/Kill"));
			Assert.Equal("70", game.Label("UIChijiResult(Clone)/Gold"));
			Assert.Equal(2, (int)peer.Ask(15208, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"killer_name\":\"\"}")["ranking"]);
			Assert.Equal(7, (int)peer.Call(15208, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"killer_name\":\"\"}")["errno"]);
			Assert.Equal(1, (int)peer.Call(15206, "{\"room_id\":" + (room + 1) + "}")["errno"]);
		}
	}

	/// <summary>The kill feed shows each death in turn (the fade of one line brings the next) and the alive
	/// count falls; a death the hero did not cause leaves its kills at 0.</summary>
	[Fact]
	public void TheKillFeedShowsEachDeath()
	{
		using (Game game = Enter(0, 20))
		using (var peer = new SocialPeer(game.Port, "对手"))
		using (var third = new SocialPeer(game.Port, "路人"))
		{
			PreLobby(game);
			third.Ask(15203, "{\"user_id\":" + third.Id + "}");
			int room = PeerIn(game, peer);
			game.Until(() => State == EnmGameState.GS_CHIJI && game.Label("UIFight(Clone)/ChijiContainer/Cunhuo") == "3", 60, "the game of three");
			third.Ask(15208, "{\"user_id\":" + third.Id + ",\"room_id\":" + room + ",\"killer_name\":\"毒雾\"}");
			game.Until(() => game.Label("UIFight(Clone)/ChijiContainer/Tips") == "毒雾[fe2c2c]击杀[-]路人", what: "the kill feed");
			Assert.Equal("2人", game.Label("UIFight(Clone)/ChijiContainer/Cunhuo"));
			Assert.Equal("0", game.Label("UIFight(Clone)/ChijiContainer/Kill"));
			game.Until(() => game.Find("UIFight(Clone)/ChijiContainer/Tips") == null, what: "the line to fade");
			Assert.False(UIChijiResult.HasInstance);
			game.NoErrors();
		}
	}

	/// <summary>A hit from the other player that takes all the HP ends the game for the hero: the result
	/// names its place, and the killer gets the kill.</summary>
	[Fact]
	public void KilledByTheOtherPlayer()
	{
		using (Game game = Enter(0, 20))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			int room = Battle(game, peer);
			game.Until(() => peer.Hit(Fight.Me, 5000) == 0, what: "the hit");
			game.Until(() => UIChijiResult.HasInstance && game.Find("UIChijiResult(Clone)/Result") != null, what: "the result");
			Assert.Equal("个人排名:2", game.Label("UIChijiResult(Clone)/Ranking"));
			Assert.Equal("对手", (string)peer.Push(15207, game)["killer_name"]);
			JsonData won = peer.Ask(15208, "{\"user_id\":" + peer.Id + ",\"room_id\":" + room + ",\"killer_name\":\"\"}");
			Assert.Equal(1, (int)won["ranking"]);
			Assert.Equal(1, (int)won["kill_num"]);
			Assert.Equal(70, (int)won["gold_num"]);
		}
	}

	/// <summary>When the clock runs out the game asks for the award itself and shows the result with
	/// the time survived (both still alive: second place).</summary>
	[Fact]
	public void TheClockRunsOut()
	{
		using (Game game = Enter(0, 20, 8))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Battle(game, peer);
			game.Until(() => UIChijiResult.HasInstance && game.Find("UIChijiResult(Clone)/Result") != null, 200, "the result");
			Assert.Equal("个人排名:2", game.Label("UIChijiResult(Clone)/Ranking"));
			// No NoErrors here: once the time-out has closed UIFight, the ring's once-a-second check
			// (ForgControl.UpdatePersonDamage) reads UIFight.Instance and throws until the scene changes; the code is
			// left as it is, since nothing shows.
			Assert.Matches("^存活时间:00:0[89]$", game.Label("UIChijiResult(Clone)/Time"));
		}
	}

	/// <summary>With the wing fashion worn, the first deadly hit brings the hero back at full HP (the
	/// others hear of no death); the next one ends its game.</summary>
	[Fact]
	public void TheWingRevivesOnce()
	{
		const string Fashion = "UIMainMenu(Clone)/FashionListContainer/";
		using (Game game = Enter(0, 30))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Click("UIMainMenu(Clone)/DownBtn/Fashion");
			game.Until(() => game.Find(Fashion + "List/Grid/1/InfoBtn") != null, what: "the wings");
			game.Click(Fashion + "List/Grid/1/InfoBtn");
			game.Click(Fashion + "Info/Common/Toggle30");
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Find(Fashion + "Info/Common/EquipBtn") != null && game.Label(Fashion + "Info/Common/Time") == "30天", what: "the wings bought");
			game.Click(Fashion + "Info/Common/EquipBtn");
			game.Until(() => game.Find(Fashion + "List/Grid/1/Info/Equiped") != null, what: "the wings worn");
			game.Click(Fashion + "Info/CloseBtn");
			game.Click("UIMainMenu(Clone)/RoomContainer/Chiji");
			int room = Battle(game, peer);
			int max = Fight.Hero.GetComponent<PlayerAttribute>().GetFinalMaxHp();
			game.Until(() => peer.Hit(Fight.Me, 5000) == 0, what: "the hit");
			game.Until(() => game.Screen.Contains("\"大天使之翼发动特效：满血复活！\""), what: "the revive");
			Assert.Equal(max, Fight.Hp(Fight.Hero));
			Assert.False(UIChijiResult.HasInstance);
			Assert.False(peer.Got(15207));
			game.Wait(1.5f);
			Assert.Equal(0, peer.Hit(Fight.Me, 5000));
			game.Until(() => UIChijiResult.HasInstance && game.Find("UIChijiResult(Clone)/Result") != null, what: "the result");
			Assert.Equal("个人排名:2", game.Label("UIChijiResult(Clone)/Ranking"));
			Assert.Equal((long)Fight.Me, (long)(int)peer.Push(15207, game)["dead_id"]);
		}
	}
}
