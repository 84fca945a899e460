// Social area, ranked teams (16500-16511, and 15102 up to the matchmaking notice 15103), read by
// src/FriendSystem.cs, TeamContainer and TeamInvitePanel. A team holds up to five members; its first member leads.
// An invitation is remembered until it is answered; accepting (if_agree 0) lets the invited player join.
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_BUILD_NEW_TEAM = 16500, REQ_INVITE_TEAM_MEMBER = 16501, REQ_INVITE_TEAM_ALL = 16502;
		public const int REQ_REFRESH_TUIJIAN_TEAM_MEMBER = 16503, NOTIFY_REFUSE_TEAM = 16504, NOTIFY_NEW_TEAM_MEMBER = 16505;
		public const int NOTIFY_TEAM_MEMBER_LEAVE = 16506, NOTIFY_TEAM_INVITE = 16507, REQ_TEAM_INVATION_APPLY = 16508;
		public const int REQ_JOIN_TEAM = 16509, REQ_LEAVE_TEAM = 16510, NOTIFY_NEW_TEAM_LEADER = 16511;
		public const int REQ_BEGIN_RANKING_GAME = 15102, NOTIFY_START_RANKING_MATCH = 15103;
	}

	public partial class Account
	{
		public Team team;
		/// <summary>Set by refusing with the toggle on (if_agree 2): no more team invitations.</summary>
		public bool refuseTeamInvites;
	}

	public class Team
	{
		public const int Size = 5;
		public int id;
		public List<Account> members = new List<Account>();
		/// <summary>Invited player id → who invited them; accepted invitations move to `accepted`.</summary>
		public Dictionary<long, Account> invited = new Dictionary<long, Account>();
		public HashSet<long> accepted = new HashSet<long>();

		public Account Leader { get { return members[0]; } }
	}

	public static class SocialTeams
	{
		public static readonly Dictionary<int, Team> Teams = new Dictionary<int, Team>();
		static int s_NextTeam;

		/// <summary>Online players in no team, other than `me` and its friends, in a new order each time.</summary>
		static IEnumerable<Account> Free(Account me)
		{
			var rnd = new System.Random();
			return Server.Players.Values.Where(a => a != me && a.Link != null && a.team == null && !me.friendIds.Contains(a.id)).OrderBy(a => rnd.Next()).Take(5);
		}

		static IEnumerable<Account> FreeFriends(Account me)
		{
			return SocialFriends.Friends(me).Where(a => a.Link != null && a.team == null);
		}

		static Team Mine(Account me, JsonData data)
		{
			Team t;
			if (!Teams.TryGetValue(Server.Int(data, "team_id"), out t) || !t.members.Contains(me)) throw new Refusal(1, "您不在该队伍中");
			return t;
		}

		static JsonData Lists(Account me)
		{
			var j = new JsonData();
			j["tuijian_team_member_list"] = SocialFriends.List(Free(me));
			j["friend_team_list"] = SocialFriends.List(FreeFriends(me));
			return j;
		}

		/// <summary>Takes the account out of its team: the others hear of it, and of a new leader when it led.</summary>
		public static void Leave(Account me)
		{
			Team t = me.team;
			if (t == null) return;
			bool led = t.Leader == me;
			t.members.Remove(me);
			me.team = null;
			if (t.members.Count == 0)
			{
				Teams.Remove(t.id);
				return;
			}
			var left = new JsonData();
			left["user_id"] = me.id;
			var leader = new JsonData();
			leader["team_new_leader_id"] = t.Leader.id;
			foreach (Account a in t.members)
			{
				Server.Push(a, Codes.NOTIFY_TEAM_MEMBER_LEAVE, left);
				if (led) Server.Push(a, Codes.NOTIFY_NEW_TEAM_LEADER, leader);
			}
		}

		/// <summary>A new team led by the caller (who leaves any team it was in).</summary>
		[Request(Codes.REQ_BUILD_NEW_TEAM)]
		static Reply Build(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Leave(me);
			var t = new Team { id = ++s_NextTeam };
			t.members.Add(me);
			me.team = t;
			Teams[t.id] = t;
			JsonData reply = Lists(me);
			reply["team_id"] = t.id;
			return Server.Ok(reply);
		}

		static void Invite(Account me, Team t, Account a)
		{
			t.invited[a.id] = me;
			var push = new JsonData();
			push["inviter_info"] = me.Info();
			push["team_id"] = t.id;
			push["team_target"] = "排位赛";
			Server.Push(a, Codes.NOTIFY_TEAM_INVITE, push);
		}

		[Request(Codes.REQ_INVITE_TEAM_MEMBER)]
		static Reply InviteOne(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Team t = Mine(me, data);
			Account a = SocialFriends.Player(Server.Long(data, "invited_id"));
			if (t.members.Count >= Team.Size) throw new Refusal(1, "队伍已满");
			if (a.Link == null) throw new Refusal(1, "对方不在线");
			if (a.team != null) throw new Refusal(1, "对方已在队伍中");
			if (a.refuseTeamInvites) throw new Refusal(1, "对方拒绝接受组队邀请");
			Invite(me, t, a);
			return Server.Ok();
		}

		/// <summary>Invites every online player in no team who takes invitations.</summary>
		[Request(Codes.REQ_INVITE_TEAM_ALL)]
		static Reply InviteAll(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Team t = Mine(me, data);
			if (t.members.Count >= Team.Size) throw new Refusal(1, "队伍已满");
			foreach (Account a in Server.Players.Values.Where(a => a != me && a.Link != null && a.team == null && !a.refuseTeamInvites).ToArray()) Invite(me, t, a);
			return Server.Ok();
		}

		[Request(Codes.REQ_REFRESH_TUIJIAN_TEAM_MEMBER)]
		static Reply Refresh(Session s, JsonData data)
		{
			var j = new JsonData();
			j["tuijian_team_member_list"] = SocialFriends.List(Free(SocialFriends.Me(s)));
			return Server.Ok(j);
		}

		/// <summary>if_agree 0 accepts (the join follows), 1 refuses, 2 refuses and turns invitations off.</summary>
		[Request(Codes.REQ_TEAM_INVATION_APPLY)]
		static Reply Answer(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			int agree = Server.Int(data, "if_agree");
			if (agree < 0 || agree > 2) throw new Refusal(400, "bad if_agree");
			Team t;
			Account inviter;
			if (!Teams.TryGetValue(Server.Int(data, "team_id"), out t)) throw new Refusal(1, "队伍已解散");
			if (!t.invited.TryGetValue(me.id, out inviter)) throw new Refusal(1, "没有该队伍的邀请");
			t.invited.Remove(me.id);
			if (agree == 0)
			{
				if (t.members.Count >= Team.Size) throw new Refusal(1, "队伍已满");
				t.accepted.Add(me.id);
				return Server.Ok();
			}
			me.refuseTeamInvites |= agree == 2;
			var push = new JsonData();
			push["refuse_name"] = me.name;
			Server.Push(inviter, Codes.NOTIFY_REFUSE_TEAM, push);
			return Server.Ok();
		}

		[Request(Codes.REQ_JOIN_TEAM)]
		static Reply Join(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Team t;
			if (!Teams.TryGetValue(Server.Int(data, "team_id"), out t)) throw new Refusal(1, "队伍已解散");
			if (!t.accepted.Remove(me.id)) throw new Refusal(1, "没有该队伍的邀请");
			if (t.members.Count >= Team.Size) throw new Refusal(1, "队伍已满");
			Leave(me);
			var push = new JsonData();
			push["new_team_member"] = me.Info();
			foreach (Account a in t.members) Server.Push(a, Codes.NOTIFY_NEW_TEAM_MEMBER, push);
			t.members.Add(me);
			me.team = t;
			JsonData reply = Lists(me);
			reply["team_leader_id"] = t.Leader.id;
			reply["team_member_list"] = SocialFriends.List(t.members);
			return Server.Ok(reply);
		}

		[Request(Codes.REQ_LEAVE_TEAM)]
		static Reply LeaveTeam(Session s, JsonData data)
		{
			Leave(Mine(SocialFriends.Me(s), data).members.Find(a => a == s.Account));
			return Server.Ok();
		}

		/// <summary>The leader starts ranked matchmaking: every member gets the matchmaking notice.</summary>
		[Request(Codes.REQ_BEGIN_RANKING_GAME)]
		static Reply Begin(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Team t = Mine(me, data);
			if (t.Leader != me) throw new Refusal(1, "只有队长可以开始游戏");
			Ranking.Match(t);
			foreach (Account a in t.members) Server.Push(a, Codes.NOTIFY_START_RANKING_MATCH, new JsonData());
			return Server.Ok();
		}
	}
}
