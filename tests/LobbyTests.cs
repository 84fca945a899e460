using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using UnityEngine;
using Xunit;

/// <summary>The lobby's jobs (issue 5), each through the player's touches on the lobby against the server stand-in.</summary>
public class LobbyTests
{
	const string Menu = "UIMainMenu(Clone)/";

	internal static roleData Role { get { return GameKernel.Get<IDatacenter>().GetTheRoleData(); } }

	/// <summary>Waits for a label with exactly this text anywhere on the screen.</summary>
	internal static void See(Game game, string text, float seconds = 20f)
	{
		game.Until(() => game.Screen.Contains("\"" + text + "\""), seconds, "\"" + text + "\"");
	}

	internal static bool Shown(Game game, string path) { GameObject go = game.Find(path); return go != null && go.transform.localScale.x > 0; }

	/// <summary>Logs in and closes the activity pop-ups the first lobby entry queues, each once its content has come
	/// (a pop-up closed before its info reply has nothing left to fill).</summary>
	internal static Game Enter(string serverArgs = "")
	{
		var game = new Game(serverArgs);
		game.Login();
		game.Until(() => game.Find("UIshouchong(Clone)") != null, what: "the first pop-up");
		game.Wait(1f);
		game.Click("UIshouchong(Clone)/CloseBtn");
		game.Until(() => game.Find("ZhuanpanPanel(Clone)") != null, what: "the wheel pop-up");
		game.Wait(1f);
		game.Click("ZhuanpanPanel(Clone)/CloseBtn");
		game.Until(() => game.Find("SevenDayPanel(Clone)") != null, what: "the seven-day pop-up");
		game.Wait(1f);
		game.Click("SevenDayPanel(Clone)/CloseBtn");
		return game;
	}

	/// <summary>Takes the welcome mail's gold and zuanshi.</summary>
	internal static void ClaimWelcomeMail(Game game)
	{
		game.Click(Menu + "DownBtn/Mail");
		game.Until(() => game.Find(Menu + "MailContainer/Yes/Grid/MailElement(Clone)") != null, what: "the mail list");
		game.Click(Menu + "MailContainer/Yes/OnePick");
		See(game, "领取成功");
		game.Click("AwardPanel(Clone)/CloseBtn");
		game.Click(Menu + "LeftUp/ReturnBtn");
	}

	/// <summary>A: the lobby opens on the hall with the name, the task and lottery dots from the server, no tutorial
	/// (none is set); tabs switch and the back button returns; the back key asks before quitting.</summary>
	[Fact]
	public void LobbyShellOpensSwitchesAndQuits()
	{
		using (var game = Enter())
		{
			var menu = UIMainMenu.Instance;
			Assert.Equal("RoomContainer", menu.m_UIStack.Peek().name);
			Assert.Equal(Role.m_strName, game.Label(Menu + "LeftUp/Name"));
			game.Until(() => Shown(game, Menu + "DownBtn/Task/Red") && Shown(game, Menu + "DownBtn/Shilianchou/Red"), what: "the red dots");
			Assert.False(Shown(game, Menu + "DownBtn/Exchange/Red"));
			Assert.Null(game.Find("UILead(Clone)"));
			Assert.Null(game.Find("AwardPanel(Clone)"));

			game.Click(Menu + "DownBtn/Mail");
			Assert.Equal("MailContainer", menu.m_UIStack.Peek().name);
			Assert.Equal("邮件", game.Label(Menu + "LeftUp/ReturnBtn/Label"));
			game.Click(Menu + "DownBtn/Item");
			Assert.Equal("ItemContainer", menu.m_UIStack.Peek().name);
			game.Click(Menu + "LeftUp/ReturnBtn");
			Assert.Equal("MailContainer", menu.m_UIStack.Peek().name);
			game.Click(Menu + "LeftUp/ReturnBtn");
			Assert.Equal("RoomContainer", menu.m_UIStack.Peek().name);
			Assert.Equal("", game.Label(Menu + "LeftUp/ReturnBtn/Label"));

			game.Input(() => { Input.PressKey(KeyCode.Escape); return true; });
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the quit dialog");
			Assert.Equal("是否确认离开游戏", game.Label("ChoosePanel(Clone)/Content"));
			game.Click("ChoosePanel(Clone)/OkBtn");
			Assert.True(Application.quitRequested);
			game.NoErrors();
		}
	}

	/// <summary>Touches the named child of the grid's row (rows are clones of one template, so all share a name).</summary>
	internal static void ClickRow(Game game, string grid, int row, string child)
	{
		GameObject go = game.Find(grid).transform.GetChild(row).Find(child).gameObject;
		Assert.True(game.Input(() => UICamera.Click(go)), "no touch at row " + row + " " + child);
	}

	/// <summary>A: relief gold: a player who comes back to the lobby with under 500 gold is given 1000, twice a day.</summary>
	[Fact]
	public void ReliefGoldTopsUpAPoorPlayerTwiceADay()
	{
		using (var game = Enter())
		{
			int[][] upgrades = { new[] { 0, 1 }, new[] { 3, 6 }, new[] { 2 } };
			for (int entry = 0; entry < 3; entry++)
			{
				game.Click(Menu + "DownBtn/Item");
				foreach (int row in upgrades[entry])
				{
					ClickRow(game, Menu + "ItemContainer/Grid", row, "UpdateBtn");
					See(game, "升级成功");
				}
				game.Until(() => Role.gold < 500, what: "gold under 500");
				game.Start();
				game.Login();
				game.Wait(1f);
				if (entry < 2)
				{
					game.Until(() => game.Find("AwardPanel(Clone)") != null, what: "the relief gold");
					Assert.Equal("X1000", game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num"));
					game.Until(() => Role.gold >= 1000, what: "the relief on the balance");
				}
				else Assert.Null(game.Find("AwardPanel(Clone)"));
			}
			game.NoErrors();
		}
	}
}
