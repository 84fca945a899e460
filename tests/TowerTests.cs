using System;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;
using UnityEngine;
using Xunit;

/// <summary>The tower defence jobs, from the lobby's tower button through Battle_3 and its result back to
/// the lobby, against the server stand-in.</summary>
public class TowerTests
{
	const string Ready = "UIMainMenu(Clone)/TowerReadyPanel/";
	const string Hud = "UIFight(Clone)/TowerContainer/";

	static IBattlesys Bs { get { return GameKernel.Get<IBattlesys>(); } }

	/// <summary>From the lobby into Battle_3 on a free try.</summary>
	static void Start(Game game)
	{
		game.Click("UIMainMenu(Clone)/RoomContainer/Tower");
		game.Until(() => game.Label(Ready + "GoldMax") == "50000", what: "the tower info");
		game.Click(Ready + "StartBtn");
		game.Until(() => UIFight.HasInstance && Fight.Hero != null && Application.loadedLevelName == "Battle_3", 30, "the tower map");
		game.Wait(0.2f);
	}

	/// <summary>The floating panel of a tower spot.</summary>
	static TowerClickPanel Panel(string spot)
	{
		return UnityEngine.Object.FindObjectsOfType<TowerClickPanel>().First(p => p.mAgent.name == spot);
	}

	static void Touch(Game game, TowerClickPanel panel, string path)
	{
		GameObject go = panel.transform.Find(path).gameObject;
		Assert.True(go.activeInHierarchy, path + " is hidden");
		Assert.True(game.Input(() => UICamera.Click(go)), "no touch at " + path);
	}

	/// <summary>Walks the hero onto the spot, opens its panel and touches a choice (1-3).</summary>
	static TowerClickPanel Buy(Game game, string spot, int choice)
	{
		GameObject at = GameObject.Find(spot);
		Fight.WalkTo(game, () => at.transform.position, 0.3f);
		TowerClickPanel panel = Panel(spot);
		Touch(game, panel, "Icon");
		Touch(game, panel, "Show/Choice" + choice);
		return panel;
	}

	static string Score(int n) { return "积分:[00d420]" + n + "[-]"; }

	/// <summary>The number in a result label such as "击杀士兵：[00d420]2[-]".</summary>
	static int Count(Game game, string label)
	{
		string text = game.Label("TowerResult(Clone)/" + label);
		return int.Parse(text.Substring(text.IndexOf(']') + 1, text.LastIndexOf('[') - text.IndexOf(']') - 1));
	}

	/// <summary>The panel shows the day's free tries and the maximum; a free start loads the
	/// tower map with the hero at the base, 200 points, a full base and the clock; after the countdown the wave's
	/// monsters come one a second and walk their path, and each one that gets through costs the base HP.</summary>
	[Fact]
	public void FreeStartSetsUpAndWavesWalkToTheBase()
	{
		using (var game = RankingTests.Enter())
		{
			game.Click("UIMainMenu(Clone)/RoomContainer/Tower");
			game.Until(() => game.Label(Ready + "FreeNum") == "今日免费挑战次数[00ff00]3[-]", what: "the tower info");
			Assert.Equal("", game.Label(Ready + "DiamondNeed"));
			game.Click(Ready + "StartBtn");
			game.Until(() => UIFight.HasInstance && Fight.Hero != null && Application.loadedLevelName == "Battle_3", 30, "the tower map");
			game.Wait(0.2f);
			Assert.True(Vector3.Distance(new Vector3(3.82f, 0.09f, -23.09f), Fight.Hero.transform.position) < 0.5f);
			Assert.Equal("10/10", game.Label(Hud + "Hp"));
			Assert.Equal(Score(200), game.Label(Hud + "Score"));
			// The clock counts the wall clock's seconds, which a slow machine may cross since the start.
			Assert.Matches("^0(4:5[0-9]|5:00)$", game.Label(Hud + "Time"));
			Assert.Null(game.Find("UIFight(Clone)/Paihangbang"));
			Assert.Null(game.Find("UIFight(Clone)/Map"));
			Assert.StartsWith("距离下一波[00d420]", game.Label(Hud + "MonsterComing"));

			game.Until(() => GameObject.FindGameObjectsWithTag("Tower_Mons").Length == 1, what: "the first monster");
			Assert.Equal("第[00d420]1[-]波", game.Label(Hud + "Loop"));
			Assert.Null(game.Find(Hud + "MonsterComing"));
			GameObject first = GameObject.FindGameObjectWithTag("Tower_Mons");
			Assert.NotNull(first.GetComponent<NavMeshAgent>());
			game.Wait(0.5f);
			Assert.Equal(1, GameObject.FindGameObjectsWithTag("Tower_Mons").Length);
			game.Until(() => Vector3.Distance(first.transform.position, new Vector3(-2f, 0.1f, -12f)) < 0.6f, what: "the third waypoint");
			game.Until(() => GameObject.FindGameObjectsWithTag("Tower_Mons").Length == 3, what: "the wave's three monsters");
			game.Until(() => game.Label(Hud + "Hp") == "8/10", what: "the first monster through");
			game.Until(() => game.Label(Hud + "Hp") == "4/10" && game.Find(Hud + "MonsterComing") != null, what: "the wave through");
			game.Until(() => game.Label(Hud + "MonsterComing") != "", what: "the next countdown");
			Assert.StartsWith("距离下一波[00d420]9", game.Label(Hud + "MonsterComing"));
			game.NoErrors();
		}
	}

	/// <summary>A soldier is bought on a spot the hero stands on (refused when the score is short),
	/// its skills are bought level by level (refused when short), the soldier shoots the monsters passing by, and the
	/// sale refunds half of all spent and offers the soldiers again.</summary>
	[Fact]
	public void SoldierIsBoughtUpgradedShootsAndIsSold()
	{
		using (var game = RankingTests.Enter())
		{
			Start(game);
			TowerClickPanel panel = Buy(game, "Tower2", 1);
			Assert.Equal(Score(100), game.Label(Hud + "Score"));
			Assert.Equal("50", panel.saleLabel.text);
			Assert.NotNull(game.Find("Tower2/High"));
			AITowerSolider soldier = UnityEngine.Object.FindObjectOfType<AITowerSolider>();
			Assert.True(Vector3.Distance(GameObject.Find("Tower2").transform.position, Fight.Flat(soldier.transform.position)) < 0.1f);
			Touch(game, panel, "Icon");
			Assert.Equal("强攻", panel.transform.Find("Show/Choice1/Name").GetComponent<UILabel>().text);
			Assert.Equal("50", panel.transform.Find("Show/Choice1/Cost").GetComponent<UILabel>().text);
			Assert.Equal("tianfu-tongyong", panel.transform.Find("Show/Choice1").GetComponent<UISprite>().spriteName);
			Touch(game, panel, "Show/Choice1");
			Assert.Equal(Score(50), game.Label(Hud + "Score"));
			Assert.Equal("75", panel.saleLabel.text);

			TowerClickPanel other = Buy(game, "Tower1", 3);
			LobbyTests.See(game, "积分不够");
			Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<AITowerSolider>().Length);
			Assert.Null(game.Find("Tower2/High"));

			game.Until(() => GameObject.FindGameObjectsWithTag("Tower_Mons").Any(m => soldier.targetQueue.Contains(m) && Fight.Hp(m) < (int)m.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.HP_MAX)), 60, "the soldier's hits");
			GameObject at = GameObject.Find("Tower2");
			Fight.WalkTo(game, () => at.transform.position, 0.3f);
			Touch(game, panel, "Icon");
			Assert.Equal("强健", panel.transform.Find("Show/Choice1/Name").GetComponent<UILabel>().text);
			Assert.Equal("80", panel.transform.Find("Show/Choice1/Cost").GetComponent<UILabel>().text);
			if (UIFight.Instance.CurScore < 80)
			{
				Touch(game, panel, "Show/Choice1");
				LobbyTests.See(game, "积分不够");
				Touch(game, panel, "Icon");
			}
			int score = UIFight.Instance.CurScore;
			Touch(game, panel, "Show/SaleBtn");
			Assert.Equal(Score(score + 75), game.Label(Hud + "Score"));
			Assert.Equal("", panel.saleLabel.text);
			game.Wait(0.1f);
			Assert.True(soldier == null, "the soldier is gone");
			Touch(game, panel, "Icon");
			Assert.Equal("100", panel.transform.Find("Show/Choice1/Cost").GetComponent<UILabel>().text);
			Assert.False(panel.transform.Find("Show/SaleBtn").gameObject.activeSelf);
			game.NoErrors();
		}
	}

	/// <summary>With no soldier the monsters take the base's HP; when it is gone the end is sent once
	/// (monsters still getting through change nothing), the result shows the base and the gold (none), and the way back
	/// leads to the lobby, where a free try is gone.</summary>
	[Fact]
	public void BaseDestroyedEndsTheBattleOnce()
	{
		using (var game = RankingTests.Enter())
		{
			Start(game);
			game.Until(() => game.Find("TowerResult(Clone)") != null, 120, "the result");
			Assert.Null(game.Find("UIFight(Clone)"));
			Assert.Equal("击杀士兵：[00d420]0[-]", game.Label("TowerResult(Clone)/Soldiers"));
			Assert.Equal("基地血量：[00d420]0[-]", game.Label("TowerResult(Clone)/Hp"));
			Assert.Equal("0", game.Label("TowerResult(Clone)/Gold"));
			game.Until(() => GameObject.FindGameObjectsWithTag("Tower_Mons").Length == 0 || GameObject.FindGameObjectsWithTag("Tower_Mons").All(m => m.GetComponent<AiTowerMonster>().ifEnd), 60, "the last monster through");
			game.Wait(1f);
			Assert.Equal("基地血量：[00d420]0[-]", game.Label("TowerResult(Clone)/Hp"));
			Assert.Null(game.Find("Tips(Clone)"));
			game.Click("TowerResult(Clone)/EndBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", 30, "the lobby");
			game.Wait(1f);
			game.Click("UIMainMenu(Clone)/RoomContainer/Tower");
			game.Until(() => game.Label(Ready + "FreeNum") == "今日免费挑战次数[00ff00]2[-]", what: "one free try less");
			game.NoErrors();
		}
	}

	/// <summary>Once the day's free tries are used, the panel asks for diamonds; the start asks first, is refused
	/// when the diamonds are short, and with enough pays them and enters the battle.</summary>
	[Fact]
	public void WithoutFreeTriesTheStartCostsDiamonds()
	{
		using (var game = RankingTests.Enter())
		{
			int used = 0;
			for (int i = 0; i < 3; i++)
				game.Input(() => { SocketIOComponent.Instance.SendMsgToserver(NetWorkTypeEnm.REQ_TOWER_BATTLE_BEGIN, new JsonData { ["user_id"] = (double)Fight.Me }, r => used += (int)r["errno"] == 0 ? 1 : 0); return true; });
			game.Until(() => used == 3, what: "the free tries used");
			game.Click("UIMainMenu(Clone)/RoomContainer/Tower");
			game.Until(() => game.Label(Ready + "DiamondNeed") == "需要[00ff00]20[-]钻石", what: "the price");
			Assert.Equal("", game.Label(Ready + "FreeNum"));
			game.Click(Ready + "StartBtn");
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the confirm");
			game.Click("ChoosePanel(Clone)/OkBtn");
			LobbyTests.See(game, "钻石不足");
			Assert.Equal("MainMenu_Scene", Application.loadedLevelName);
			game.Click(Ready + "CloseBtn");
			LobbyTests.ClaimWelcomeMail(game);
			game.Until(() => LobbyTests.Role.zuanshi == 300, what: "the mail's diamonds");
			game.Click("UIMainMenu(Clone)/RoomContainer/Tower");
			game.Until(() => game.Label(Ready + "DiamondNeed") == "需要[00ff00]20[-]钻石", what: "the price");
			game.Click(Ready + "StartBtn");
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the confirm");
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => UIFight.HasInstance && Application.loadedLevelName == "Battle_3", 30, "the tower map");
			game.Until(() => LobbyTests.Role.zuanshi == 280, what: "the price paid");
			game.NoErrors();
		}
	}

	/// <summary>Two soldiers shoot the monsters passing between them; a kill scores and earns
	/// gold; at the end the result shows the kills and the gold, which is paid, and the way back leads to the
	/// lobby.</summary>
	[Fact]
	public void SoldiersKillScoresAndThePayIsTheGold()
	{
		using (var game = RankingTests.Enter())
		{
			Start(game);
			long gold = LobbyTests.Role.gold;
			Buy(game, "Tower2", 1);
			Buy(game, "Tower1", 1);
			Assert.Equal(Score(0), game.Label(Hud + "Score"));
			game.Until(() => game.Label(Hud + "Score") == Score(10), 100, "a kill");
			Assert.Equal("50", game.Label(Hud + "Gold"));
			string hud = null;
			game.Until(() => { if (UIFight.HasInstance) hud = game.Label(Hud + "Gold"); return game.Find("TowerResult(Clone)") != null; }, 300, "the result");
			Assert.NotEqual("击杀士兵：[00d420]0[-]", game.Label("TowerResult(Clone)/Soldiers"));
			int won = int.Parse(game.Label("TowerResult(Clone)/Gold"));
			Assert.True(won >= int.Parse(hud), "the gold of the kills");
			// Gold is 5 a point: 10 points a common monster, 50 a boss (TowerCommonConfig).
			Assert.Equal(50 * Count(game, "Soldiers") + 250 * Count(game, "Bosses"), won);
			game.Until(() => LobbyTests.Role.gold == gold + won, what: "the gold paid");
			game.Click("TowerResult(Clone)/EndBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", 30, "the lobby");
			game.NoErrors();
		}
	}
}
