// Ranking (paiwei) area: the season award info REQ_RANKING_AWARD_INFO (15101, read by src/RankingPrePanel.cs), the
// matchmaking of a team after its start notice (15103, SocialTeams.Begin calls Match): teams that start within
// MatchWait seconds share a room, the first in camp 1, the second in camp 2, robots filling both camps to five
// (Battle.Open pushes the room, 15104); and the tier change after a ranking game (15100 NOTIFY_RANKING_CHANGE, read
// by src/ShopSystem.cs and FashionSystem.cs). A win adds a star (rankinglevel), past RankingConfig.MaxLevel the next
// tier begins at one star; a loss takes one away, below one the tier before ends at its MaxLevel (tier 1 stays at
// one); a draw keeps it. Every tenth ranking game of a season is awarded: the award info lists the award of the
// player's tier (gold 500 and diamond 10 a tier) and the games played toward it (cur_schedule, 0..9).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int NOTIFY_RANKING_CHANGE = 15100, REQ_RANKING_AWARD_INFO = 15101;
	}

	public partial class Account
	{
		/// <summary>Ranking games played this season.</summary>
		public int rankingGames;
	}

	public static class Ranking
	{
		public const double MatchWait = 2;
		static readonly List<Dictionary<string, string>> s_Tiers = SocialFashion.Rows("RankingConfig");
		static readonly List<Team> s_Waiting = new List<Team>();

		static int MaxLevel(int tier)
		{
			return int.Parse(s_Tiers.Find(r => r["RankingType"] == tier.ToString())["MaxLevel"]);
		}

		/// <summary>The season award of a tier.</summary>
		public static List<Award> SeasonAward(int tier)
		{
			return new List<Award> { new Award(1, 500 * tier), new Award(2, 10 * tier) };
		}

		[Request(Codes.REQ_RANKING_AWARD_INFO)]
		static Reply AwardInfo(Session s, JsonData data)
		{
			Account a = Lobby.Me(s);
			var j = new JsonData();
			j["award_list"] = Server.ToJson(SeasonAward(a.rankinfo.rankingType));
			j["cur_schedule"] = a.rankingGames % 10;
			return Server.Ok(j);
		}

		/// <summary>Queues a team that has been told its matchmaking began; the room opens MatchWait seconds after
		/// the first team waits, with the next team waiting by then as the other camp.</summary>
		public static void Match(Team t)
		{
			if (s_Waiting.Contains(t)) throw new Refusal(5, "already waiting");
			if (t.members.Any(a => a.room != null && !a.room.ended)) throw new Refusal(4, "already in a room");
			s_Waiting.Add(t);
			if (s_Waiting.Count > 1) return;
			Server.After(MatchWait, () =>
			{
				List<Team> teams = s_Waiting.Take(2).ToList();
				s_Waiting.RemoveAll(teams.Contains);
				var humans = new List<Account>();
				var camps = new List<int>();
				for (int i = 0; i < teams.Count; i++)
				{
					foreach (Account a in teams[i].members.Where(m => m.Link != null))
					{
						humans.Add(a);
						camps.Add(i + 1);
					}
				}
				if (humans.Count > 0) Battle.Open(humans, 3, 0, true, camps);
			});
		}

		/// <summary>After a ranking game: the human's stars and tier move by its camp's result, and it is told.</summary>
		public static void Done(Room room, Account a)
		{
			Fighter me = room.fighters.Find(f => f.owner == a && !f.robot);
			int mine = room.fighters.Where(f => f.campId == me.campId).Sum(f => f.score);
			int theirs = room.fighters.Where(f => f.campId != me.campId).Sum(f => f.score);
			a.rankingGames++;
			Account.Rank r = a.rankinfo;
			if (mine > theirs && ++r.rankinglevel > MaxLevel(r.rankingType) && r.rankingType < s_Tiers.Count)
			{
				r.rankingType++;
				r.rankinglevel = 1;
			}
			else if (mine > theirs) r.rankinglevel = Math.Min(r.rankinglevel, MaxLevel(r.rankingType));
			else if (mine < theirs && --r.rankinglevel < 1)
			{
				if (r.rankingType > 1) r.rankinglevel = MaxLevel(--r.rankingType);
				else r.rankinglevel = 1;
			}
			if (a.rankingGames % 10 == 0) Lobby.Give(a, SeasonAward(r.rankingType));
			Server.Push(a, Codes.NOTIFY_RANKING_CHANGE, Lobby.With("new_rankinfo", r));
		}
	}
}
