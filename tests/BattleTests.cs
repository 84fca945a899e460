using System;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The random room: alone the client plays a local round (PVE) against its
/// nine robots; with a second player (a plain client) in the room the server keeps HP, deaths and scores (PVP).</summary>
public class BattleTests
{
	static Game Start(int matchSeconds = 120)
	{
		Environment.SetEnvironmentVariable("MATCH_SECONDS", matchSeconds.ToString());
		return new Game();
	}

	/// <summary>The match found takes the player through the loading screen into
	/// a battle map with nine robots, the start comes once all are in, and the minimap marks everyone.</summary>
	[Fact]
	public void TheMatchFoundTakesThePlayerIntoABattle()
	{
		using (var game = Start())
		{
			Fight.Enter(game);
			Assert.Contains(Application.loadedLevelName, new[] { "Battle_1", "Battle_2" });
			GameObject hero = Fight.Hero;
			Assert.Equal("Player", hero.tag);
			var robots = GameObject.FindGameObjectsWithTag("RobotPlayer");
			Assert.Equal(9, robots.Length);
			Assert.All(robots, r => Assert.NotNull(r.transform.Find("RangeAc").GetComponent<FightRange>()));
			Assert.Contains("\"" + GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName + "\"", game.Screen);
			Assert.Matches("^0[12]:[0-5][0-9]$", game.Label("UIFight(Clone)/Time/Label"));
			Assert.Null(game.Find("UIFight(Clone)/Zhezhao"));
			Assert.Equal(9, game.Screen.Split('\n').Count(l => l.Contains("Friend(Clone)")));
			Vector3[] at = robots.Select(r => r.transform.position).ToArray();
			game.Wait(1f);
			Assert.Contains(robots, r => Vector3.Distance(r.transform.position, at[Array.IndexOf(robots, r)]) > 1f);
			game.NoErrors();
		}
	}

	/// <summary>The room's rules: while the other player is not in yet the wait counts down on the client and
	/// a hit is refused; when the wait runs out first the client starts the match itself with its own 300 s clock.
	/// A hit or a respawn for a fighter another client plays, a respawn of a living fighter, a bad hit and leaving a
	/// room one is not in are refused.</summary>
	[Fact]
	public void TheWaitRunsOutBeforeTheServerStartsAndTheRoomKeepsItsRules()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, begin: false, ready: false);
			game.Until(() => game.Find("UIFight(Clone)/Zhezhao") != null, what: "the wait");
			Assert.Matches("^00:0[0-9]$", game.Label("UIFight(Clone)/Zhezhao/Label"));
			Assert.Equal(2, peer.Hit(Fight.Me, 100));
			game.Until(() => UIFight.Instance.GameBegin, what: "the start");
			game.Wait(0.1f);
			Assert.Null(game.Find("UIFight(Clone)/Zhezhao"));
			Assert.Matches("^0(4:5[0-9]|5:00)$", game.Label("UIFight(Clone)/Time/Label"));
			peer.Ready(Fight.Hero.transform.position + new Vector3(0, 0, 6));
			peer.Begin(game);
			game.Wait(0.5f);
			Assert.Matches("^0(4:5[0-9]|5:00)$", game.Label("UIFight(Clone)/Time/Label"));
			ulong robot = GameKernel.Get<IBattlesys>().GetPlayerCenter().m_mapRobot.Keys.First();
			Assert.Equal(403, (int)peer.Call(10022, "{\"caster_id\":" + robot + ",\"target_id\":" + peer.Id + ",\"room_id\":" + Fight.RoomId + ",\"hp_damage\":100}")["errno"]);
			Assert.Equal(403, (int)peer.Call(10025, "{\"user_id\":" + Fight.Me + ",\"room_id\":" + Fight.RoomId + ",\"position\":{\"x\":0.0,\"y\":1.0,\"z\":0.0}}")["errno"]);
			Assert.Equal(9, (int)peer.Call(10025, "{\"user_id\":" + peer.Id + ",\"room_id\":" + Fight.RoomId + ",\"position\":{\"x\":0.0,\"y\":1.0,\"z\":0.0}}")["errno"]);
			Assert.Equal(400, peer.Hit(Fight.Me, -5));
			Assert.Equal(0, (int)peer.Call(10017, "{\"user_id\":" + peer.Id + "}")["errno"]);
			Assert.Equal(1, (int)peer.Call(10017, "{\"user_id\":" + peer.Id + "}")["errno"]);
		}
	}

	/// <summary>The move joystick walks and turns the hero, letting go stops it, and the recorded moves reach
	/// the other player in the room; the other player's recorded steps move its fighter here, and its shots are
	/// drawn.</summary>
	[Fact]
	public void MovesArePlayedOnBothClients()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, robots: false);
			GameObject hero = Fight.Hero;
			Vector3 p0 = hero.transform.position;
			Fight.Hold(game, "UIFight(Clone)/MoveJoystick", new Vector2(100, 0), 1f);
			Vector3 p1 = hero.transform.position;
			Assert.InRange(p1.x - p0.x, 2f, 6f);
			Assert.InRange(Mathf.Abs(p1.z - p0.z), 0f, 0.1f);
			Assert.InRange(hero.transform.eulerAngles.y, 80f, 100f);
			game.Wait(0.5f);
			Assert.Equal(p1, hero.transform.position);
			Assert.Equal(0f, hero.GetComponent<Animator>().GetFloat("Speed"));
			JsonData ops;
			do ops = peer.Push(10021, game); while ((long)(int)ops["user_id"] != (long)Fight.Me || (double)ops["OperData"][ops["OperData"].Count - 1]["m_Posx"] < p1.x - 0.01);
			GameObject other = Fight.Player((ulong)peer.Id);
			Vector3 o0 = other.transform.position;
			peer.Step(o0, Vector3.right, Vector3.zero);
			game.Until(() => other.transform.position.x > o0.x + 2f, what: "the other player's walk");
			Assert.Equal(1, other.GetComponent<PlayerCtrl>().Speed);
			peer.Step(other.transform.position, Vector3.zero, Vector3.forward);
			game.Until(() => Fight.Bullets(other) < 30, what: "the other player's shots");
			Assert.Equal(0, other.GetComponent<PlayerCtrl>().Speed);
		}
	}

	/// <summary>The attack joystick pushed straight at the other player (ahead to the right) fires the
	/// hero's gun at it; a hit on the other player goes to the server, which tells everyone the HP left, and the hit
	/// shows a damage number. With the split skill the shot splits where it hits.</summary>
	[Fact]
	public void ShotsHitTheOtherPlayerThroughTheServer()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, east: 4f, robots: false);
			GameObject other = Fight.Player((ulong)peer.Id);
			Assert.Equal("OtherPlayer", other.tag);
			game.Input(() => { Fight.Hero.GetComponent<SkillManager>().AddSkill(4); return true; });
			Func<bool> split = () => UnityEngine.Object.FindObjectsOfType<Bullet>().Any(b => b.m_fenlieInfo != null && Vector3.Distance(Fight.Flat(b.transform.position), Fight.Flat(other.transform.position)) < 3f);
			bool pieces = false;
			Fight.Hold(game, "UIFight(Clone)/AttackJoystick", Fight.AimAt(other.transform.position), 0.5f, () => pieces |= split());
			game.Until(() => pieces |= split(), 3, "split pieces at the hit");
			Assert.True(Fight.Bullets(Fight.Hero) < 30);
			JsonData hit = peer.Push(10023, game);
			Assert.Equal((long)Fight.Me, (long)(int)hit["caster_id"]);
			Assert.Equal(peer.Id, (long)(int)hit["target_id"]);
			Assert.Equal(1000 - (int)hit["hp_damage"], (int)hit["target_current_hp"]);
			game.Until(() => Fight.Hp(other) < 1000, what: "the other player's HP");
			Assert.StartsWith("伤害上报", game.Label("UIFight(Clone)/Test/DamageReq"));
			Assert.Contains("\"" + hit["hp_damage"] + "\"", game.Screen);
		}
	}

	/// <summary>The reload button fills the bar and then the magazine; between shots the magazine refills by one
	/// a second.</summary>
	[Fact]
	public void ReloadAndRefillTheMagazine()
	{
		using (var game = Start())
		{
			Fight.Enter(game, robots: false);
			GameObject hero = Fight.Hero;
			Fight.Hold(game, "UIFight(Clone)/AttackJoystick", new Vector2(0, 100), 0.5f);
			Assert.InRange(Fight.Bullets(hero), 1, 29);
			game.Click("UIFight(Clone)/BulletBtn");
			Assert.Equal("换弹中", game.Label("UIFight(Clone)/ChangeBulletTime"));
			game.Until(() => game.Find("UIFight(Clone)/ChangeBulletTime") == null, what: "the reload");
			Assert.Equal(30, Fight.Bullets(hero));
			Fight.Hold(game, "UIFight(Clone)/AttackJoystick", new Vector2(0, 100), 0.5f);
			int left = Fight.Bullets(hero);
			game.Wait(2.1f);
			Assert.Equal(left + 2, Fight.Bullets(hero));
		}
	}

	/// <summary>Alone, the hits on a robot are counted on the client (nothing goes to the
	/// server), a robot shot dead counts on the local scoreboard and comes back five seconds later at full HP, and
	/// the robots hunt the hero.</summary>
	[Fact]
	public void AloneTheFightIsLocal()
	{
		using (var game = Start())
		{
			Fight.Enter(game);
			GameObject hero = Fight.Hero, robot = GameObject.FindGameObjectsWithTag("RobotPlayer").OrderBy(r => Vector3.Distance(r.transform.position, hero.transform.position)).First();
			int max = Fight.Hp(robot), heroMax = Fight.Hp(hero);
			// The robot moves and shoots back, so each try walks within reach again.
			for (int i = 0; i < 5 && Fight.Hp(robot) >= max; i++)
			{
				Fight.WalkTo(game, () => robot.transform.position, 5f);
				Fight.ShootAt(game, () => robot, () => Fight.Hp(robot) < max, 300);
			}
			Assert.True(Fight.Hp(robot) < max, "the robot was not hit");
			Assert.Equal("", game.Label("UIFight(Clone)/Test/DamageReq"));
			bool hunted = false;
			Func<bool> hit = () => hunted |= Fight.Hp(hero) < heroMax;
			Func<GameObject> nearest = () => GameObject.FindGameObjectsWithTag("RobotPlayer").Where(r => r.GetComponent<PlayerCtrl>().Die == 0)
				.OrderBy(r => Vector3.Distance(r.transform.position, hero.transform.position)).First();
			Fight.ShootAt(game, nearest, () => { hit(); return game.Label("UIFight(Clone)/Paihangbang/Kill") == "1"; }, 6000);
			Assert.Equal("1", game.Label("UIFight(Clone)/Paihangbang/Kill"));
			Assert.Equal((10 + 2 * int.Parse(game.Label("UIFight(Clone)/Paihangbang/Help"))).ToString(), game.Label("UIFight(Clone)/Paihangbang/Self/Score"));
			// A robot shot dead, at 0 HP (the robots fell each other too, and the fall may show a frame later).
			GameObject dead = null;
			game.Until(() => (dead = GameObject.FindGameObjectsWithTag("RobotPlayer").FirstOrDefault(r => r.GetComponent<PlayerCtrl>().Die == 1 && Fight.Hp(r) == 0)) != null, 5, "the fallen robot");
			// The respawn stands it up and restores its HP half a second later: read it in that frame, before a shot lands.
			game.Until(() => dead.GetComponent<PlayerCtrl>().Die == 0 && Fight.Hp(dead) > 0, 10, "the robot's respawn");
			Assert.Equal(dead.GetComponent<PlayerAttribute>().GetFinalMaxHp(), Fight.Hp(dead));
			game.Until(hit, 300, "a robot's hit");
			Assert.Equal("", game.Label("UIFight(Clone)/Test/DamageNotify"));
		}
	}

	/// <summary>Alone, the clock turns red under a minute, warns at 30 s and counts the last five seconds;
	/// when it runs out (the robots have scored by then, as in any round) the round's result is built on the
	/// client.</summary>
	[Fact]
	public void TheClockRunsOutIntoTheResult()
	{
		using (var game = Start(45))
		{
			Fight.Enter(game);
			game.Wait(0.1f);
			Assert.True(game.Find("UIFight(Clone)/Time/Label").GetComponent<TweenColor>().enabled);
			game.Until(() => game.Find("UIFight(Clone)/Last30") != null, 600, "the last 30 seconds");
			game.Until(() => (game.Label("UIFight(Clone)/Paihangbang/Rank1/Score") ?? "") != "", 600, "a kill among the robots");
			game.Until(() => game.Find("UIFight(Clone)/Daojishi/Num") != null, 600, "the last seconds");
			Assert.StartsWith("daojishi-", game.Find("UIFight(Clone)/Daojishi/Num").GetComponent<UISprite>().spriteName);
			game.Until(() => UIRoomResult.HasInstance, 600, "the result");
			Assert.Null(game.Find("UIFight(Clone)"));
			Assert.Equal(10, game.Find("UIRoomResult(Clone)/ScoreContainer").transform.childCount);
			string name = GameKernel.Get<IDatacenter>().GetTheRoleData().m_strName;
			Assert.Equal("[fccf32]" + name + "[-]", game.Label("UIRoomResult(Clone)/ScoreResultElement/Name"));
			Assert.Equal("恭喜您在[05f5fe]新手场[-]比赛中荣获了", game.Label("UIRoomResult(Clone)/Content"));
			game.Wait(0.1f);
			Assert.Null(game.Find("UIZhezhao(Clone)"));
			game.NoErrors();
		}
	}

	/// <summary>The server's deadly hit kills the hero (the death clip hides it, the countdown runs, the
	/// scoreboard shows the killer), and five seconds later it comes back at full HP, shielded, as the others see.</summary>
	[Fact]
	public void TheHeroDiesAndComesBack()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, robots: false);
			GameObject hero = Fight.Hero;
			for (int i = 0; i < 4; i++) Assert.Equal(0, peer.Hit(Fight.Me, 300));
			game.Until(() => hero.GetComponent<PlayerCtrl>().Die == 1, what: "the death");
			Assert.Equal(0, Fight.Hp(hero));
			Assert.Equal("[00ff00]5[-]秒之后复活", game.Label("UIFight(Clone)/Reborn/Label"));
			JsonData death = peer.Push(10024, game);
			Assert.Equal((long)Fight.Me, (long)(int)death["user_id"]);
			Assert.Equal(peer.Id, (long)(int)death["kill_id"]);
			game.Wait(1f);
			Assert.Equal(Vector3.zero, hero.transform.localScale);
			Assert.False(hero.GetComponent<PlayerCtrl>().DC.enabled);
			Assert.Equal("对手", game.Label("UIFight(Clone)/Paihangbang/Rank1/Name"));
			Assert.Equal("10", game.Label("UIFight(Clone)/Paihangbang/Rank1/Score"));
			Assert.Equal("1", game.Label("UIFight(Clone)/Paihangbang/Die"));
			Assert.Equal(6, peer.Hit(Fight.Me, 300));
			game.Until(() => hero.GetComponent<PlayerCtrl>().Die == 0, what: "the respawn");
			Assert.Equal(1000, Fight.Hp(hero));
			Assert.Equal(Vector3.one, hero.transform.localScale);
			Assert.True(hero.GetComponent<PlayerCtrl>().IfWudi);
			Assert.Equal("无敌护盾", game.Label("UIFight(Clone)/BuffTip"));
			Assert.Equal((long)Fight.Me, (long)(int)peer.Push(10026, game)["user_id"]);
			Assert.Equal(0, peer.Hit(Fight.Me, 300));
		}
	}

	/// <summary>Picks up the nearest item box (the next one if another fighter takes it first), with the random
	/// draw set to give the item at `index` of the owned list; returns the button it fills (none were freed before).</summary>
	static int PickBox(Game game, int index)
	{
		int seed = Enumerable.Range(0, 1000).First(s => new System.Random(s).Next(0, 11) == index);
		int held = UIFight.Instance.m_skillBtn.Count(b => b.isLocked);
		// The robots draw random numbers too, so they wait while the seeded box is taken.
		GameObject[] robots = Fight.StopRobots();
		for (int tries = 0; UIFight.Instance.m_skillBtn.Count(b => b.isLocked) == held; tries++)
		{
			Assert.True(tries < 5, "no box was taken");
			game.Until(() => Fight.Nearest("baoxiang") != null, what: "an item box");
			GameObject box = Fight.Nearest("baoxiang");
			Fight.WalkTo(game, () => box != null ? box.transform.position : Fight.Hero.transform.position, 0.2f, 30f, () => UnityEngine.Random.InitState(seed));
		}
		foreach (GameObject r in robots) r.SetActive(true);
		return held;
	}

	/// <summary>Walking into an item box takes it and puts a random owned battle item on the first free
	/// button; an aimed item (the bomb) is thrown where its joystick points and blows up; a mine is laid at the
	/// hero's feet; used items free their buttons.</summary>
	[Fact]
	public void BattleItemsAreUsedFromTheirButtons()
	{
		using (var game = Start())
		{
			Fight.Enter(game);
			PickBox(game, 5);
			Assert.Equal("daoju-6", game.Find("UIFight(Clone)/Skill0/Icon").GetComponent<UISprite>().spriteName);
			Assert.NotNull(game.Find("UIFight(Clone)/Skill0/Joystick"));
			PickBox(game, 10);
			Assert.Null(game.Find("UIFight(Clone)/Skill1/Joystick"));
			Assert.Equal("daoju-11", game.Find("UIFight(Clone)/Skill1/Icon").GetComponent<UISprite>().spriteName);
			GameObject hero = Fight.Hero;
			Vector3 from = hero.transform.position;
			Fight.Hold(game, "UIFight(Clone)/Skill0/Joystick", new Vector2(0, 50), 0.2f);
			GameObject bomb = Fight.Nearest("grenade");
			Assert.NotNull(bomb);
			game.Until(() => bomb.transform.Find("Damage").gameObject.activeSelf, what: "the blast");
			Assert.InRange(Vector3.Distance(Fight.Flat(bomb.transform.position), Fight.Flat(from + new Vector3(0, 0, 10))), 0f, 1f);
			Assert.Equal("jineng-di", game.Find("UIFight(Clone)/Skill0/Icon").GetComponent<UISprite>().spriteName);
			game.Click("UIFight(Clone)/Skill1");
			Assert.Equal(Fight.Flat(hero.transform.position), Fight.Flat(Fight.Nearest("dilei").transform.position));
			Assert.Equal("jineng-di", game.Find("UIFight(Clone)/Skill1/Icon").GetComponent<UISprite>().spriteName);
		}
	}

	/// <summary>A medkit heals 30% of the hero's HP; the heal reaches the server with the HP report.</summary>
	[Fact]
	public void AMedkitHeals()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			// The robots would shoot the hero, so they wait from before the start.
			Fight.Enter(game, 1, peer, robots: false);
			Assert.Equal(0, peer.Hit(Fight.Me, 500));
			game.Until(() => Fight.Hp(Fight.Hero) == 500, what: "the hit");
			game.Until(() => Fight.Nearest("yiliaoxiang") != null, 30, "a medkit");
			GameObject kit = Fight.Nearest("yiliaoxiang");
			Vector3 at = kit.transform.position;
			// Another kit may come up where the hero stands, so the first heal is the one read.
			int healed = 0;
			Action seen = () => { if (healed == 0 && Fight.Hp(Fight.Hero) != 500) healed = Fight.Hp(Fight.Hero); };
			Fight.WalkTo(game, () => at, 0.2f, 30f, seen);
			game.Until(() => { seen(); return healed != 0; }, what: "the heal");
			Assert.Equal(800, healed);
			game.Wait(1.2f);
			JsonData hps = peer.Ask(10039, "{\"user_id\":" + peer.Id + ",\"room_id\":" + Fight.RoomId + ",\"player_hp_list\":[]}")["player_hp_list"];
			Assert.Contains(Enumerable.Range(0, hps.Count).Select(i => hps[i]), h => (long)(int)h["user_id"] == (long)Fight.Me && (int)h["user_hp"] == Fight.Hp(Fight.Hero));
		}
	}

	/// <summary>Exp orbs level the hero up; the level-up rolls three of its talents, and the one picked is added
	/// and told to the other players; the level stops at the level table's last, 45.</summary>
	[Fact]
	public void ExpOrbsLevelTheHeroUp()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, robots: false);
			while (game.Label("UIFight(Clone)/Level/Label") == "lv.1")
			{
				game.Until(() => Fight.Nearest("jingyanqiu") != null, what: "an exp orb");
				Vector3 at = Fight.Nearest("jingyanqiu").transform.position;
				Fight.WalkTo(game, () => at, 0.2f, 30f);
				game.Wait(0.3f);
			}
			Assert.Equal("lv.2", game.Label("UIFight(Clone)/Level/Label"));
			game.Until(() => game.Find("UIFight(Clone)/RoleItem/Name2") != null && game.Label("UIFight(Clone)/RoleItem/Name2") != "", what: "the skill roll");
			string name = game.Label("UIFight(Clone)/RoleItem/Name0");
			game.Click("UIFight(Clone)/RoleItem/Sprite0");
			Assert.Null(game.Find("UIFight(Clone)/RoleItem"));
			Assert.StartsWith(name + ":", game.Label("UIFight(Clone)/SkillTip"));
			JsonData skill;
			do skill = peer.Push(10038, game); while ((long)(int)skill["user_id"] != (long)Fight.Me);
			game.Input(() => { for (int i = 0; i < 3000; i++) Fight.Hero.GetComponent<SkillManager>().AddExp(); return true; });
			Assert.Equal("lv.45", game.Label("UIFight(Clone)/Level/Label"));
		}
	}

	/// <summary>A buff item speeds the hero up and shows in the buff row; hits that stun stop it, hits that
	/// confuse turn its joystick around, hits that blind cover its screen for a while.</summary>
	[Fact]
	public void BuffsAndDebuffsChangeTheHero()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, robots: false);
			GameObject hero = Fight.Hero;
			Assert.Equal(0, peer.Hit(Fight.Me, 10, "if_stun"));
			game.Until(() => game.Find("UIFight(Clone)/BuffContainer/BuffElement(Clone)") != null, what: "the stun");
			Vector3 p0 = hero.transform.position;
			Fight.Hold(game, "UIFight(Clone)/MoveJoystick", new Vector2(100, 0), 0.5f);
			Assert.Equal(p0, hero.transform.position);
			game.Until(() => !(bool)hero.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.DEBUFF_STUN), what: "the stun's end");
			Assert.Equal(0, peer.Hit(Fight.Me, 10, "if_confuse"));
			game.Until(() => hero.GetComponent<PlayerCtrl>().IfConfuse, what: "the confusion");
			p0 = hero.transform.position;
			Fight.Hold(game, "UIFight(Clone)/MoveJoystick", new Vector2(100, 0), 0.5f);
			Assert.True(hero.transform.position.x < p0.x - 1f);
			game.Until(() => !hero.GetComponent<PlayerCtrl>().IfConfuse, what: "the confusion's end");
			Assert.Equal(0, peer.Hit(Fight.Me, 10, "if_blind"));
			game.Until(() => LobbyTests.Shown(game, "UIFight(Clone)/Blind"), what: "the blinding");
			game.Until(() => !LobbyTests.Shown(game, "UIFight(Clone)/Blind"), what: "the blinding's end");
			// The confused walk may have taken a box before.
			game.Click("UIFight(Clone)/Skill" + PickBox(game, 0));
			Assert.Equal("疾风药剂", game.Label("UIFight(Clone)/BuffTip"));
			Assert.Equal(0.2f, (float)hero.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.BUFF_MOVE_SPEED_ADD), 3);
			Assert.Contains("BuffElement(Clone) [daoju-1]", game.Screen);
			JsonData buff;
			do buff = peer.Push(10032, game); while ((int)buff["buff_id"] != 1 || (long)(int)buff["user_id"] != (long)Fight.Me);
		}
	}

	/// <summary>The server ends the match with everyone's placing and the award of the own (its gold
	/// is added), and the return button leads back to the lobby.</summary>
	[Fact]
	public void TheServerResultLeadsBackToTheLobby()
	{
		using (var game = Start(8))
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer, robots: false);
			long gold = GameKernel.Get<IDatacenter>().GetTheRoleData().gold;
			ulong robot = GameKernel.Get<IBattlesys>().GetPlayerCenter().m_mapRobot.Keys.First();
			game.Wait(1.5f);
			Assert.Equal(0, peer.Hit(robot, 5000));
			game.Until(() => UIRoomResult.HasInstance, 120, "the result");
			Assert.Equal(10, game.Find("UIRoomResult(Clone)/ScoreContainer").transform.childCount);
			Assert.Equal("对手", game.Label("UIRoomResult(Clone)/ScoreContainer/ScoreResultElement(Clone)/Name"));
			JsonData theirs = peer.Push(10018, game), rows = theirs["result_list"];
			Assert.Equal(200, (int)theirs["awardList"][0]["m_awardNum"]);
			int ranking = Enumerable.Range(0, rows.Count).First(i => (long)(int)rows[i]["uid"] == (long)Fight.Me) + 1;
			Assert.Equal(ranking.ToString(), game.Label("UIRoomResult(Clone)/Ranking"));
			int award = ranking == 2 ? 150 : ranking == 3 ? 100 : 50;
			Assert.Equal(award.ToString(), game.Label("UIRoomResult(Clone)/Award/Gold/Num"));
			game.Click("UIRoomResult(Clone)/ReturnBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", what: "the lobby");
			Assert.Equal(gold + award, GameKernel.Get<IDatacenter>().GetTheRoleData().gold);
			Assert.Equal(0, GameKernel.Get<IBattlesys>().getCurRoomId());
		}
	}

	/// <summary>The quit button leaves the room for the lobby; the next match starts afresh (the other player's
	/// skill is added once, not once per battle played).</summary>
	[Fact]
	public void QuittingLeavesForTheLobbyAndTheNextMatchStartsAfresh()
	{
		using (var game = Start())
		using (var peer = new SocialPeer(game.Port, "对手"))
		{
			Fight.Enter(game, 1, peer);
			game.Click("UIFight(Clone)/QuitBtn");
			game.Until(() => UIMainMenu.HasInstance && Application.loadedLevelName == "MainMenu_Scene", what: "the lobby");
			Assert.Equal(0, (int)peer.Call(10017, "{\"user_id\":" + peer.Id + "}")["errno"]);
			game.Click("UIMainMenu(Clone)/RoomContainer/jingdianmoshi");
			game.Until(() => game.Find("MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn") != null, what: "the rooms");
			game.Click("MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn");
			peer.Ask(10010, "{\"user_id\":" + peer.Id + ",\"game_type\":1,\"game_sub_type\":1}");
			game.Until(() => Fight.Hero != null && UIFight.HasInstance, 30, "the second battle");
			peer.Join(game);
			peer.Ready(Fight.Hero.transform.position + new Vector3(0, 0, 6));
			game.Until(() => UIFight.Instance.GameBegin, what: "the second start");
			peer.Begin(game);
			peer.Ask(10037, "{\"user_id\":" + peer.Id + ",\"room_id\":" + Fight.RoomId + ",\"skill_id\":10}");
			GameObject other = Fight.Player((ulong)peer.Id);
			game.Until(() => other.GetComponent<SkillManager>().SkillInfoMap.ContainsKey(10), what: "the other player's skill");
			game.Wait(0.5f);
			Assert.Equal(1, other.GetComponent<SkillManager>().SkillInfoMap[10]);
		}
	}

	/// <summary>A cut link comes back by itself and the room goes on: the hits keep coming from the server; when
	/// the link is down as the match ends, the client asks for the result once it is back.</summary>
	[Fact]
	public void TheRoomSurvivesACutLink()
	{
		using (var game = Start(12))
		{
			global::Debug.enable = true;
			Fight.Enter(game, 3);
			var web = new System.Net.WebClient();
			web.DownloadString("http://127.0.0.1:" + game.Port + "/drop");
			string seen = game.Label("UIFight(Clone)/Test/DamageNotify");
			game.Until(() => game.Label("UIFight(Clone)/Test/DamageNotify") != seen, what: "hits after the cut");
			game.Until(() => game.Label("UIFight(Clone)/Time/Label") == "00:03", 120, "the last seconds");
			web.DownloadString("http://127.0.0.1:" + game.Port + "/drop?seconds=6");
			game.Until(() => UIZhezhao.HasInstance, 120, "the end of the clock");
			Assert.False(UIRoomResult.HasInstance);
			game.Until(() => UIRoomResult.HasInstance, 120, "the result");
			global::Debug.enable = false;
			Assert.Contains("Error: 收到重连回报", Engine.Log);
			Assert.Equal(10, game.Find("UIRoomResult(Clone)/ScoreContainer").transform.childCount);
		}
	}

}
