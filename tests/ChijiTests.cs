using System;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The battle royale (../shared/jobs/5-tower-chiji-ranking.md C1-C13): the lobby's chiji panel, the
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

	static string Tip(Game game) { return game.Label("Tips(Clone)/Tip/Label") ?? ""; }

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

	/// <summary>C1: the lobby's chiji panel opens with the sign-up button, the countdown to the pre-game and the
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

	/// <summary>C2, C3: signing up swaps the button for the cancel one, which the server keeps over a new start;
	/// cancelling swaps it back. Twice is refused either way, and so is a sign-up once the pre-game is open.</summary>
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
		}
		using (Game game = Enter(0, 60))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Until(() => game.Find(Panel + "PreGameBtn") != null, what: "the pre-game");
			Assert.Equal(1, (int)peer.Call(15201, "{\"user_id\":" + peer.Id + "}")["errno"]);
		}
	}

	/// <summary>C4: three spins of the wheel each land on a slot and put its item's icon into the next place; the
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
}
