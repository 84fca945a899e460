// Lobby area, shop and activities (12001-12003, 12101-12110, 12300-12305, 12400-12404), read by src/ShopSystem.cs,
// ActivitySystem.cs, SevenDayPanel, ZhuanpanPanel, ShilianchouPanel, UIduihuan, AdPanel and shuiguojiUI. Payment is
// WeChat's: a purchase makes an order that stays unpaid (nothing here confirms a payment). Prize exchanges are paid
// in diamond (coupons) and delivered by mail; the wheel's paid spin and the coin draws cost gold, the diamond draws
// zuanshi, the fruit machine yuanbao.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static partial class Codes
	{
		public const int NOTIFY_NOTICE_STATEMENT = 13005, REQ_EXCHANGE_LIST = 12001, REQ_EXCHANGE_REMAIN_INFO = 12002, REQ_DO_EXCHANGE = 12003;
		public const int REQ_SHOP_ITEM_LIST = 12101, REQ_BUY_SHOP_ITEM = 12102, REQ_CHECK_BUY_SHOP_ITEM = 12103, REQ_ACT_LIST = 12104,
			REQ_SEVEN_DAY_INFO = 12105, REQ_ZHUANPAN_INFO = 12106, REQ_ZHUANPAN_AWARD = 12107, REQ_GET_SEVEN_DAY_AWARD = 12108,
			REQ_LOTTERY_INFO = 12109, REQ_MAKE_LOTTERY = 12110;
		public const int REQ_YAZHU_SHUIGUOJI = 12301, REQ_START_SHUIGUOJI = 12302, REQ_START_BIDAXIAO = 12303, REQ_TUIBI_SHUIGUOJI = 12304,
			REQ_YUANBAO_DUIHUAN = 12305;
		public const int REQ_ADTASK_MAIN_INFO = 12400, REQ_AD_PAGE_INFO = 12401, REQ_SHARE_WX = 12402, REQ_AD_TASK_PAGE_INFO = 12403,
			REQ_AD_TASK_AWARD = 12404;
	}

	public partial class Account
	{
		public bool firstRecharged;
		public List<Order> orders = new List<Order>();
		public int sevenClaimed, zhuanpanFree, coinDraws, diamondDraws, fruitWin;
		public string sevenLastDay;
		public DateTime freeCoinAt, freeDiamondAt;
		public Dictionary<int, int> exchangedToday = new Dictionary<int, int>();
		public int[] bets = new int[5];
		/// <summary>Ads shared (followed), by ad id: the time and the follow-day awards taken.</summary>
		public Dictionary<string, AdTask> adTasks = new Dictionary<string, AdTask>();

		public class Order
		{
			public string prepayid;
			public int itemId;
			public bool paid;
		}

		public class AdTask
		{
			public DateTime since;
			public HashSet<int> claimed = new HashSet<int>();
		}
	}

	public static class LobbyShop
	{
		public const int FreeSpinsPerDay = 1, SpinPrice = 500, AdPage = 4, Bet = 10;
		static readonly Random s_Random = new Random();
		/// <summary>The wheel's prizes in the order of the view's angles (index 1..8).</summary>
		static readonly List<Award>[] s_Wheel =
		{
			A(1, 200), A(1, 500), A(3, 5), A(1, 1000), A(2, 10), A(1, 2000), A(3, 20), A(4, 100),
		};
		static readonly List<string> s_WheelNews = new List<string>();
		static readonly List<Award>[] s_Seven = { A(1, 500), A(1, 1000), A(3, 20), A(1, 2000), A(3, 50), A(1, 5000), A(3, 100) };
		/// <summary>Shop items: id, name, price (fen), type (1 zuanshi, 2 other), zuanshi given, bonus share.</summary>
		static readonly object[][] s_Shop =
		{
			new object[] { 100, "首充礼包", 600, 2, 60, 0.0 }, new object[] { 1, "60钻石", 600, 1, 60, 0.0 },
			new object[] { 2, "300钻石", 3000, 1, 300, 0.1 }, new object[] { 3, "980钻石", 9800, 1, 980, 0.2 },
		};
		/// <summary>Prize exchanges: id, name, price (diamond), daily limit, awards (none: a code by mail).</summary>
		static readonly object[][] s_Exchange =
		{
			new object[] { 1, "10000金币", 50, 5, A(1, 10000) }, new object[] { 2, "10元话费", 1000, 1, null }, new object[] { 3, "50元京东卡", 5000, 1, null },
		};
		static readonly Dictionary<int, int> s_Stock = new Dictionary<int, int> { { 1, 9999 }, { 2, 20 }, { 3, 5 } };
		static readonly string[] s_AdNames = { "枪手大作战", "游戏攻略站", "电竞资讯", "每日福利", "玩家社区", "赛事快报" };

		static List<Award> A(int type, int num) { return new List<Award> { new Award(type, num) }; }

		static Account Me(Session s) { return Lobby.Me(s); }

		static JsonData With(string key, object value) { return Lobby.With(key, value); }

		static JsonData Array(IEnumerable<JsonData> items)
		{
			var a = new JsonData();
			a.SetJsonType(JsonType.Array);
			foreach (JsonData j in items) a.Add(j);
			return a;
		}

		// ---- activities ----

		/// <summary>Activities 1 first recharge, 2 wheel, 3 seven days; each pops up while it has something to offer.</summary>
		[Request(Codes.REQ_ACT_LIST)]
		static Reply ActList(Session s, JsonData data)
		{
			Account a = Me(s);
			Lobby.Today(a);
			int day = SevenDay(a);
			bool[] pop = { !a.firstRecharged, a.zhuanpanFree > 0, day < 8 && a.sevenLastDay != a.day };
			string[] names = { "首充礼包", "幸运转盘", "七日登录" };
			return Server.Ok(With("activity_list", Array(Enumerable.Range(0, 3).Select(i =>
			{
				var j = new JsonData();
				j["ActivityId"] = (i + 1).ToString();
				j["IfPopUpWindow"] = pop[i] ? "1" : "0";
				j["IfShowInMainMenu"] = i == 2 && day >= 8 ? "0" : "1";
				j["name"] = names[i];
				j["begin_time"] = "2017-01-01";
				j["end_time"] = "2099-12-31";
				j["award"] = Server.ToJson(i == 2 ? s_Seven[Math.Min(day, 7) - 1] : new List<Award>());
				return j;
			}))));
		}

		/// <summary>The seven-day day on offer: the day after the last one taken, or that one when it was taken today.</summary>
		static int SevenDay(Account a) { return a.sevenLastDay == a.day ? a.sevenClaimed : a.sevenClaimed + 1; }

		[Request(Codes.REQ_SEVEN_DAY_INFO)]
		static Reply SevenInfo(Session s, JsonData data)
		{
			Account a = Me(s);
			Lobby.Today(a);
			JsonData j = With("award_list", s_Seven.Select(x => x[0]).ToList());
			j["whichDay"] = SevenDay(a);
			j["today_login"] = a.sevenLastDay == a.day;
			return Server.Ok(j);
		}

		/// <summary>One day's award a day, in order.</summary>
		[Request(Codes.REQ_GET_SEVEN_DAY_AWARD)]
		static Reply SevenAward(Session s, JsonData data)
		{
			Account a = Me(s);
			Lobby.Today(a);
			int day = Server.Int(data, "whichDay");
			if (a.sevenLastDay == a.day) throw new Refusal(1, "今日奖励已领取");
			if (day != a.sevenClaimed + 1 || day > 7) throw new Refusal(2, "不能领取该天的奖励");
			a.sevenClaimed = day;
			a.sevenLastDay = a.day;
			Lobby.Give(a, s_Seven[day - 1]);
			return Server.Ok();
		}

		[Request(Codes.REQ_ZHUANPAN_INFO)]
		static Reply WheelInfo(Session s, JsonData data)
		{
			Account a = Me(s);
			Lobby.Today(a);
			JsonData j = With("award_info_list", s_WheelNews);
			j["zhuanpan_type"] = a.zhuanpanFree > 0 ? 1 : 2;
			j["free_num"] = a.zhuanpanFree;
			j["zhuanpan_price"] = SpinPrice;
			return Server.Ok(j);
		}

		/// <summary>A free spin (type 1) while the day's free spins last, else a paid one (type 2) for SpinPrice gold.</summary>
		[Request(Codes.REQ_ZHUANPAN_AWARD)]
		static Reply Spin(Session s, JsonData data)
		{
			Account a = Me(s);
			Lobby.Today(a);
			int type = Server.Int(data, "zhuanpan_type");
			if (type == 1 && a.zhuanpanFree <= 0) throw new Refusal(1, "今日免费次数已用完");
			if (type != 1 && type != 2) throw new Refusal(400, "bad zhuanpan_type");
			if (type == 1) a.zhuanpanFree--;
			else Lobby.Pay(a, 1, SpinPrice);
			int index = s_Random.Next(s_Wheel.Length) + 1;
			Lobby.Give(a, s_Wheel[index - 1]);
			Lobby.TaskDone(a, 2);
			s_WheelNews.Insert(0, a.name + "抽中了" + Lobby.Name(s_Wheel[index - 1][0]));
			if (s_WheelNews.Count > 10) s_WheelNews.RemoveAt(10);
			JsonData j = With("award", s_Wheel[index - 1]);
			j["free_num"] = a.zhuanpanFree;
			j["index"] = index;
			j["zhuanpan_price"] = SpinPrice;
			return Server.Ok(j);
		}

		// ---- lottery ----

		/// <summary>A free coin draw every 10 minutes, a free diamond draw every 2 days.</summary>
		public static bool FreeDraw(Account a) { return DateTime.Now >= a.freeCoinAt || DateTime.Now >= a.freeDiamondAt; }

		static JsonData LotteryInfo(Account a, List<Award> awards)
		{
			JsonData j = With("award_list", awards);
			j["free_coin_time"] = Math.Max(0, (int)Math.Ceiling((a.freeCoinAt - DateTime.Now).TotalSeconds));
			j["free_diamond_time"] = Math.Max(0, (int)Math.Ceiling((a.freeDiamondAt - DateTime.Now).TotalSeconds));
			j["next_prize_coin_num"] = 10 - a.coinDraws % 10;
			j["next_diamond_coin_num"] = 10 - a.diamondDraws % 10;
			return j;
		}

		[Request(Codes.REQ_LOTTERY_INFO)]
		static Reply LotteryInfo(Session s, JsonData data)
		{
			return Server.Ok(LotteryInfo(Me(s), new List<Award>()));
		}

		/// <summary>Types 1-6 (LotteryType): coin one 8000 gold, free, ten 72000; diamond one 280 zuanshi, free, ten
		/// 2520. Every tenth draw of a kind is the big prize.</summary>
		[Request(Codes.REQ_MAKE_LOTTERY)]
		static Reply Draw(Session s, JsonData data)
		{
			Account a = Me(s);
			int type = Server.Int(data, "lottery_type");
			if (type < 1 || type > 6) throw new Refusal(400, "bad lottery_type");
			bool coin = type <= 3;
			if (type == 2 || type == 5)
			{
				if (DateTime.Now < (coin ? a.freeCoinAt : a.freeDiamondAt)) throw new Refusal(1, "免费次数尚未恢复");
				if (coin) a.freeCoinAt = DateTime.Now.AddMinutes(10);
				else a.freeDiamondAt = DateTime.Now.AddDays(2);
			}
			else Lobby.Pay(a, coin ? 1 : 3, coin ? (type == 1 ? 8000 : 72000) : (type == 4 ? 280 : 2520));
			var awards = new List<Award>();
			for (int n = type == 3 || type == 6 ? 10 : 1; n > 0; n--)
			{
				int count = coin ? ++a.coinDraws : ++a.diamondDraws;
				int k = s_Random.Next(4);
				awards.Add(count % 10 == 0 ? new Award(coin ? 3 : 4, coin ? 100 : 500) : coin ? new Award(k < 3 ? 1 : 2, k < 3 ? 1000 * (k + 1) : 20) : new Award(k < 2 ? 3 : 4, k < 2 ? 20 * (k + 1) : 100));
			}
			Lobby.Give(a, awards);
			return Server.Ok(LotteryInfo(a, awards));
		}

		// ---- shop and payment ----

		[Request(Codes.REQ_SHOP_ITEM_LIST)]
		static Reply ShopList(Session s, JsonData data)
		{
			Account a = Me(s);
			return Server.Ok(With("shop_info_list", Array(s_Shop.Select(r =>
			{
				var j = new JsonData();
				j["Id"] = (int)r[0];
				j["name"] = (string)r[1];
				j["IconPath"] = "http://127.0.0.1:" + Server.Port + "/shop/" + r[0] + ".png";
				j["is_show"] = (int)r[0] != 100 || !a.firstRecharged;
				j["price"] = r[2].ToString();
				j["status"] = (int)r[0] == 100 ? "1" : "0";
				j["ifShuangbei"] = !a.firstRecharged;
				j["donateNum"] = (double)r[5];
				j["shopItemType"] = (int)r[3];
				return j;
			}))));
		}

		/// <summary>Makes an unpaid WeChat order and answers what the device's pay call needs.</summary>
		[Request(Codes.REQ_BUY_SHOP_ITEM)]
		static Reply Buy(Session s, JsonData data)
		{
			Account a = Me(s);
			int id = Server.Int(data, "shop_item_id");
			if (!s_Shop.Any(r => (int)r[0] == id)) throw new Refusal(400, "没有该商品");
			if (id == 100 && a.firstRecharged) throw new Refusal(1, "首充礼包只能购买一次");
			var order = new Account.Order { prepayid = "wx" + a.id + "x" + (a.orders.Count + 1), itemId = id };
			a.orders.Add(order);
			var j = new JsonData();
			j["appid"] = "wxgame0000000001";
			j["partnerid"] = "1000000001";
			j["prepayid"] = order.prepayid;
			j["package"] = "Sign=WXPay";
			j["noncestr"] = Guid.NewGuid().ToString("N");
			j["timestamp"] = int.Parse(Server.TimeStamp());
			j["sign"] = (order.prepayid + j["noncestr"]).GetHashCode().ToString("X8");
			return Server.Ok(j);
		}

		/// <summary>Whether the order was paid: WeChat never confirms one here, so it never is.</summary>
		[Request(Codes.REQ_CHECK_BUY_SHOP_ITEM)]
		static Reply CheckBuy(Session s, JsonData data)
		{
			string id = Server.Str(data, "prepayid");
			Account.Order order = Me(s).orders.Find(o => o.prepayid == id);
			if (order == null) throw new Refusal(1, "订单不存在");
			return Server.Ok(With("if_success", order.paid));
		}

		// ---- prize and currency exchange ----

		static object[] Exchange(JsonData data)
		{
			int id = Server.Int(data, "exchange_id");
			object[] r = s_Exchange.FirstOrDefault(x => (int)x[0] == id);
			if (r == null) throw new Refusal(400, "没有该奖品");
			return r;
		}

		static int Remain(Account a, object[] r)
		{
			Lobby.Today(a);
			int n;
			a.exchangedToday.TryGetValue((int)r[0], out n);
			return (int)r[3] - n;
		}

		[Request(Codes.REQ_EXCHANGE_LIST)]
		static Reply ExchangeList(Session s, JsonData data)
		{
			Me(s);
			return Server.Ok(With("exchange_info_list", Array(s_Exchange.Select(r =>
			{
				var j = new JsonData();
				j["Id"] = (int)r[0];
				j["name"] = (string)r[1];
				j["IconPath"] = "http://127.0.0.1:" + Server.Port + "/exchange/" + r[0] + ".png";
				j["price"] = r[2].ToString();
				j["status"] = s_Stock[(int)r[0]] < 10 ? "2" : (int)r[0] == 1 ? "1" : "0";
				return j;
			}))));
		}

		[Request(Codes.REQ_EXCHANGE_REMAIN_INFO)]
		static Reply ExchangeRemain(Session s, JsonData data)
		{
			Account a = Me(s);
			object[] r = Exchange(data);
			var j = new JsonData();
			j["Id"] = (int)r[0];
			j["Stock"] = s_Stock[(int)r[0]].ToString();
			j["MaxValueOfDay"] = r[3].ToString();
			j["RemainValueOfDay"] = Remain(a, r);
			return Server.Ok(With("exchange_remain_info", j));
		}

		/// <summary>Pays the price in diamond and mails the prize: its awards, or a code to redeem (mail type 2); everyone
		/// online hears of it on the lobby's ticker.</summary>
		[Request(Codes.REQ_DO_EXCHANGE)]
		static Reply DoExchange(Session s, JsonData data)
		{
			Account a = Me(s);
			object[] r = Exchange(data);
			int id = (int)r[0];
			if (Remain(a, r) <= 0) throw new Refusal(1, "今日兑换次数已用完");
			if (s_Stock[id] <= 0) throw new Refusal(2, "库存不足");
			Lobby.Pay(a, 2, (int)r[2]);
			s_Stock[id]--;
			a.exchangedToday[id] = (int)r[3] - Remain(a, r) + 1;
			var awards = (List<Award>)r[4];
			Lobby.SendMail(a, awards == null ? 2 : 1, "兑换成功：" + r[1], awards == null ? "兑换码：" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant() : "请领取您兑换的奖品", awards ?? new List<Award>());
			SocialChat.PushMoney(a);
			Server.PushAll(Codes.NOTIFY_NOTICE_STATEMENT, Lobby.With("notice_str", "恭喜" + a.name + "成功兑换" + r[1]));
			return Server.Ok();
		}

		/// <summary>Type 2: zuanshi for ten times as much gold; type 1: yuanbao for a tenth as much zuanshi.</summary>
		[Request(Codes.REQ_YUANBAO_DUIHUAN)]
		static Reply Duihuan(Session s, JsonData data)
		{
			Account a = Me(s);
			int n = Server.Int(data, "exchange_num"), type = Server.Int(data, "exchange_type");
			if (n <= 0 || (type != 1 && type != 2)) throw new Refusal(400, "兑换数量有误");
			Lobby.Pay(a, type == 2 ? 3 : 4, n);
			Lobby.Give(a, A(type == 2 ? 1 : 3, type == 2 ? n * 10 : n / 10));
			return Server.Ok();
		}

		// ---- follow (ad) tasks ----

		static JsonData Ad(int id, Account.AdTask task)
		{
			var j = new JsonData();
			j["id"] = id.ToString();
			j["IconUrl"] = "http://127.0.0.1:" + Server.Port + "/ad/" + id + ".png";
			j["Name"] = s_AdNames[id - 1];
			j["Desc"] = "关注公众号" + s_AdNames[id - 1] + "领取钻石";
			int[] days = { 1, 3, 7, 15 };
			foreach (int d in days) j["Award_" + d] = d * 5;
			if (task == null) return j;
			int schedule = (int)(DateTime.Now - task.since).TotalDays + 1;
			foreach (int d in days) j["AwardStatus_" + d] = task.claimed.Contains(d) ? 2 : schedule >= d ? 1 : 0;
			j["cur_scedule"] = schedule;
			j["ifInReview"] = false;
			return j;
		}

		static int Pages(int n) { return Math.Max(1, (n + AdPage - 1) / AdPage); }

		[Request(Codes.REQ_ADTASK_MAIN_INFO)]
		static Reply AdMain(Session s, JsonData data)
		{
			Account a = Me(s);
			var j = new JsonData();
			j["whole_ad_page_num"] = Pages(s_AdNames.Length);
			j["whole_task_page_num"] = Pages(a.adTasks.Count);
			j["all_concerned_ad_num"] = a.adTasks.Count;
			j["cur_addtion"] = a.adTasks.Count * 0.05;
			return Server.Ok(j);
		}

		static int Page(JsonData data, int pages)
		{
			int page = Server.Int(data, "page");
			if (page < 1 || page > pages) throw new Refusal(1, "没有该页");
			return page;
		}

		[Request(Codes.REQ_AD_PAGE_INFO)]
		static Reply AdPageInfo(Session s, JsonData data)
		{
			Me(s);
			int page = Page(data, Pages(s_AdNames.Length));
			return Server.Ok(With("ad_List", Array(Enumerable.Range(1, s_AdNames.Length).Skip((page - 1) * AdPage).Take(AdPage).Select(id => Ad(id, null)))));
		}

		[Request(Codes.REQ_AD_TASK_PAGE_INFO)]
		static Reply AdTaskPage(Session s, JsonData data)
		{
			Account a = Me(s);
			int page = Page(data, Pages(a.adTasks.Count));
			return Server.Ok(With("ad_List", Array(a.adTasks.Skip((page - 1) * AdPage).Take(AdPage).Select(t => Ad(int.Parse(t.Key), t.Value)))));
		}

		/// <summary>The ticked ads become follow tasks (counted in days from now); the answer is the page to share.</summary>
		[Request(Codes.REQ_SHARE_WX)]
		static Reply Share(Session s, JsonData data)
		{
			Account a = Me(s);
			if (!a.if_bind_wx) throw new Refusal(1, "请先绑定微信");
			JsonData ids = Server.Field(data, "adid_list");
			if (ids == null || !ids.IsArray || ids.Count == 0) throw new Refusal(2, "请选择要关注的公众号");
			var list = new List<string>();
			for (int i = 0; i < ids.Count; i++)
			{
				int id;
				if (!int.TryParse(ids[i].ToString(), out id) || id < 1 || id > s_AdNames.Length) throw new Refusal(400, "bad ad id " + ids[i]);
				list.Add(id.ToString());
			}
			foreach (string id in list) if (!a.adTasks.ContainsKey(id)) a.adTasks[id] = new Account.AdTask { since = DateTime.Now };
			return Server.Ok(With("WX_url", "http://127.0.0.1:" + Server.Port + "/share?uid=" + a.id + "&ads=" + string.Join(",", list)));
		}

		/// <summary>Every follow-day award reached and not yet taken for that ad, in zuanshi.</summary>
		[Request(Codes.REQ_AD_TASK_AWARD)]
		static Reply AdAward(Session s, JsonData data)
		{
			Account a = Me(s);
			Account.AdTask task;
			if (!a.adTasks.TryGetValue(Server.Str(data, "ad_task_id") ?? "", out task)) throw new Refusal(1, "没有该任务");
			int schedule = (int)(DateTime.Now - task.since).TotalDays + 1;
			List<int> due = new[] { 1, 3, 7, 15 }.Where(d => schedule >= d && !task.claimed.Contains(d)).ToList();
			if (due.Count == 0) throw new Refusal(2, "暂无可领取的奖励");
			task.claimed.UnionWith(due);
			return Server.Ok(With("m_awardList", Lobby.Give(a, A(3, due.Sum(d => d * 5)))));
		}

		// ---- fruit machine ----

		/// <summary>Adds Bet yuanbao on one of the four fruits; the answer is that fruit's stake.</summary>
		[Request(Codes.REQ_YAZHU_SHUIGUOJI)]
		static Reply Yazhu(Session s, JsonData data)
		{
			Account a = Me(s);
			int type = Server.Int(data, "ante_type");
			if (type < 1 || type > 4) throw new Refusal(400, "bad ante_type");
			if (a.fruitWin > 0) throw new Refusal(1, "请先退币");
			Lobby.Pay(a, 4, Bet);
			a.bets[type] += Bet;
			SocialChat.PushMoney(a);
			return Server.Ok(With("ante_value", a.bets[type]));
		}

		/// <summary>The lamp stops on cell 1-20 (fruit (cell-1)%4+1, every fifth cell pays ten times, the others
		/// twice); the win waits to be cashed out or played at big or small.</summary>
		[Request(Codes.REQ_START_SHUIGUOJI)]
		static Reply StartFruit(Session s, JsonData data)
		{
			Account a = Me(s);
			if (a.fruitWin > 0) throw new Refusal(1, "请先退币");
			if (a.bets.Sum() == 0) throw new Refusal(2, "请先押注");
			int end = s_Random.Next(20) + 1;
			a.fruitWin = a.bets[(end - 1) % 4 + 1] * (end % 5 == 0 ? 10 : 2);
			a.bets = new int[5];
			var j = new JsonData();
			j["yuanbao_award"] = a.fruitWin;
			j["end_index"] = end.ToString();
			return Server.Ok(j);
		}

		[Request(Codes.REQ_TUIBI_SHUIGUOJI)]
		static Reply CashOut(Session s, JsonData data)
		{
			Account a = Me(s);
			if (a.fruitWin <= 0) throw new Refusal(1, "退币失败");
			Lobby.Give(a, A(4, a.fruitWin));
			a.fruitWin = 0;
			return Server.Ok();
		}

		/// <summary>size_type 0 big, 1 small: a right guess doubles the win, a wrong one loses it.</summary>
		[Request(Codes.REQ_START_BIDAXIAO)]
		static Reply BigSmall(Session s, JsonData data)
		{
			Account a = Me(s);
			int size = Server.Int(data, "size_type");
			if (size != 0 && size != 1) throw new Refusal(400, "bad size_type");
			if (a.fruitWin <= 0) throw new Refusal(1, "当前奖励元宝为0");
			bool win = (s_Random.Next(2) == 0) == (size == 0);
			a.fruitWin = win ? a.fruitWin * 2 : 0;
			var j = new JsonData();
			j["yuanbao_award"] = a.fruitWin;
			j["result"] = win;
			return Server.Ok(j);
		}
	}
}
