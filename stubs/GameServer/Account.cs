// One player's state, kept in memory while the server runs. A partial class: each area adds its own fields, with
// their starting values, in its own file. The nested records are written to the client as they are, so their
// field names are the client's JSON keys (src/ServerData.cs).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Account
	{
		public const long StartGold = 1000;
		public const long StartDiamond = 100;

		public long id;
		/// <summary>The login's "account" text (device id, WeChat openid or the debug label).</summary>
		public string account;
		public string name;
		public long gold = StartGold;
		public long diamond = StartDiamond;
		public long zuanshi;
		public long yuanbao;
		public int cur_role = 1;
		public int head_icon_id = 1;
		public bool if_bind_wx;
		/// <summary>True until the first login has been answered.</summary>
		public bool if_new_comer = true;
		public Rank rankinfo = new Rank { rankingType = 1, rankinglevel = 1 };
		public List<Role> roles = new List<Role> { new Role { id = 1, level = 1 } };
		/// <summary>The default battle items: ids 1 to 11 at level 1, as the client's DefaultBattleItemList.</summary>
		public List<Item> items = Enumerable.Range(1, 11).Select(i => new Item { id = i, level = 1 }).ToList();
		public List<RoleTalents> talents = Lobby.StartTalents();
		public List<Fashion> fashions = new List<Fashion>();
		/// <summary>The link the account is logged in on, or null while offline.</summary>
		public Session Link;

		public class Role
		{
			public int id;
			public long level;
		}

		public class Item
		{
			public long id;
			public long level;
		}

		public class Talent
		{
			public int TalentId;
			public bool IfUnlock;
			public bool IfEquipe;
			public int pieceNum;
		}

		public class RoleTalents
		{
			public int RoleId;
			public int RoleLevel;
			public int TalenPoint;
			public List<Talent> TalentList = new List<Talent>();
		}

		public class Fashion
		{
			public int fashionId;
			public int fashionStatus;
			public int LastTime;
		}

		public class Rank
		{
			public int rankingType;
			public int rankinglevel;
		}
	}
}
