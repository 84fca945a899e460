using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using UnityEngine;
using Xunit;

/// <summary>The lobby's jobs, each through the player's touches on the lobby against the server stand-in.</summary>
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
		var game = new Game(serverArgs + " --verbose");
		game.Login();
		game.Until(() => game.Find("UIshouchong(Clone)") != null, what: "the first pop-up");
		game.Wait(1f);
		game.Click("UIshouchong(Clone)/CloseBtn");
		game.Until(() => game.Label("ZhuanpanPanel(Clone)/Title") == "免费抽取", what: "the wheel pop-up");
		game.Click("ZhuanpanPanel(Clone)/CloseBtn");
		game.Until(() => (game.Label("SevenDayPanel(Clone)/Days/1/AwardItem/Num") ?? "") != "", what: "the seven-day pop-up");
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

	/// <summary>The lobby opens on the hall with the name, the task and lottery dots from the server, no tutorial
	/// (Login skips it); tabs switch and the back button returns; the back key asks before quitting.</summary>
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

	/// <summary>A new account's first lobby starts the tutorial on the classic-mode button; its touch leads to the
	/// next hint, on the first room's start button.</summary>
	[Fact]
	public void ANewPlayerIsLedToTheFirstMatch()
	{
		using (var game = new Game())
		{
			game.Login(true);
			game.Until(() => game.Find("UILead(Clone)/Target/jingdianmoshi") != null, what: "the first hint");
			Assert.Equal("欢迎来到枪手大作战的世界！让我们去学习一些基础的战斗知识吧！", game.Label("UILead(Clone)/Content/Label"));
			game.Click("UILead(Clone)/Target/jingdianmoshi");
			game.Until(() => game.Find("UILead(Clone)/Target/ReturnBtn") != null, what: "the second hint");
			Assert.Equal("首先让我们开启一场训练战斗！", game.Label("UILead(Clone)/Content/Label"));
			Assert.Equal("MatchContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
			game.NoErrors();
		}
	}

	/// <summary>Touches the named child of the grid's row (rows are clones of one template, so all share a name).</summary>
	internal static void ClickRow(Game game, string grid, int row, string child)
	{
		GameObject go = game.Find(grid).transform.GetChild(row).Find(child).gameObject;
		Assert.True(game.Input(() => UICamera.Click(go)), "no touch at row " + row + " " + child);
	}

	/// <summary>Relief gold: a player who comes back to the lobby with under 500 gold is given 1000, twice a day.</summary>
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

	/// <summary>Touches an object found by the test (rows are clones of one template, so all share a name).</summary>
	internal static void Touch(Game game, GameObject go)
	{
		Assert.True(go != null && game.Input(() => UICamera.Click(go)), "no touch at " + (go == null ? "null" : go.name));
	}

	internal static GameObject Row(Game game, string grid, int row) { return game.Find(grid).transform.GetChild(row).gameObject; }

	/// <summary>The shop offer every 99999 refusal opens: a choice whose OK leads to the ads panel.</summary>
	internal static void SeeShopOffer(Game game)
	{
		game.Until(() => game.Label("ChoosePanel(Clone)/Content") == "金币不足，是否及时充值", what: "the shop offer");
		game.Click("ChoosePanel(Clone)/CancelBtn");
	}

	/// <summary>Roles: selecting a role shows its stats and the buy button; buying it (zuanshi) makes it the
	/// fighting role; an owned role upgrades for gold; a role the player can't pay for opens the shop offer.</summary>
	[Fact]
	public void RolesBuySelectAndUpgrade()
	{
		using (var game = Enter())
		{
			ClaimWelcomeMail(game);
			const string Roles = Menu + "RoleAbout/RoleContainer/Grid", Status = Menu + "RoleAbout/StatusContainer/";
			game.Click(Menu + "DownBtn/juese");
			Assert.Equal("RoleContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
			Touch(game, Row(game, Roles, 1));
			Assert.Equal("胡子大叔", game.Label(Status + "Name"));
			Assert.Equal("0", game.Label(Status + "Level"));
			Assert.NotNull(game.Find(Status + "BuyBtn"));
			Assert.Null(game.Find(Status + "GoFightBtn"));

			game.Click(Status + "BuyBtn");
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the buy dialog");
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => Role.curRoleInfo == 2, what: "role 2 fighting");
			Assert.Equal(0u, Role.zuanshi);
			Assert.Equal(Vector3.one, Row(game, Roles, 1).transform.Find("zhan").localScale);
			Assert.Equal(Vector3.zero, Row(game, Roles, 0).transform.Find("zhan").localScale);

			game.Click(Status + "UpdateBtn");
			Assert.Equal("1000", game.Label(Menu + "RoleAbout/RoleUpdateContainer/GoldNeed"));
			game.Click(Menu + "RoleAbout/RoleUpdateContainer/UpdateBtn");
			game.Until(() => game.Find(Menu + "RoleAbout/RoleUpdateContainer/Shengjichenggong") != null, what: "the level-up");
			Assert.Equal("2", game.Label(Status + "Level"));
			Assert.Equal(2000u, Role.gold);

			Touch(game, Row(game, Roles, 0));
			game.Click(Status + "GoFightBtn");
			game.Until(() => Role.curRoleInfo == 1, what: "role 1 fighting again");
			Touch(game, Row(game, Roles, 2));
			game.Click(Status + "BuyBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			SeeShopOffer(game);
			Assert.False(Role.mRoleInfoList.Contains(3));
			game.NoErrors();
		}
	}

	/// <summary>Talents: the list shows the role's talents, a locked one is unlocked for gold and swapped
	/// into an equipped slot of its kind; one the player can't pay for opens the shop offer.</summary>
	[Fact]
	public void TalentsUnlockAndSwap()
	{
		using (var game = Enter())
		{
			const string Talents = Menu + "RoleAbout/TalentContainer/";
			game.Click(Menu + "DownBtn/juese");
			game.Click(Menu + "RoleAbout/RoleContainer/TalentContainer/TalentBtn");
			game.Until(() => game.Find(Talents + "AllTalent/Grid/B28") != null, what: "the talent list");
			Assert.Equal("冰霜喷射", game.Label(Talents + "SkillName"));
			Assert.Equal("专属", game.Label(Talents + "SkillType"));

			game.Click(Talents + "AllTalent/Grid/B28");
			Assert.Equal("磁力", game.Label(Talents + "SkillName"));
			Assert.Equal("通用", game.Label(Talents + "SkillType"));
			game.Click(Talents + "Unlock");
			See(game, "解锁成功");
			Assert.Equal(800u, Role.gold);
			game.Click(Talents + "AllTalent/Grid/A28");
			game.Click(Talents + "EquipBtn");
			GameObject old = game.Find(Talents + "Equiptalent/Grid/tongyong1").transform.GetChild(0).gameObject;
			Assert.True(old.GetComponent<TalentElement>().GoTihuan.activeSelf);
			Assert.Equal(9, old.GetComponent<TalentElement>().m_info.SkillID);
			Touch(game, old);
			game.Until(() => game.Find(Talents + "AllTalent/Grid/A29") != null, what: "the swap");
			Assert.Equal(8, game.Find(Talents + "Equiptalent/Grid/tongyong1").transform.GetChild(0).GetComponent<TalentElement>().m_info.SkillID);

			game.Click(Talents + "AllTalent/Grid/B019");
			game.Click(Talents + "Unlock");
			SeeShopOffer(game);
			Assert.NotNull(game.Find(Talents + "AllTalent/Grid/B019"));
			game.NoErrors();
		}
	}

	/// <summary>Battle items: the list, an unlock, upgrades up to the top level; an item not unlocked and one at
	/// its top level are answered on the spot, without a request; an upgrade the player can't pay for opens the shop
	/// offer, and so does a quick competition, which then leaves the lobby unblocked.</summary>
	[Fact]
	public void BattleItemsUnlockUpgradeAndRefusals()
	{
		using (var game = Enter())
		{
			ClaimWelcomeMail(game);
			const string Items = Menu + "ItemContainer/Grid";
			game.Click(Menu + "DownBtn/Item");
			Assert.Equal(9, game.Find(Items).transform.childCount);
			Transform first = Row(game, Items, 0).transform, last = Row(game, Items, 8).transform;
			Assert.Equal("疾风药剂", first.Find("Name").GetComponent<UILabel>().text);
			Assert.Equal("Lv.1", first.Find("Level").GetComponent<UILabel>().text);
			Assert.Equal("500", first.Find("Price").GetComponent<UILabel>().text);
			Assert.Equal("急速药剂", last.Find("Name").GetComponent<UILabel>().text);
			Assert.True(last.Find("UnlockBtn").gameObject.activeSelf);

			ClickRow(game, Items, 8, "UpdateBtn");
			See(game, "尚未解锁");
			ClickRow(game, Items, 8, "UnlockBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			See(game, "解锁成功");
			Assert.Equal(2700u, Role.gold);
			Assert.False(last.Find("UnlockBtn").gameObject.activeSelf);
			Assert.Equal("600", last.Find("Price").GetComponent<UILabel>().text);

			ClickRow(game, Items, 0, "UpdateBtn");
			See(game, "升级成功");
			Assert.Equal("Lv.2", first.Find("Level").GetComponent<UILabel>().text);
			ClickRow(game, Items, 0, "UpdateBtn");
			game.Until(() => (game.Label("FixedTip(Clone)/Content") ?? "").Contains("满级"), what: "the top level reached");
			Assert.Equal("Lv.3", first.Find("Level").GetComponent<UILabel>().text);
			Assert.True(first.Find("Max").gameObject.activeSelf);
			Assert.Equal(1200u, Role.gold);
			game.Click("FixedTip(Clone)/CloseBtn");
			ClickRow(game, Items, 0, "UpdateBtn");
			game.Until(() => (game.Label("FixedTip(Clone)/Content") ?? "").Contains("满级"), what: "the top-level answer");
			game.Click("FixedTip(Clone)/CloseBtn");
			Assert.Equal(1200u, Role.gold);

			ClickRow(game, Items, 8, "UpdateBtn");
			See(game, "升级成功");
			ClickRow(game, Items, 8, "UpdateBtn");
			SeeShopOffer(game);
			Assert.Equal("Lv.2", last.Find("Level").GetComponent<UILabel>().text);
			Assert.Equal(600u, Role.gold);
			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Click(Menu + "RoomContainer/QuickCompetition");
			SeeShopOffer(game);
			Assert.Equal(Vector3.zero, UIMainMenu.Instance.zhezhao.transform.localScale);
			game.NoErrors();
		}
	}

	/// <summary>Matches: the classic room list with its rule and prize table, a match started from a room (the
	/// wait panel and its count), quitting it; quick play; a room the player can't pay for opens the shop offer.</summary>
	[Fact]
	public void MatchRoomsWaitAndQuit()
	{
		using (var game = Enter())
		{
			const string Rooms = Menu + "MatchContainer/RoomPanel/RoomGrid/", Wait = Menu + "WaitPanel/";
			game.Click(Menu + "RoomContainer/jingdianmoshi");
			game.Until(() => game.Find(Rooms + "2") != null, what: "the room list");
			Assert.Equal("MatchContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
			Assert.Equal("初级场", game.Label(Rooms + "1/Desc"));
			Assert.Equal("100", game.Label(Rooms + "1/Price"));
			game.Click(Menu + "LeftUp/HelpBtn");
			Assert.Equal("10人混战，按积分排名领取奖励", game.Label(Menu + "MatchContainer/RoomHelp/BG/DescLabel"));
			game.Click(Menu + "MatchContainer/RoomHelp/Close");
			game.Click(Rooms + "1/AwardBtn");
			Transform awards = game.Find(Menu + "MatchContainer/RoomAward/Grid").transform;
			Assert.Equal(20, awards.childCount);
			Assert.Equal("1", awards.GetChild(0).Find("Ranking").GetComponent<UILabel>().text);
			Assert.Equal("X200", awards.GetChild(0).Find("Grid").GetChild(0).Find("Num").GetComponent<UILabel>().text);
			game.Click(Menu + "MatchContainer/RoomAward/Close");

			game.Click(Rooms + "0/ReturnBtn");
			game.Until(() => game.Find(Wait + "MatchName") != null, what: "the wait panel");
			Assert.Equal("新手场", game.Label(Wait + "MatchName"));
			Assert.Equal("1", game.Label(Wait + "PersonNum"));
			Assert.Equal(GAMETYPE.GAMETYPE_ENM_CLASSIC, GameKernel.Get<IBattlesys>().GetBattleType());
			game.Click(Wait + "QuitMatchBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => game.Find(Menu + "WaitPanel") == null, what: "the wait panel to close");
			Assert.Equal("0", UIMainMenu.Instance.WaitPanel.transform.Find("PersonNum").GetComponent<UILabel>().text);

			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Click(Menu + "RoomContainer/QuickPlay");
			game.Until(() => game.Label(Wait + "MatchName") == "新手场", what: "quick play's wait panel");
			game.Click(Wait + "QuitMatchBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => game.Find(Menu + "WaitPanel") == null, what: "the wait panel to close");

			game.Click(Menu + "RoomContainer/jinbichang");
			game.Until(() => game.Label(Rooms + "2/Price") == "5000", what: "the coin rooms");
			game.Click(Rooms + "2/ReturnBtn");
			SeeShopOffer(game);
			Assert.Null(game.Find(Menu + "WaitPanel"));
			game.NoErrors();
		}
	}

	/// <summary>The second player to wait for a room sees both waiting: the count comes after the entry's reply.</summary>
	[Fact]
	public void TheWaitPanelCountsBothPlayers()
	{
		using (var game = Enter())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			game.Click(Menu + "RoomContainer/jingdianmoshi");
			game.Until(() => game.Find(Menu + "MatchContainer/RoomPanel/RoomGrid/0") != null, what: "the room list");
			peer.Ask(10010, "{\"user_id\":" + peer.Id + ",\"game_type\":1,\"game_sub_type\":1}");
			game.Click(Menu + "MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn");
			game.Until(() => game.Label(Menu + "WaitPanel/PersonNum") == "2", 5, "the count of two");
			peer.Push(10015, game);
			Assert.Equal(2, (int)peer.Push(10015, game)["person_num"]);
			game.NoErrors();
		}
	}

	/// <summary>Quick competition takes the competition's room; the room list's count of that room follows the
	/// waiting players (NOTIFY_MATCH_NUM), and so does the wait panel's.</summary>
	[Fact]
	public void QuickCompetitionCountsTheRoom()
	{
		using (var game = Enter())
		{
			const string Rooms = Menu + "MatchContainer/RoomPanel/RoomGrid/";
			game.Click(Menu + "RoomContainer/jingjimoshi");
			game.Until(() => game.Label(Rooms + "0/Desc") == "百万夺宝赛", what: "the competition room");
			Assert.Equal("0", game.Label(Rooms + "0/PersonNum"));
			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Click(Menu + "RoomContainer/QuickCompetition");
			game.Until(() => game.Label(Menu + "WaitPanel/MatchName") == "百万夺宝赛", what: "the wait panel");
			game.Until(() => UIMainMenu.Instance.roomGrid.transform.GetChild(0).Find("PersonNum").GetComponent<UILabel>().text == "1", what: "the room's count");
			Assert.Equal("1", game.Label(Menu + "WaitPanel/PersonNum"));
			game.Click(Menu + "WaitPanel/QuitMatchBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => UIMainMenu.Instance.roomGrid.transform.GetChild(0).Find("PersonNum").GetComponent<UILabel>().text == "0", what: "the count after quitting");
			game.NoErrors();
		}
	}

	/// <summary>The old classic screen: it replaces the lobby, starts a match (the waiting count), quits it with the
	/// refund tip, and goes back to the lobby.</summary>
	[Fact]
	public void OldClassicScreenMatchesAndQuits()
	{
		using (var game = Enter())
		{
			const string Old = "UIjingdian(Clone)/";
			game.Click(Menu + "Activity/Jingdian");
			game.Until(() => game.Find(Old + "StartMatchBtn") != null && !UIMainMenu.HasInstance, what: "the classic screen");
			game.Click(Old + "StartMatchBtn");
			game.Until(() => game.Label(Old + "MatchedNum") == "1" && game.Find(Old + "QuitMatchBtn") != null, what: "the waiting count");
			Assert.Null(game.Find(Old + "StartMatchBtn"));
			game.Click(Old + "QuitMatchBtn");
			game.Click("ChoosePanel(Clone)/OkBtn");
			See(game, "您已经退出匹配金币会退回您的帐户");
			Assert.NotNull(game.Find(Old + "StartMatchBtn"));
			game.Click(Old + "BackBtn");
			game.Until(() => UIMainMenu.HasInstance && game.Find("UIjingdian(Clone)") == null, what: "the lobby again");
			game.NoErrors();
		}
	}

	/// <summary>A link cut while matching comes back by itself and asks for the same room again: the player is
	/// still waiting for it, with the wait panel open.</summary>
	[Fact]
	public void MatchingSurvivesACutLink()
	{
		using (var game = Enter())
		{
			game.Click(Menu + "RoomContainer/QuickPlay");
			game.Until(() => game.Label(Menu + "WaitPanel/MatchName") == "新手场", what: "the wait panel");
			new System.Net.WebClient().DownloadString("http://127.0.0.1:" + game.Port + "/drop");
			game.Until(() => { lock (game.ServerErrors) return game.ServerErrors.Any(l => l.StartsWith("request 10036 {") && l.Contains("\"m_roomId\":1") && l.EndsWith("errno 0")); }, 100, "the room asked again");
			Assert.Equal("新手场", game.Label(Menu + "WaitPanel/MatchName"));
			game.NoErrors();
		}
	}

	/// <summary>Whether the server has answered this request code without an error (its --verbose lines).</summary>
	internal static bool Answered(Game game, int code)
	{
		lock (game.ServerErrors) return game.ServerErrors.Any(l => l.StartsWith("request " + code + " {") && l.EndsWith("errno 0"));
	}

	/// <summary>First recharge through WeChat Pay: the order is made and the device's pay screen called; the
	/// device's "paid" callback is checked with the server, which never confirms a payment, so nothing is granted;
	/// a cancelled payment says so.</summary>
	[Fact]
	public void FirstRechargeStaysUnpaid()
	{
		using (var game = Enter())
		{
			game.Click(Menu + "Activity/shouchong");
			game.Click("UIshouchong(Clone)/BuyBtn");
			game.Until(() => Answered(game, 12102) && UIMainMenu.Instance.zhezhao.transform.localScale == Vector3.zero, what: "the order");
			game.Send("SocketIO", "OnWXBuyBack", "1");
			See(game, "购买失败");
			Assert.True(Answered(game, 12103));
			Assert.False(Role.mRoleInfoList.Contains(2));
			Assert.NotNull(game.Find("UIshouchong(Clone)"));
			Assert.NotNull(game.Find(Menu + "Activity/shouchong"));
			game.Send("SocketIO", "OnWXBuyBack", "-2");
			See(game, "支付失败");
			game.NoErrors();
		}
	}

	/// <summary>The Diamond label shows the coupons: an exchange lowers it by its price, Yuanbao stays.</summary>
	[Fact]
	public void TheDiamondLabelShowsTheCoupons()
	{
		using (var game = Enter())
		{
			const string Ex = Menu + "ExchangeContainer/";
			Assert.Equal("100", game.Label(Menu + "RightUp/Diamond"));
			game.Click(Menu + "DownBtn/Exchange");
			game.Until(() => game.Find(Ex + "BG/Grid/0") != null, what: "the prize list");
			game.Click(Ex + "BG/Grid/0");
			game.Until(() => Shown(game, Ex + "ExchangeCheck"), what: "the prize check");
			game.Click(Ex + "ExchangeCheck/OKBtn");
			game.Until(() => game.Label(Menu + "RightUp/Diamond") == "50", what: "the label less the price");
			Assert.Equal("0", game.Label(Menu + "RightUp/Yuanbao"));
			game.NoErrors();
		}
	}

	/// <summary>The shop tab lists the shop's items; choosing one makes its WeChat order, which stays unpaid.</summary>
	[Fact]
	public void ShopListsItsItemsAndOrdersStayUnpaid()
	{
		using (var game = Enter())
		{
			const string Shop = Menu + "ShopContainer/";
			game.Click(Menu + "DownBtn/Shop");
			game.Until(() => game.Find(Shop + "Grid").transform.childCount == 3, what: "the shop list");
			Assert.Equal("60钻石", Row(game, Shop + "Grid", 0).transform.Find("Name").GetComponent<UILabel>().text);
			Assert.Equal("首充礼包", Row(game, Shop + "ZuanshiGrid", 0).transform.Find("Name").GetComponent<UILabel>().text);
			Touch(game, Row(game, Shop + "Grid", 0));
			game.Until(() => Answered(game, 12102) && UIMainMenu.Instance.zhezhao.transform.localScale == Vector3.zero, what: "the order");
			Assert.Equal(0u, Role.zuanshi);
			game.NoErrors();
		}
	}

	/// <summary>Prize exchange: the list, an item's day limit and stock, an exchange paid in coupons, mailed and
	/// told on every lobby's ticker;
	/// one the player can't pay for is refused. Currency exchange: zuanshi to gold in steps of 100, within
	/// the balance, the money push updating the labels.</summary>
	[Fact]
	public void PrizeAndCurrencyExchange()
	{
		using (var game = Enter())
		{
			ClaimWelcomeMail(game);
			const string Ex = Menu + "ExchangeContainer/";
			game.Click(Menu + "DownBtn/Exchange");
			game.Until(() => game.Find(Ex + "BG/Grid/2") != null, what: "the prize list");
			Assert.Equal("10000金币", game.Label(Ex + "BG/Grid/0/Name"));
			Assert.Equal("50", game.Label(Ex + "BG/Grid/0/Price"));
			game.Click(Ex + "BG/Grid/0");
			game.Until(() => Shown(game, Ex + "ExchangeCheck"), what: "the prize check");
			Assert.Equal("本日可兑换：5/5", game.Label(Ex + "ExchangeCheck/SelfRemain"));
			Assert.Equal("库存：9999", game.Label(Ex + "ExchangeCheck/Store"));
			game.Click(Ex + "ExchangeCheck/OKBtn");
			See(game, "恭喜兑换成功 请在邮箱收取兑换码");
			game.Until(() => Role.diamond == 50, what: "the coupons paid");
			game.Until(() => game.Label(Menu + "Notice/Label") == "恭喜" + Role.m_strName + "成功兑换10000金币", what: "the ticker");
			game.Until(() => game.Find(Menu + "Notice") == null, what: "the ticker's end");
			game.Click(Ex + "BG/Grid/0");
			game.Until(() => game.Label(Ex + "ExchangeCheck/SelfRemain") == "本日可兑换：4/5", what: "the day's limit counted");
			game.Click(Ex + "ExchangeCheck/CloseBtn");
			game.Click(Ex + "BG/Grid/2");
			game.Until(() => Shown(game, Ex + "ExchangeCheck"), what: "the prize check");
			game.Click(Ex + "ExchangeCheck/OKBtn");
			See(game, "兑换券不足");

			game.Click(Menu + "RightUp/AddZuanshi");
			Assert.Equal("兑换金币", game.Label(Menu + "Duihuan/Title"));
			game.Click(Menu + "Duihuan/OkBtn");
			See(game, "当前兑换金额为0");
			for (int i = 0; i < 3; i++) game.Click(Menu + "Duihuan/Add");
			Assert.Equal("3000", game.Label(Menu + "Duihuan/After"));
			game.Click(Menu + "Duihuan/Add");
			See(game, "钻石不足");
			long gold = Role.gold;
			game.Click(Menu + "Duihuan/OkBtn");
			See(game, "兑换成功");
			game.Until(() => Role.zuanshi == 0 && Role.gold == gold + 3000, what: "the exchange on the balances");
			game.Until(() => game.Label(Menu + "RightUp/Gold") == (gold + 3000).ToString() && game.Label(Menu + "RightUp/Zuanshi") == "0", what: "the balance labels");
			game.NoErrors();
		}
	}

	/// <summary>The first entry's pop-ups come one after another: first recharge, the wheel (a free spin, then a paid
	/// one), the seven-day reward (today's taken); then the lottery's free coin and diamond draws, and a ten-draw the
	/// player can't pay for.</summary>
	[Fact]
	public void ActivitiesWheelSevenDayAndDraws()
	{
		using (var game = new Game("--verbose"))
		{
			game.Login();
			game.Until(() => game.Find("UIshouchong(Clone)") != null, what: "the first pop-up");
			Assert.Null(game.Find("ZhuanpanPanel(Clone)"));
			game.Click("UIshouchong(Clone)/CloseBtn");
			const string Wheel = "ZhuanpanPanel(Clone)/";
			game.Until(() => game.Label(Wheel + "Title") == "免费抽取", what: "the wheel pop-up");
			game.Click(Wheel + "StartBtn");
			game.Until(() => game.Find("AwardPanel(Clone)/Grid/AwardItem(Clone)") != null, 30, "the wheel's prize");
			Assert.Equal("500金币一次", game.Label(Wheel + "Title"));
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Wheel + "StartBtn");
			game.Until(() => game.Find("AwardPanel(Clone)/Grid/AwardItem(Clone)") != null, 30, "the paid spin's prize");
			lock (game.ServerErrors) Assert.Contains(game.ServerErrors, l => l.StartsWith("request 12107 {") && l.Contains("\"zhuanpan_type\":2") && l.EndsWith("errno 0"));
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Wheel + "CloseBtn");

			const string Seven = "SevenDayPanel(Clone)/";
			game.Until(() => game.Label(Seven + "Days/1/AwardItem/Num") == "X500", what: "the seven-day pop-up");
			Assert.Equal(Vector3.zero, game.Find(Seven + "Days/1/zhezhao").transform.localScale);
			game.Click(Seven + "LingquBtn");
			game.Until(() => game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num") == "X500", what: "day 1's award");
			Assert.Equal(Vector3.one, game.Find(Seven + "Days/1/zhezhao").transform.localScale);
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Seven + "LingquBtn");
			See(game, "今日奖励已领取");
			game.Click(Seven + "CloseBtn");

			const string Draw = Menu + "ShilianchouPanel/";
			game.Click(Menu + "DownBtn/Shilianchou");
			game.Until(() => game.Label(Draw + "CoinPrice") == "免费" && game.Label(Draw + "DiamondPrice") == "免费", what: "the free draws");
			game.Click(Draw + "2");
			game.Until(() => game.Find("shilianchouAwardPanel(Clone)/OneBtns/OkBtn") != null, what: "the coin draw");
			Assert.Single(game.Find("shilianchouAwardPanel(Clone)/Grid").transform.Cast<Transform>());
			game.Click("shilianchouAwardPanel(Clone)/OneBtns/OkBtn");
			game.Until(() => game.Label(Draw + "CoinPrice") == "8000", what: "the coin draw's price back");
			Assert.Equal("9", game.Label(Draw + "CoinCrit"));
			game.Click(Draw + "5");
			game.Until(() => game.Find("shilianchouAwardPanel(Clone)/OneBtns/OkBtn") != null, what: "the diamond draw");
			game.Click("shilianchouAwardPanel(Clone)/OneBtns/OkBtn");
			game.Until(() => game.Label(Draw + "DiamondPrice") == "280", what: "the diamond draw's price back");
			game.Click(Draw + "3");
			See(game, "金币不足");
			Assert.Null(game.Find("shilianchouAwardPanel(Clone)"));
			game.NoErrors();
		}
	}

	/// <summary>Tasks: the day's login task is claimed, its active points open the first box, which is claimed;
	/// the task dot goes once nothing is left to claim; a task's "go" opens its page.</summary>
	[Fact]
	public void TasksClaimBoxAndGoTo()
	{
		using (var game = Enter())
		{
			const string Tasks = Menu + "TaskContainer/";
			game.Until(() => Shown(game, Menu + "DownBtn/Task/Red"), what: "the task dot");
			game.Click(Menu + "DownBtn/Task");
			game.Until(() => game.Find(Tasks + "Grid/A6") != null, what: "the task list");
			Assert.Equal("0/1", game.Label(Tasks + "Grid/B3/Jindu"));
			Assert.Equal("0", game.Label(Tasks + "ActivePoint"));
			game.Click(Tasks + "Grid/A6/PickBtn");
			game.Until(() => game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num") == "X100", what: "the task's award");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Until(() => game.Find(Tasks + "Grid/C6") != null && game.Label(Tasks + "ActivePoint") == "20", what: "the task claimed");
			Assert.True(game.Find(Tasks + "Boxes/1").GetComponent<TweenRotation>().enabled);
			game.Click(Tasks + "Boxes/2");
			game.Click(Tasks + "Boxes/1");
			game.Until(() => game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num") == "X500", what: "the box's award");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Until(() => !game.Find(Tasks + "Boxes/1").GetComponent<TweenRotation>().enabled, what: "the box claimed");
			Assert.False(Shown(game, Menu + "DownBtn/Task/Red"));
			Assert.Equal(1600u, Role.gold);

			game.Click(Tasks + "Grid/B3/GotoBtn");
			Assert.Equal("ItemContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
			game.NoErrors();
		}
	}

	/// <summary>Mail: the list with the first mail open, a new mail's dot while the
	/// lobby is open (an exchange's prize), claiming the open mail, then all.</summary>
	[Fact]
	public void MailReadClaimAndNewMailDot()
	{
		using (var game = Enter())
		{
			const string Mail = Menu + "MailContainer/Yes/";
			game.Click(Menu + "DownBtn/Mail");
			game.Until(() => game.Label(Mail + "Title") == "欢迎来到枪手大作战", what: "the mail list");
			Assert.Equal(2, game.Find(Mail + "AwardGrid").transform.childCount);
			Assert.Equal("X2000", game.Find(Mail + "AwardGrid").transform.GetChild(0).Find("Num").GetComponent<UILabel>().text);
			game.Wait(2.5f);
			Assert.False(Shown(game, Menu + "DownBtn/Mail/Red"));
			game.Click(Menu + "LeftUp/ReturnBtn");

			game.Click(Menu + "DownBtn/Exchange");
			game.Until(() => game.Find(Menu + "ExchangeContainer/BG/Grid/0") != null, what: "the prize list");
			game.Click(Menu + "ExchangeContainer/BG/Grid/0");
			game.Until(() => Shown(game, Menu + "ExchangeContainer/ExchangeCheck"), what: "the prize check");
			game.Click(Menu + "ExchangeContainer/ExchangeCheck/OKBtn");
			game.Until(() => Shown(game, Menu + "DownBtn/Mail/Red"), what: "the new mail's dot");

			game.Click(Menu + "DownBtn/Mail");
			game.Until(() => game.Find(Mail + "Grid").transform.childCount == 2, what: "two mails");
			game.Click(Mail + "OnePick");
			See(game, "领取成功");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Until(() => game.Label(Mail + "Title") == "兑换成功：10000金币", what: "the other mail");
			Assert.Equal(300u, Role.zuanshi);
			game.Click(Mail + "AllPick");
			game.Until(() => game.Find(Menu + "MailContainer/No") != null, what: "no mail left");
			Assert.Equal(13000u, Role.gold);
			game.NoErrors();
		}
	}

	/// <summary>Settings: the music switch kept in PlayerPrefs, a CDK code (once), giving gold (a bad id is caught
	/// before sending; giving to oneself is refused).</summary>
	[Fact]
	public void SettingsMusicCdkAndGive()
	{
		using (var game = Enter())
		{
			const string Set = Menu + "SettingPanel/";
			game.Click(Menu + "LeftUp/HeadIcon");
			Assert.True(Shown(game, Menu + "SettingPanel"));
			Assert.Equal(Role.m_strName, game.Label(Set + "Name"));
			game.Click(Set + "Bgm");
			Assert.Equal("Off", PlayerPrefs.GetString("BGM"));
			Assert.Equal("guan", game.Find(Set + "Bgm/Label").GetComponent<UISprite>().spriteName);
			game.Click(Set + "Bgm");
			Assert.Equal("On", PlayerPrefs.GetString("BGM"));

			game.Type(Set + "Cdk", "XINSHOU88", false);
			game.Click(Set + "CdkBtn");
			game.Until(() => game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num") == "X100", what: "the code's award");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Set + "CdkBtn");
			See(game, "该兑换码已使用");

			game.Click(Set + "Give");
			game.Type(Set + "GivePanel/Id", "abc", false);
			game.Type(Set + "GivePanel/Money", "100", false);
			game.Click(Set + "GivePanel/OkBtn");
			See(game, "输入有误");
			game.Type(Set + "GivePanel/Id", Role.UID.ToString(), false);
			game.Click(Set + "GivePanel/OkBtn");
			See(game, "不能赠送给自己");
			Assert.Equal(1000u, Role.gold);
			game.NoErrors();
		}
	}

	/// <summary>Profile: renaming (an empty name refused, the first change free), a head icon equipped and one
	/// bought with zuanshi, WeChat bound through the device's sign-in answer.</summary>
	[Fact]
	public void ProfileNameHeadIconAndWeChat()
	{
		using (var game = Enter())
		{
			ClaimWelcomeMail(game);
			const string Set = Menu + "SettingPanel/", Head = Set + "ChangeHeadIconPanel/";
			game.Click(Menu + "LeftUp/HeadIcon");
			game.Click(Set + "ChangeName");
			game.Until(() => game.Label(Set + "ChangeNamePanel/Rule") == "当前拥有免费改名的机会", what: "the rename rule");
			game.Click(Set + "ChangeNamePanel/OkBtn");
			See(game, "输入错误，请重新输入");
			game.Type(Set + "ChangeNamePanel/Input", "神枪手", false);
			game.Click(Set + "ChangeNamePanel/OkBtn");
			See(game, "更名成功");
			game.Until(() => game.Label(Menu + "LeftUp/Name") == "神枪手", what: "the new name");

			game.Click(Set + "HeadIcon");
			game.Until(() => game.Find(Head + "Grid").transform.childCount == 4, what: "the head icons");
			Touch(game, game.Find(Head + "Grid").transform.GetChild(1).gameObject);
			Assert.Equal("萌妹", game.Label(Head + "Name"));
			game.Click(Head + "EquipBtn");
			game.Until(() => game.Find(Menu + "LeftUp/HeadIcon").GetComponent<UISprite>().spriteName == "touxiang_2", what: "the new head");
			game.Wait(1f);
			GameObject bought = game.Find(Head + "Grid").transform.Cast<Transform>().Select(t => t.gameObject).First(g => g.GetComponent<HeadIconElement>().m_cfgInfo.ID == 3);
			Touch(game, bought);
			game.Click(Head + "TiaozhuanBtn");
			Assert.Equal("是否消费100钻石购买该头像", game.Label("ChoosePanel(Clone)/Content"));
			game.Click("ChoosePanel(Clone)/OkBtn");
			See(game, "购买成功！");
			game.Until(() => Role.zuanshi == 200 && bought == null, what: "the icon paid and the icons rebuilt");
			Assert.Equal("土豪", game.Label(Head + "Name"));
			game.Click(Head + "CloseBtn");
			game.Click(Set + "CloseBtn");

			game.Click(Menu + "LeftUp/WxBind");
			Assert.False(Role.IfBindWx);
			game.Send("SocketIO", "OnWXcallBack", "{\"nickname\":\"小王\",\"openid\":\"wx-openid-1\"}");
			game.Until(() => Role.IfBindWx && game.Find(Menu + "LeftUp/WxBind") == null, what: "the WeChat bind");
			game.Click(Menu + "LeftUp/Share");
			game.NoErrors();
		}
	}

	/// <summary>Fruit machine: bets in yuanbao on all four fruits, the lamp run to the win, big or small with the
	/// dice (doubled or lost), cashing out; cashing out nothing is refused at once.</summary>
	[Fact]
	public void FruitMachineBetStartBigSmallCashOut()
	{
		using (var game = Enter())
		{
			const string Fruit = Menu + "shuiguoiji/";
			game.Click(Menu + "LeftUp/HeadIcon");
			game.Type(Menu + "SettingPanel/Cdk", "QSDZZ666", false);
			game.Click(Menu + "SettingPanel/CdkBtn");
			game.Until(() => Role.yuanbao == 1000 && game.Find("AwardPanel(Clone)/CloseBtn") != null, what: "yuanbao from the code");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Menu + "SettingPanel/CloseBtn");

			game.Click(Menu + "DownBtn/Shuiguoji");
			Assert.Equal("shuiguoiji", UIMainMenu.Instance.m_UIStack.Peek().name);
			for (int bet = 1; bet <= 4; bet++)
			{
				game.Click(Fruit + "Bets/" + bet);
				game.Until(() => game.Label(Fruit + "Bets/" + bet + "/Value") == "10", what: "bet " + bet);
			}
			game.Until(() => Role.yuanbao == 960, what: "the bets paid");
			game.Click(Fruit + "StartBtn");
			game.Until(() => game.Label(Fruit + "Award") != "0" && game.Find(Fruit + "Zhezhao") == null, 60, "the lamp's stop");
			int win = int.Parse(game.Label(Fruit + "Award"));
			Assert.True(win == 20 || win == 100, "win " + win);
			game.Click(Fruit + "Bidaxiao/da");
			game.Until(() => game.Screen.Contains("\"压中翻倍！\"") || game.Screen.Contains("\"押错清零\""), 30, "the dice");
			if (game.Label(Fruit + "Award") == "0")
			{
				game.Click(Fruit + "StartBtn");
				See(game, "请先押注");
			}
			else
			{
				Assert.Equal((2 * win).ToString(), game.Label(Fruit + "Award"));
				game.Click(Fruit + "TuibiBtn");
				See(game, "退币成功");
				game.Until(() => Role.yuanbao == 960 + 2 * win, what: "the win cashed out");
			}
			Assert.Equal("0", game.Label(Fruit + "Award"));
			game.Click(Fruit + "Bidaxiao/xiao");
			See(game, "当前奖励元宝为0,请先进行水果机游戏再来比大小");
			game.NoErrors();
		}
	}

	/// <summary>The lobby's entries to other areas open them: the tower's info (three free tries a day), the ranking
	/// panel on the stack, the social screen.</summary>
	[Fact]
	public void EntriesOpenTowerRankingAndSocial()
	{
		using (var game = Enter())
		{
			game.Click(Menu + "RoomContainer/Tower");
			game.Until(() => game.Find(Menu + "TowerReadyPanel/FreeNum") != null && game.Label(Menu + "TowerReadyPanel/FreeNum") != "", what: "the tower's info");
			Assert.Contains("3", game.Label(Menu + "TowerReadyPanel/FreeNum"));
			Assert.Contains("50000", game.Label(Menu + "TowerReadyPanel/GoldMax"));
			game.Click(Menu + "RoomContainer/Paiwei");
			Assert.Equal("RankingPrePanel", UIMainMenu.Instance.m_UIStack.Peek().name);
			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Click(Menu + "Activity/Shejiao");
			game.Until(() => game.Find("FriendPanel(Clone)") != null, what: "the social screen");
			game.NoErrors();
		}
	}

	/// <summary>Follow tasks: a new player first sees the helper pages; the accounts to follow page by page; sharing
	/// asks for a WeChat bind first, then shares the ticked ones, which become follow tasks whose first-day award is
	/// claimed.</summary>
	[Fact]
	public void FollowTasksShareAndClaim()
	{
		using (var game = Enter())
		{
			const string Ad = "AdPanel(Clone)/";
			game.Click(Menu + "Activity/Guanggao");
			game.Until(() => game.Find(Ad + "Xiaozhushou/Pics/0") != null, what: "the helper pages");
			game.Click(Ad + "Xiaozhushou/Right");
			Assert.NotNull(game.Find(Ad + "Xiaozhushou/Dots/1"));
			Assert.Null(game.Find(Ad + "Xiaozhushou/Dots/0"));
			game.Click(Ad + "Xiaozhushou/Close");
			game.Until(() => game.Find(Ad + "AdList/Grid").transform.childCount == 4, what: "the first page");
			Assert.Equal("当前已关注：[4efe00]0个[-]", game.Label(Ad + "Concerned"));
			Assert.Equal("5", game.Label(Ad + "Award/1/Label"));
			Assert.Null(game.Find(Ad + "LastPage"));
			game.Click(Ad + "NextPage");
			game.Until(() => game.Find(Ad + "AdList/Grid").transform.childCount == 2, what: "the second page");
			Assert.NotNull(game.Find(Ad + "LastPage"));
			Assert.Null(game.Find(Ad + "NextPage"));

			game.Click(Ad + "ShareBtn");
			Assert.Equal("请先绑定微信，再继续完成任务获得钻石奖励", game.Label("ChoosePanel(Clone)/Content"));
			game.Click("ChoosePanel(Clone)/CancelBtn");
			game.Send("SocketIO", "OnWXcallBack", "{\"nickname\":\"小王\",\"openid\":\"wx-openid-2\"}");
			game.Until(() => Role.IfBindWx, what: "the WeChat bind");
			game.Click(Ad + "ShareBtn");
			game.Until(() => game.Find("AdPanel(Clone)") == null, what: "the share");

			game.Click(Menu + "Activity/Guanggao");
			game.Until(() => game.Find(Ad + "AdList/Grid").transform.childCount == 4, what: "the panel again");
			game.Click(Ad + "TaskToggle");
			game.Until(() => game.Find(Ad + "TaskList/Grid").transform.childCount == 2 && game.Find(Ad + "GotAwardBtn") != null, what: "the follow tasks");
			Assert.Equal("已连续关注[00ff00]1[-]天", game.Label(Ad + "Schedule"));
			long zuanshi = Role.zuanshi;
			game.Click(Ad + "GotAwardBtn");
			game.Until(() => game.Find(Ad + "Award/Received1") != null && game.Find(Ad + "Jinxingzhong") != null, what: "the first day's award");
			game.Until(() => Role.zuanshi == zuanshi + 5, what: "the award on the balance");
			game.NoErrors();
		}
	}
}
