// The battle tests' moves: into a random room from the lobby, the hero's joysticks and walks, and a second player
// (SocialPeer, a plain client) in the same room that readies, moves and hits through the server.
using System;
using System.Collections.Generic;
using System.Linq;
using EVBEZA;
using JALTEVIO.Framework;
using LitJson;
using SocketIO;
using UnityEngine;
using Xunit;

public static class Fight
{
	public static GameObject Hero { get { return GameKernel.Get<IBattlesys>().GetHero(); } }
	public static ulong Me { get { return GameKernel.Get<IDatacenter>().GetTheRoleData().UID; } }
	public static int RoomId { get { return GameKernel.Get<IBattlesys>().getCurRoomId(); } }
	public static int Hp(GameObject go) { return (int)go.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.HP_CURRENT); }
	public static int Bullets(GameObject go) { return (int)go.GetComponent<PlayerAttribute>().GetAttributeValue(ROLE_ATTR_TYPE.Bullet_CURRENT); }
	public static GameObject Player(ulong uid) { return GameKernel.Get<IBattlesys>().GetPlayerCenter().m_mapPlayer[uid]; }
	public static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	/// <summary>Logs in, closes the first entry's pop-ups (once read) and starts a match in the game type's first room
	/// from the lobby (1 classic, 3 competition); a peer joins the same room and, if `ready`, stands 6 units north
	/// and `east` units east of the hero; without `robots` the robots wait (their shots would change exact outcomes).
	/// Returns once the match has begun (or, with `begin` false, once the battle scene is up).</summary>
	public static void Enter(Game game, int type = 1, SocialPeer peer = null, bool begin = true, bool ready = true, float east = 0f, bool robots = true)
	{
		game.Login();
		foreach (string popup in new[] { "UIshouchong(Clone)", "ZhuanpanPanel(Clone)", "SevenDayPanel(Clone)" })
		{
			game.Until(() => game.Find(popup) != null, what: popup);
			game.Wait(1f);
			game.Click(popup + "/CloseBtn");
		}
		game.Click("UIMainMenu(Clone)/RoomContainer/" + (type == 3 ? "jingjimoshi" : type == 2 ? "jinbichang" : "jingdianmoshi"));
		game.Until(() => game.Find("MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn") != null, what: "the rooms");
		game.Click("MatchContainer/RoomPanel/RoomGrid/0/ReturnBtn");
		if (peer != null) peer.Ask(10010, "{\"user_id\":" + peer.Id + ",\"game_type\":" + type + ",\"game_sub_type\":1}");
		game.Until(() => Hero != null && UIFight.HasInstance, 30, "the battle scene");
		if (!robots) StopRobots();
		if (peer != null)
		{
			peer.Join(game);
			if (ready) peer.Ready(Hero.transform.position + new Vector3(east, 0, 6));
		}
		if (!begin) return;
		game.Until(() => UIFight.Instance.GameBegin, 30, "the start");
		if (peer != null) peer.Begin(game);
	}

	/// <summary>Holds the joystick at PATH pushed `finger` pixels for the frames, calling `each` every frame.</summary>
	public static void Hold(Game game, string path, Vector2 finger, float seconds, Func<bool> until = null)
	{
		Assert.True(game.Input(() => UICamera.Press(game.Find(path))), "no joystick at " + path);
		game.Input(() => UICamera.Drag(finger));
		for (float t = 0; t < seconds && (until == null || !until()); t += 1f / 30) game.Input(() => true);
		game.Input(() => UICamera.Release());
	}

	/// <summary>Steers the hero with the move joystick until it stands within `near` of the target (which may move).</summary>
	public static void WalkTo(Game game, Func<Vector3> target, float near = 0.5f, float seconds = 20f, Action each = null)
	{
		Vector2 finger = Vector2.zero;
		Assert.True(game.Input(() => UICamera.Press(game.Find("UIFight(Clone)/MoveJoystick"))));
		for (float t = 0; t < seconds; t += 1f / 30)
		{
			Vector3 d = Flat(target() - Hero.transform.position);
			if (d.magnitude <= near) break;
			Vector2 want = new Vector2(d.x, d.z).normalized * 100f;
			Vector2 delta = want - finger;
			finger = want;
			game.Input(() => { if (each != null) each(); return UICamera.Drag(delta); });
		}
		game.Input(() => UICamera.Release());
	}

	/// <summary>Holds the attack joystick aimed at the target (which may change) for at most `frames` frames, until
	/// the condition holds.</summary>
	public static void ShootAt(Game game, Func<GameObject> target, Func<bool> until, int frames)
	{
		Vector2 finger = Vector2.zero;
		game.Input(() => UICamera.Press(game.Find("UIFight(Clone)/AttackJoystick")));
		for (int i = 0; i < frames && !until(); i++)
		{
			Vector2 want = AimAt(target().transform.position), delta = want - finger;
			finger = want;
			game.Input(() => UICamera.Drag(delta));
		}
		game.Input(() => UICamera.Release());
	}

	/// <summary>The robots wait (inactive), where their shots would change exact outcomes; returns those stopped.</summary>
	public static GameObject[] StopRobots()
	{
		GameObject[] robots = GameObject.FindGameObjectsWithTag("RobotPlayer");
		foreach (GameObject r in robots) r.SetActive(false);
		return robots;
	}

	/// <summary>The direction to push the attack joystick straight at the target.</summary>
	public static Vector2 AimAt(Vector3 target)
	{
		Vector3 d = Flat(target - Hero.transform.position);
		return new Vector2(d.x, d.z).normalized * 100f;
	}

	/// <summary>The nearest active copy of a fight prefab that is in play (not parked by the effect pool).</summary>
	public static GameObject Nearest(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.Where(g => g.name == name + "(Clone)" && g.transform.localScale != Vector3.zero && g.transform.position.y > -100)
			.OrderBy(g => Vector3.Distance(g.transform.position, Hero.transform.position)).FirstOrDefault();
	}

	// ---- the second player ----

	// Each peer's own robots (a peer that joined no match found has none).
	static readonly Dictionary<SocialPeer, long[]> s_PeerRobots = new Dictionary<SocialPeer, long[]>();
	static long[] Robots(SocialPeer peer) { long[] r; return s_PeerRobots.TryGetValue(peer, out r) ? r : new long[0]; }

	/// <summary>The peer takes the match found: the game's room, with the robots its client plays.</summary>
	public static void Join(this SocialPeer peer, Game game)
	{
		JsonData found = peer.Push(10011, game), robots = found["robot_list"];
		Assert.Equal(RoomId, (int)found["room_id"]);
		s_PeerRobots[peer] = Enumerable.Range(0, robots.Count).Select(i => long.Parse(robots[i]["uid"].ToString())).ToArray();
	}

	/// <summary>The peer and its robots (standing in a row 10 units east) are on the map.</summary>
	public static void Ready(this SocialPeer peer, Vector3 at)
	{
		long[] robots = Robots(peer);
		for (int i = -1; i < robots.Length; i++)
			peer.Ask(10012, "{\"user_id\":" + (i < 0 ? peer.Id : robots[i]) + ",\"room_id\":" + RoomId + ",\"position\":" + Pos(i < 0 ? at : at + new Vector3(10, 0, 2 * i)) + "}");
	}

	/// <summary>Once the server has started the match, the peer reports its own and its robots' HP.</summary>
	public static void Begin(this SocialPeer peer, Game game)
	{
		peer.Push(10016, game);
		peer.Hp(1000);
	}

	public static void Hp(this SocialPeer peer, int hp)
	{
		string list = string.Join(",", new[] { peer.Id }.Concat(Robots(peer)).Select(id => "{\"user_id\":" + id + ",\"user_hp\":" + hp + "}").ToArray());
		peer.Ask(10039, "{\"user_id\":" + peer.Id + ",\"room_id\":" + RoomId + ",\"player_hp_list\":[" + list + "]}");
	}

	/// <summary>The peer's client reports one recorded step: where it stands, where it walks and shoots.</summary>
	public static void Step(this SocialPeer peer, Vector3 at, Vector3 move, Vector3 aim)
	{
		peer.Ask(10020, "{\"user_id\":" + peer.Id + ",\"room_id\":" + RoomId + ",\"m_outTimeStamp\":" + Time.realtimeSinceStartup.ToString("0.0###") + ",\"OperData\":[{\"m_animatorData\":{\"Speed\":"
			+ (move == Vector3.zero ? 0 : 1) + ",\"AtkType\":" + (aim == Vector3.zero ? 0 : 1) + ",\"Die\":0},\"m_Itemdata\":{\"m_ItemType\":0,\"m_Dirx\":0.0,\"m_Diry\":0.0,\"m_Dirz\":0.0,\"m_Posx\":0.0,\"m_Posy\":0.0,\"m_Posz\":0.0},"
			+ V("m_Dir", aim) + "," + V("m_Pos", at) + "," + V("m_MoveDir", move) + ",\"m_fTimesStamp\":0.0}]}");
	}

	/// <summary>The peer hits a fighter for `damage` with the given status flags (if_ice, if_stun ...); returns errno.</summary>
	public static int Hit(this SocialPeer peer, ulong target, int damage, params string[] flags)
	{
		string f = string.Join(",", new[] { "if_crit", "if_fly_back", "if_burn", "if_ice", "if_blind", "if_stun", "if_confuse" }.Select(k => "\"" + k + "\":" + (flags.Contains(k) ? "true" : "false")).ToArray());
		return (int)peer.Call(10022, "{\"caster_id\":" + peer.Id + ",\"target_id\":" + target + ",\"room_id\":" + RoomId + ",\"hp_damage\":" + damage + "," + f + ",\"caster_bullet_num\":10}")["errno"];
	}

	static string Pos(Vector3 v) { return "{\"x\":" + D(v.x) + ",\"y\":" + D(v.y) + ",\"z\":" + D(v.z) + "}"; }
	static string V(string name, Vector3 v) { return "\"" + name + "x\":" + D(v.x) + ",\"" + name + "y\":" + D(v.y) + ",\"" + name + "z\":" + D(v.z); }
	static string D(float f) { return f.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture); }
}
