// Social area, fashion (12200-12202), read by src/FashionContainer.cs. Every item of the FashionConfig table is
// listed to each account from its start (status 1 not owned, 3 owned, 2 worn; LastTime in seconds, -1 for ever),
// as the client lists only the items the login's fashion_list names. Prices are the table's, in gold; one item of
// a type is worn at a time, but props (type 4) side by side. Buying an item for ever is announced in world chat.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int REQ_BUY_FASHION = 12200, REQ_EQUIPE_FASHION = 12201, REQ_UNEQUIPE_FASHION = 12202;
	}

	public partial class Account
	{
		public Account()
		{
			fashions = SocialFashion.Items.Select(c => new Fashion { fashionId = c.Id, fashionStatus = 1 }).ToList();
		}
	}

	public static class SocialFashion
	{
		public class Item
		{
			public int Id, Type;
			public string Name;
			public int[] Prices;
		}

		public static readonly List<Item> Items = Rows("FashionConfig").Select(r => new Item
		{
			Id = int.Parse(r["ID"]), Type = int.Parse(r["Type"]), Name = r["Name"],
			Prices = new[] { int.Parse(r["price_7"]), int.Parse(r["price_30"]), int.Parse(r["price_forever"]) },
		}).ToList();

		/// <summary>The rows of a table in data/bindata/tables.txt (found above the program's folder), by column name.</summary>
		public static List<Dictionary<string, string>> Rows(string table)
		{
			string dir = System.AppDomain.CurrentDomain.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "data/bindata/tables.txt"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			if (dir == null) throw new FileNotFoundException("data/bindata/tables.txt");
			var rows = new List<Dictionary<string, string>>();
			string[] columns = null;
			bool inside = false;
			foreach (string line in File.ReadAllLines(Path.Combine(dir, "data/bindata/tables.txt")))
			{
				if (line.StartsWith("==")) { inside = line.Substring(2).Trim() == table; columns = null; continue; }
				if (!inside || line.Trim().Length == 0 || line.StartsWith("#")) continue;
				string[] cells = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToArray();
				if (columns == null) columns = cells;
				else rows.Add(columns.Zip(cells, (c, v) => new { c, v }).ToDictionary(p => p.c, p => p.v));
			}
			return rows;
		}

		static Account.Fashion Owned(Account me, int id, bool owned = true)
		{
			Account.Fashion f = me.fashions.Find(x => x.fashionId == id);
			if (f == null) throw new Refusal(400, "没有该时装");
			if (owned && f.fashionStatus == 1) throw new Refusal(1, "尚未拥有该时装");
			return f;
		}

		static Item Config(int id) { return Items.Find(c => c.Id == id); }

		/// <summary>buy_type 1: 7 days, 2: 30 days, 3: for ever; days add to the time left.</summary>
		[Request(Codes.REQ_BUY_FASHION)]
		static Reply Buy(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Account.Fashion f = Owned(me, Server.Int(data, "fashion_id"), false);
			int type = Server.Int(data, "buy_type");
			if (type < 1 || type > 3) throw new Refusal(400, "bad buy_type");
			if (f.LastTime == -1) throw new Refusal(1, "您已永久拥有该时装");
			Item c = Config(f.fashionId);
			int price = c.Prices[type - 1];
			if (me.gold < price) throw new Refusal(Server.NotEnough, "金币不足");
			me.gold -= price;
			if (f.fashionStatus == 1) f.fashionStatus = 3;
			f.LastTime = type == 3 ? -1 : f.LastTime + (type == 1 ? 7 : 30) * 86400;
			SocialChat.PushMoney(me);
			if (type == 3) SocialChat.Broadcast(SocialChat.System("恭喜" + me.name + "获得永久时装" + c.Name), false, true);
			return Server.Ok();
		}

		/// <summary>Wears fashion_id_Equip; whatever of its type was worn (fashion_id_UnEquip) comes off.</summary>
		[Request(Codes.REQ_EQUIPE_FASHION)]
		static Reply Equip(Session s, JsonData data)
		{
			Account me = SocialFriends.Me(s);
			Account.Fashion f = Owned(me, Server.Int(data, "fashion_id_Equip"));
			int type = Config(f.fashionId).Type;
			int off = Server.Int(data, "fashion_id_UnEquip");
			if (off != 0 && (Owned(me, off).fashionStatus != 2 || Config(off).Type != type)) throw new Refusal(400, "bad fashion_id_UnEquip");
			if (type != 4) foreach (Account.Fashion x in me.fashions.Where(x => x.fashionStatus == 2 && Config(x.fashionId).Type == type)) x.fashionStatus = 3;
			f.fashionStatus = 2;
			return Server.Ok();
		}

		[Request(Codes.REQ_UNEQUIPE_FASHION)]
		static Reply Unequip(Session s, JsonData data)
		{
			Account.Fashion f = Owned(SocialFriends.Me(s), Server.Int(data, "fashion_id_UnEquip"));
			if (f.fashionStatus != 2) throw new Refusal(1, "该时装未穿戴");
			f.fashionStatus = 3;
			return Server.Ok();
		}
	}
}
