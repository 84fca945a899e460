/*
 * UI tests for the lobby's social features. Each test logs in through LobbyTests.Enter and touches
 * the screen by object paths, while one or more SocialPeer clients act as other players on the
 * same server. A peer sends requests with Ask or Call and waits with Push for the pushes the
 * game's actions cause. Most checks follow a fixed order: act on the game or the peer, wait with
 * game.Until for the screen or the role data to show the effect, then read labels and row counts.
 * Every test ends with game.NoErrors.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The social jobs: friends, private chat, world chat and horns, teams, fashion, each through the
/// player's touches from the lobby against the server stand-in, with a second player (SocialPeer) on the same server.</summary>
public class SocialTests
{
	/// <summary>
	/// Path prefix for the lobby's root object; game.Find and game.Click take full paths built from
	/// these prefixes.
	/// </summary>
	const string Menu = "UIMainMenu(Clone)/";
	/// <summary>
	/// Path prefix for the social screen, which is a root object of its own and not a child of the
	/// lobby.
	/// </summary>
	const string Panel = "FriendPanel(Clone)/";

	/// <summary>
	/// The logged-in player's UID, widened to long so it compares directly with SocialPeer.Id and
	/// with ids read from pushes.
	/// </summary>
	static long MyId { get { return (long)LobbyTests.Role.UID; } }

	/// <summary>
	/// Delegates to the lobby tests' wait for a text, so the social steps check tips the same way.
	/// </summary>
	static void See(Game game, string text) { LobbyTests.See(game, text); }

	/// <summary>
	/// Counts the direct children of a grid, treating a grid that does not exist yet as empty.
	/// Waits can therefore poll for 0 before the grid is built, and for a count after it is built.
	/// </summary>
	static int Rows(Game game, string grid) { GameObject go = game.Find(grid); return go == null ? 0 : go.transform.childCount; }

	/// <summary>
	/// Reads the UILabel of a named child in the row at the given index. The grid, the row and the
	/// child must all exist, or the call throws instead of returning.
	/// </summary>
	static string RowLabel(Game game, string grid, int row, string child)
	{
		return game.Find(grid).transform.GetChild(row).Find(child).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// True when any row's Name label equals the name. This is false while the grid is absent.
	/// Every row must have a Name child with a UILabel.
	/// </summary>
	static bool HasRow(Game game, string grid, string name)
	{
		GameObject go = game.Find(grid);
		return go != null && go.transform.Cast<Transform>().Any(r => r.Find("Name").GetComponent<UILabel>().text == name);
	}

	/// <summary>Touches the child of the grid's row whose Name label reads the name (the row itself for a null child).</summary>
	static void ClickRowOf(Game game, string grid, string name, string child)
	{
		// Picks the first row whose Name label matches. First throws when no row matches, so a
		// missing name fails the step here and not at the touch.
		Transform row = game.Find(grid).transform.Cast<Transform>().First(r => r.Find("Name").GetComponent<UILabel>().text == name);
		// A null child means the touch goes to the row object itself, as when a conversation or a
		// chat line is picked.
		GameObject go = child == null ? row.gameObject : row.Find(child).gameObject;
		// The click is sent through game.Input. The assert fails with the name and child when the
		// click reports no hit.
		Assert.True(game.Input(() => UICamera.Click(go)), "no touch at " + name + " " + child);
	}

	/// <summary>
	/// Opens the social screen from the lobby's activity bar and waits until its root object
	/// exists, so the panel paths below can be found.
	/// </summary>
	static void OpenFriendPanel(Game game)
	{
		game.Click(Menu + "Activity/Shejiao");
		game.Until(() => game.Find("FriendPanel(Clone)") != null, what: "the social screen");
	}

	/// <summary>The peer asks the player to be friends and the player approves on the request tab.</summary>
	static void BeFriends(Game game, SocialPeer peer)
	{
		// The request is sent before the request tab opens, so the tab's list already holds it
		// when it loads.
		peer.Ask(16001, "{\"friend_id_list\":[" + MyId + "]}");
		// Only opens the screen when it is closed, so BeFriends can run twice in a row with the
		// panel left open.
		if (game.Find("FriendPanel(Clone)") == null) OpenFriendPanel(game);
		game.Click(Panel + "ApplyBtn");
		// Waits for exactly one request row from this peer, so the YesBtn touch below cannot hit a
		// different or stale row.
		game.Until(() => Rows(game, Panel + "ApproveContainer/Grid") == 1 && RowLabel(game, Panel + "ApproveContainer/Grid", 0, "Name") == peer.Name, what: "the request");
		LobbyTests.ClickRow(game, Panel + "ApproveContainer/Grid", 0, "YesBtn");
		// Waits for the peer to get its push before looking at the game's list, so both sides have
		// seen the approval.
		peer.Push(16007, game);
		game.Until(() => HasRow(game, Panel + "FriendList/Grid", peer.Name), what: "the new friend");
		// Closes the request tab so callers continue from the friend list.
		game.Click(Panel + "ApproveContainer/CloseBtn");
	}

	/// <summary>Friends: a request comes in, is approved on the request tab (both sides get the new friend), the
	/// friend's profile opens from the row and leads to a chat with the friend, and deleting the friend removes the
	/// row and tells the other side.</summary>
	[Fact]
	public void FriendRequestApprovedViewedAndDeleted()
	{
		// Enter logs in and clears the first-entry pop-ups before any step, so the lobby's buttons
		// take touches.
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		{
			OpenFriendPanel(game);
			// A new account starts with no friends, so the grid is empty or absent and the count
			// is 0.
			Assert.Equal(0, Rows(game, Panel + "FriendList/Grid"));
			BeFriends(game, peer);
			Assert.Equal("阿强", RowLabel(game, Panel + "FriendList/Grid", 0, "Name"));
			Assert.Equal("在线", RowLabel(game, Panel + "FriendList/Grid", 0, "LastLogin"));
			Assert.Equal(0, Rows(game, Panel + "ApproveContainer/Grid"));

			// Row 0 is the only friend, so the profile must show the peer's id and name.
			LobbyTests.ClickRow(game, Panel + "FriendList/Grid", 0, "ChakanBtn");
			game.Until(() => game.Find(Panel + "InfoContainer") != null, what: "the profile");
			Assert.Equal(peer.Id.ToString(), game.Label(Panel + "InfoContainer/Id"));
			Assert.Equal("阿强", game.Label(Panel + "InfoContainer/Name"));
			Assert.NotNull(game.Find(Panel + "InfoContainer/Hero1"));
			game.Click(Panel + "InfoContainer/ChatBtn");
			// The chat list's entry 0 names the friend, which shows the chat opened from the
			// profile with that friend picked.
			game.Until(() => game.Label(Panel + "ChatContainer/FriendGrid/0/Name") == "阿强", what: "the chat from the profile");
			Assert.Null(game.Find(Panel + "InfoContainer"));
			game.Click(Panel + "ChatContainer/CloseBtn");

			LobbyTests.ClickRow(game, Panel + "FriendList/Grid", 0, "DeleteBtn");
			// The peer's push carries the id of the player who deleted it. The value is read as
			// int, then widened to compare with MyId.
			Assert.Equal(MyId, (long)(int)peer.Push(16008, game)["friend_id"]);
			game.Until(() => Rows(game, Panel + "FriendList/Grid") == 0, what: "the row gone");
			// The server's own friend list for the peer is checked too, so the deletion is not
			// only a change on the screen.
			Assert.Equal(0, (int)peer.Ask(16003, "{}")["friend_info_list"].Count);
			game.Click(Panel + "CloseBtn");
			game.Until(() => game.Find("FriendPanel(Clone)") == null, what: "the screen closed");
			game.NoErrors();
		}
	}

	/// <summary>Friends: search by id and add from the result, recommended players added all at once, and the pushes
	/// of a new friend (the other side approves) and of being deleted by the other side.</summary>
	[Fact]
	public void SearchRecommendAndFriendPushes()
	{
		using (var game = LobbyTests.Enter())
		using (var red = new SocialPeer(game.Port, "小红"))
		using (var ming = new SocialPeer(game.Port, "小明"))
		{
			OpenFriendPanel(game);
			game.Click(Panel + "SerchBtn");
			// The peer's id goes into the search field, and the result row shows the peer's name.
			game.Type(Panel + "SerchContainer/Input", red.Id.ToString());
			game.Until(() => game.Find(Panel + "SerchContainer/Result") != null, what: "the search result");
			Assert.Equal("小红", game.Label(Panel + "SerchContainer/Result/Name"));
			game.Click(Panel + "SerchContainer/Result/AddBtn");
			// Adding from the result sends the peer a push that carries the player's info.
			Assert.Equal(MyId, (long)(int)red.Push(16013, game)["friend_info"]["uid"]);
			game.Click(Panel + "SerchContainer/CloseBtn");

			game.Click(Panel + "RecommendBtn");
			// The two peers are expected as the two recommended players. AddAllBtn then sends a
			// request to each, and the push to ming is the one waited for.
			game.Until(() => Rows(game, Panel + "RecommendContainer/Grid") == 2, what: "two recommended players");
			game.Click(Panel + "RecommendContainer/AddAllBtn");
			Assert.Equal(MyId, (long)(int)ming.Push(16013, game)["friend_info"]["uid"]);
			game.Click(Panel + "RecommendContainer/CloseBtn");

			// The peer answers the earlier request, and the game's list gets the new friend by
			// push without reopening the panel.
			ming.Ask(16014, "{\"target_id\":" + MyId + ",\"operation_type\":0}");
			game.Until(() => Rows(game, Panel + "FriendList/Grid") == 1, what: "the new friend pushed");
			Assert.Equal("小明", RowLabel(game, Panel + "FriendList/Grid", 0, "Name"));
			// The peer's deletion is pushed to the game, and the row goes while the panel stays
			// open.
			ming.Ask(16002, "{\"friend_id\":" + MyId + "}");
			game.Until(() => Rows(game, Panel + "FriendList/Grid") == 0, what: "the deletion pushed");
			game.NoErrors();
		}
	}

	/// <summary>Friend rules: adding oneself and a friend twice are refused, and a refused request leaves no friend.</summary>
	[Fact]
	public void FriendRulesSelfTwiceAndRefused()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		{
			OpenFriendPanel(game);
			game.Click(Panel + "SerchBtn");
			// Searching for the player's own id finds a result whose add is refused with a tip.
			game.Type(Panel + "SerchContainer/Input", MyId.ToString());
			game.Until(() => game.Find(Panel + "SerchContainer/Result") != null, what: "the search result");
			game.Click(Panel + "SerchContainer/Result/AddBtn");
			See(game, "不能添加自己为好友");
			// Typing a different id runs a new search. With this id no player is found and the
			// not-found tip shows.
			game.Type(Panel + "SerchContainer/Input", "99");
			See(game, "没有找到该玩家");

			peer.Ask(16001, "{\"friend_id_list\":[" + MyId + "]}");
			game.Click(Panel + "ApplyBtn");
			game.Until(() => Rows(game, Panel + "ApproveContainer/Grid") == 1, what: "the request");
			// NoBtn removes the request row. The peer's list is then checked on the server, so a
			// refusal makes no friend on either side.
			LobbyTests.ClickRow(game, Panel + "ApproveContainer/Grid", 0, "NoBtn");
			game.Until(() => Rows(game, Panel + "ApproveContainer/Grid") == 0, what: "the request gone");
			Assert.Equal(0, (int)peer.Ask(16003, "{}")["friend_info_list"].Count);

			BeFriends(game, peer);
			// Once they are friends, searching the peer and adding again is refused with the
			// already-friends tip.
			game.Type(Panel + "SerchContainer/Input", peer.Id.ToString());
			game.Until(() => game.Label(Panel + "SerchContainer/Result/Name") == "阿强", what: "the friend found");
			game.Click(Panel + "SerchContainer/Result/AddBtn");
			See(game, "对方已经是您的好友");

			game.NoErrors();
		}
	}

	/// <summary>Private chat: the chat opens from a friend's row with that friend picked, a sent line shows on both
	/// sides, the friend's answer arrives by push, another conversation is picked with the line it got before; the
	/// social screen, closed and opened again, draws the friends it keeps.</summary>
	[Fact]
	public void PrivateChatSendReceiveAndPick()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		using (var red = new SocialPeer(game.Port, "小红"))
		{
			// Two friends are needed: red sends a line first, so a second conversation exists
			// before the chat opens.
			BeFriends(game, peer);
			BeFriends(game, red);
			red.Ask(16010, "{\"receiver_id\":" + MyId + ",\"msginfo\":\"在吗\"}");
			ClickRowOf(game, Panel + "FriendList/Grid", "阿强", "ChatBtn");
			// Both conversations are listed, the one opened from the row comes first and is
			// highlighted (scale one), and its message grid starts empty.
			game.Until(() => Rows(game, Panel + "ChatContainer/FriendGrid") == 2, what: "the conversations");
			Assert.Equal("在线", RowLabel(game, Panel + "ChatContainer/FriendGrid", 0, "State"));
			Assert.Equal(Vector3.one, game.Find(Panel + "ChatContainer/FriendGrid/0/High").transform.localScale);
			Assert.Equal("阿强", game.Label(Panel + "ChatContainer/FriendGrid/0/Name"));
			Assert.Equal(0, Rows(game, Panel + "ChatContainer/MsgGrid"));
			// The text is typed without submitting it, so it is sent only by SendBtn.
			game.Type(Panel + "ChatContainer/Input", "你好", false);
			game.Click(Panel + "ChatContainer/SendBtn");
			// The peer's push carries the line, and the game then shows it with the player's own
			// name. The input field is cleared after sending.
			Assert.Equal("你好", (string)peer.Push(16011, game)["msginfo"]["msgInfo"]);
			game.Until(() => Rows(game, Panel + "ChatContainer/MsgGrid") == 1, what: "the sent line");
			Assert.Equal("你好", RowLabel(game, Panel + "ChatContainer/MsgGrid", 0, "Text"));
			Assert.Equal(LobbyTests.Role.m_strName, RowLabel(game, Panel + "ChatContainer/MsgGrid", 0, "Name"));
			Assert.Equal("", game.Label(Panel + "ChatContainer/Input/Label"));

			// The friend's answer arrives by push and becomes row 1, under the player's own line.
			peer.Ask(16010, "{\"receiver_id\":" + MyId + ",\"msginfo\":\"收到\"}");
			game.Until(() => Rows(game, Panel + "ChatContainer/MsgGrid") == 2, what: "the answer");
			Assert.Equal("收到", RowLabel(game, Panel + "ChatContainer/MsgGrid", 1, "Text"));
			Assert.Equal("阿强", RowLabel(game, Panel + "ChatContainer/MsgGrid", 1, "Name"));
			int lists;
			// Counts the list requests logged so far, so the wait below sees a new request and not
			// one from earlier.
			lock (game.ServerErrors) lists = game.ServerErrors.Count(l => l.StartsWith("request 16009 {"));
			ClickRowOf(game, Panel + "FriendList/Grid", "阿强", "ChatBtn");
			game.Until(() => { lock (game.ServerErrors) return game.ServerErrors.Count(l => l.StartsWith("request 16009 {")) > lists; }, what: "the list again");
			// Waits a second after the reopened list arrives. The history must still hold 2 lines,
			// with none lost or drawn twice.
			game.Wait(1f);
			Assert.Equal(2, Rows(game, Panel + "ChatContainer/MsgGrid"));

			// Picking red's conversation shows only red's line, which was sent before the chat was
			// opened.
			ClickRowOf(game, Panel + "ChatContainer/FriendGrid", "小红", null);
			Assert.Equal(1, Rows(game, Panel + "ChatContainer/MsgGrid"));
			Assert.Equal("在吗", RowLabel(game, Panel + "ChatContainer/MsgGrid", 0, "Text"));

			game.Click(Panel + "ChatContainer/CloseBtn");
			game.Click(Panel + "CloseBtn");
			game.Until(() => game.Find("FriendPanel(Clone)") == null, what: "the screen closed");
			// After closing and reopening, the screen draws the two friends it kept. Its chat
			// button opens the first conversation with both lines.
			OpenFriendPanel(game);
			Assert.Equal(2, Rows(game, Panel + "FriendList/Grid"));
			game.Click(Panel + "ChatBtn");
			game.Until(() => Rows(game, Panel + "ChatContainer/MsgGrid") == 2, what: "the first conversation's history");
			game.NoErrors();
		}
	}

	/// <summary>Horn dialogs' limits: the lobby's takes 1 to 99 horns, the window's no more than the yuanbao held; a
	/// purchase there needs the zuanshi.</summary>
	[Fact]
	public void HornDialogLimits()
	{
		using (var game = LobbyTests.Enter())
		{
			// Chat and Big are declared lower in the class; C# allows a const to be used anywhere
			// in its type.
			game.Click(Chat + "HornBtn");
			// The lobby's dialog stops at 99 no matter how many adds come. At 100 per horn, the
			// cost of 99 is 99 × 100 = 9900.
			for (int i = 0; i < 100; i++) game.Click(Chat + "BuyHorn/AddBtn");
			Assert.Equal("99", game.Label(Chat + "BuyHorn/Num"));
			Assert.Equal("9900", game.Label(Chat + "BuyHorn/Cost"));
			game.Click(Chat + "BuyHorn/CloseBtn");
			game.Click(Chat + "HornBtn");
			// Reopening resets the count to 1. A subtract at 1 keeps it at 1, the lower bound.
			Assert.Equal("1", game.Label(Chat + "BuyHorn/Num"));
			game.Click(Chat + "BuyHorn/SubBtn");
			Assert.Equal("1", game.Label(Chat + "BuyHorn/Num"));
			game.Click(Chat + "BuyHorn/CloseBtn");

			game.Click(Menu + "LeftUp/HeadIcon");
			// Enters a code in the settings panel, which credits 1000 yuanbao. The gift panel that
			// follows is closed before the chat window opens.
			game.Type(Menu + "SettingPanel/Cdk", "QSDZZ666", false);
			game.Click(Menu + "SettingPanel/CdkBtn");
			game.Until(() => LobbyTests.Role.yuanbao == 1000, what: "the yuanbao");
			game.Click(Menu + "SettingPanel/CloseBtn");
			game.Until(() => game.Find("AwardPanel(Clone)") != null, what: "the gift");
			game.Click("AwardPanel(Clone)/CloseBtn");
			game.Click(Chat + "BigChatBtn");
			game.Click(Big + "BuyHornBtn");
			game.Click(Big + "BuyHorn/AddBtn");
			game.Click(Big + "BuyHorn/AddBtn");
			game.Click(Big + "BuyHorn/AddBtn");
			game.Click(Big + "BuyHorn/SubBtn");
			Assert.Equal("2", game.Label(Big + "BuyHorn/Num"));
			Assert.Equal("200", game.Label(Big + "BuyHorn/Cost"));
			// Buying in the window is refused while the player has no zuanshi. The welcome mail is
			// then claimed and the same purchase succeeds.
			game.Click(Big + "BuyHorn/OkBtn");
			See(game, "钻石不足");
			game.Click(Big + "CloseBtn");
			LobbyTests.ClaimWelcomeMail(game);
			game.Click(Chat + "BigChatBtn");
			game.Click(Big + "BuyHornBtn");
			game.Click(Big + "BuyHorn/AddBtn");
			game.Click(Big + "BuyHorn/AddBtn");
			game.Click(Big + "BuyHorn/OkBtn");
			See(game, "喇叭购买成功");
			// Right after buying, the label shows the plain count. After the window is reopened it
			// reads with the X prefix.
			Assert.Equal("2", game.Label(Big + "HornNum"));
			game.Click(Big + "CloseBtn");
			game.Click(Chat + "BigChatBtn");
			Assert.Equal("X2", game.Label(Big + "HornNum"));
			game.NoErrors();
		}
	}

	/// <summary>
	/// Path prefixes for the lobby's chat bar and for the big chat window, which is a separate root
	/// object.
	/// </summary>
	const string Chat = "UIMainMenu(Clone)/CommonChat/";
	const string Big = "ChatUI(Clone)/";

	/// <summary>World chat: the pinned line and horn count load in the lobby bar, others' lines arrive there and in
	/// the big window, an empty line is refused, a line is sent, a player is asked to be friends from their line, a horn
	/// with none left opens the buy dialog, horns are bought (not without zuanshi) and a horn line is pinned for 15 s.</summary>
	[Fact]
	public void WorldChatLinesHornsAndAddFriend()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		{
			// Waits for the horn count to load as 0 before the pinned-line check, so the lobby bar
			// has its first data.
			game.Until(() => game.Label(Chat + "HornNum") == "0", what: "the horn count");
			const string Welcome = "欢迎来到游戏，使用喇叭发言可全服置顶";
			Assert.Equal(Welcome, game.Label(Chat + "Top/Msg"));
			// A peer's world line reaches the game's bar, and later the big window with the peer's
			// name.
			peer.Ask(13007, "{\"chat_type\":0,\"chat_msg\":\"大家好\"}");
			game.Until(() => Rows(game, Chat + "MsgGrid") == 1, what: "the line in the bar");
			Assert.Equal("大家好", RowLabel(game, Chat + "MsgGrid", 0, "Msg"));

			game.Click(Chat + "BigChatBtn");
			game.Until(() => Rows(game, Big + "MsgGrid") == 1, what: "the big window");
			Assert.Equal("阿强", RowLabel(game, Big + "MsgGrid", 0, "Name"));
			Assert.Equal("X0", game.Label(Big + "HornNum"));
			// Sending with an empty input gives the empty-input tip and sends nothing.
			game.Click(Big + "SendBtn");
			See(game, "输入为空，请重新输入");
			game.Type(Big + "Input", "我来了", false);
			game.Click(Big + "SendBtn");
			game.Until(() => Rows(game, Big + "MsgGrid") == 2, what: "the own line");
			Assert.Equal("我来了", RowLabel(game, Big + "MsgGrid", 1, "Msg"));
			// The peer receives its own line and then the player's, in that order, since Push
			// takes the oldest matching push first.
			Assert.Equal("大家好", (string)peer.Push(13009, game)["chat_msg"]["msgStr"]);
			Assert.Equal("我来了", (string)peer.Push(13009, game)["chat_msg"]["msgStr"]);

			// Touching the peer's chat line opens the add-friend card for that peer; AddBtn then
			// sends the peer a push with the player's info.
			ClickRowOf(game, Big + "MsgGrid", "阿强", null);
			Assert.Equal("阿强", game.Label(Big + "AddFriend/Suit/Name"));
			game.Click(Big + "AddFriend/Suit/AddBtn");
			See(game, "请求好友消息已经发送");
			Assert.Equal(MyId, (long)(int)peer.Push(16013, game)["friend_info"]["uid"]);
			game.Click(Big + "AddFriend/Suit/CloseBtn");

			game.Type(Big + "Input", "喇叭喊话", false);
			// With no horns, the horn button opens the buy dialog instead of sending. Both its add
			// and OK here end in tips.
			game.Click(Big + "HornBtn");
			Assert.NotNull(game.Find(Big + "BuyHorn"));
			game.Click(Big + "BuyHorn/AddBtn");
			See(game, "购买数量最少为1");
			game.Click(Big + "BuyHorn/OkBtn");
			See(game, "您最少需要购买一个喇叭");
			game.Click(Big + "BuyHorn/CloseBtn");
			game.Click(Big + "CloseBtn");

			game.Click(Chat + "HornBtn");
			// One horn in the lobby's dialog costs 100 zuanshi. The buy is refused before the mail
			// is claimed and succeeds after it, leaving 200 zuanshi.
			Assert.Equal("100", game.Label(Chat + "BuyHorn/Cost"));
			game.Click(Chat + "BuyHorn/BuyBtn");
			See(game, "钻石不足");
			LobbyTests.ClaimWelcomeMail(game);
			game.Click(Chat + "BuyHorn/BuyBtn");
			game.Until(() => game.Label(Chat + "HornNum") == "1", what: "one horn");
			game.Until(() => LobbyTests.Role.zuanshi == 200, what: "the zuanshi paid");

			game.Click(Chat + "BigChatBtn");
			game.Until(() => game.Label(Big + "HornNum") == "X1", what: "the horns in the window");
			game.Type(Big + "Input", "喇叭喊话", false);
			// A horn line is pinned in both the bar and the window, and the count drops to 0 in
			// both. The peer's push marks the line with if_top true.
			game.Click(Big + "HornBtn");
			game.Until(() => game.Label(Chat + "Top/Msg") == "喇叭喊话" && game.Label(Big + "TopMsg/Msg") == "喇叭喊话", what: "the pinned line");
			game.Until(() => game.Label(Big + "HornNum") == "0" && game.Label(Chat + "HornNum") == "0", what: "one horn less");
			Assert.True((bool)peer.Push(13009, game)["if_top"]);
			// Waits a little over the 15 s the line stays pinned, after which the bar's pin shows
			// the welcome text again.
			game.Wait(15.5f);
			Assert.Equal(Welcome, game.Label(Chat + "Top/Msg"));
			game.NoErrors();
		}
	}

	/// <summary>A system line goes to the lobby notice and both chat lists; the chat keeps the last 50 lines.</summary>
	[Fact]
	public void WorldChatSystemLineAndLastFifty()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		{
			// The peer's fashion purchase produces a system line in the game's chat bar.
			peer.Ask(12200, "{\"fashion_id\":1,\"buy_type\":3}");
			game.Until(() => Rows(game, Chat + "MsgGrid") == 1, what: "the system line");
			Assert.Equal("恭喜阿强获得永久时装大天使之翼", RowLabel(game, Chat + "MsgGrid", 0, "Msg"));
			for (int i = 1; i <= 52; i++) peer.Ask(13007, "{\"chat_type\":0,\"chat_msg\":\"第" + i + "句\"}");
			game.Until(() => Rows(game, Chat + "MsgGrid") == 53, what: "every line in the bar");
			game.Click(Chat + "BigChatBtn");
			game.Until(() => Rows(game, Big + "MsgGrid") == 50, what: "the last fifty");
			Assert.Equal("第3句", RowLabel(game, Big + "MsgGrid", 0, "Msg"));
			Assert.Equal("第52句", RowLabel(game, Big + "MsgGrid", 49, "Msg"));
			game.NoErrors();
		}
	}

	/// <summary>
	/// Path prefix for the team view inside the lobby.
	/// </summary>
	const string Team = "UIMainMenu(Clone)/TeamContainer/Team/";

	/// <summary>
	/// A slot's name, or null when the slot has no Has child. Slots are numbered from 1, and slot 1
	/// is the leader's.
	/// </summary>
	static string Slot(Game game, int n) { return game.Find(Team + "Members/" + n + "/Has") == null ? null : game.Label(Team + "Members/" + n + "/Has/Name"); }

	/// <summary>A leader's team: created from the ranking panel, a recommended player invited and joining, a
	/// server-wide invitation (then its cooldown), a new batch, a member leaving, the ranked match started (the
	/// matchmaking notice shows) and the team left with the back button.</summary>
	[Fact]
	public void TeamCreateInviteStartAndLeave()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "阿强"))
		{
			// Starting from the ranking panel makes a new team with the player alone in slot 1,
			// shown as leader and with the start button.
			game.Click(Menu + "RoomContainer/Paiwei");
			game.Click(Menu + "RankingPrePanel/StartGameBtn");
			game.Until(() => Slot(game, 1) != null, what: "the new team");
			Assert.Equal(LobbyTests.Role.m_strName, Slot(game, 1));
			Assert.NotNull(game.Find(Team + "Members/1/Has/Leader"));
			Assert.NotNull(game.Find(Team + "StartBtn"));
			Assert.Equal("TeamContainer", UIMainMenu.Instance.m_UIStack.Peek().name);
			// The peer is the only other player online, so it is the single recommended row.
			Assert.Equal(1, Rows(game, Team + "Tuijian/Grid"));
			Assert.Equal("阿强", RowLabel(game, Team + "Tuijian/Grid", 0, "Name"));

			LobbyTests.ClickRow(game, Team + "Tuijian/Grid", 0, "InviteBtn");
			JsonData invite = peer.Push(16507, game);
			Assert.Equal(LobbyTests.Role.m_strName, (string)invite["inviter_info"]["name"]);
			// The team text is a JSON object left open. Each use adds either more fields or the
			// closing brace; with team id 7, team + "}" is {"team_id":7}.
			string team = "{\"team_id\":" + (int)invite["team_id"];
			// The peer answers the invitation and then joins, which fills slot 2 on the game's
			// screen.
			peer.Ask(16508, team + ",\"if_agree\":0}");
			peer.Ask(16509, team + "}");
			game.Until(() => Slot(game, 2) == "阿强", what: "the member joining");

			using (var red = new SocialPeer(game.Port, "小红"))
			{
				// The server-wide invitation reaches red, a peer opened for this step. A second
				// use right after is refused as too frequent.
				game.Click(Team + "QuanfuBtn");
				See(game, "成功全服邀请合适玩家进入您的队伍！");
				Assert.NotNull(game.Find(Team + "FindingLabel"));
				red.Push(16507, game);
				game.Click(Team + "QuanfuBtn");
				See(game, "请不要频繁使用全服邀请功能");
				// A new batch of recommendations shows red instead of the peer, who is already a
				// member.
				game.Click(Team + "Tuijian/HuanyipiBtn");
				game.Until(() => Rows(game, Team + "Tuijian/Grid") == 1 && RowLabel(game, Team + "Tuijian/Grid", 0, "Name") == "小红", what: "the new batch");
			}

			game.Click(Team + "StartBtn");
			// Starting the match sends the member a push, and the matchmaking notice opens with
			// the lobby's mask scaled to zero.
			Assert.NotNull(peer.Push(15103, game));
			game.Until(() => game.Find(Menu + "WaitPanel") != null, what: "the matchmaking notice");
			Assert.Equal("排位赛匹配", game.Label(Menu + "WaitPanel/MatchName"));
			Assert.Equal(Vector3.zero, UIMainMenu.Instance.zhezhao.transform.localScale);

			// The member leaving empties slot 2. The back button then leaves the team, and teamId
			// returns to 0.
			peer.Ask(16510, team + "}");
			game.Until(() => Slot(game, 2) == null, what: "the member leaving");
			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Until(() => UIMainMenu.Instance.m_teamUI.teamId == 0 && game.Find(Team) == null, what: "the team left");
			// After the player has left, the peer's invitation request is refused with the
			// not-in-team errstr.
			Assert.Equal("您不在该队伍中", (string)peer.Call(16501, team + ",\"invited_id\":" + MyId + "}")["errstr"]);
			game.NoErrors();
		}
	}

	/// <summary>Leaving a team of two: the wait screen goes with the reply and the leader hears of it.</summary>
	[Fact]
	public void TeamLeftClosesTheWait()
	{
		using (var game = LobbyTests.Enter())
		using (var peer = new SocialPeer(game.Port, "队长甲"))
		{
			// The peer makes a team and invites the player, who joins from the invitation panel.
			string team = "{\"team_id\":" + (int)peer.Ask(16500, "{}")["team_id"];
			peer.Ask(16501, team + ",\"invited_id\":" + MyId + "}");
			game.Until(() => game.Find("TeamInvitePanel(Clone)") != null, what: "the invitation");
			game.Click("TeamInvitePanel(Clone)/YesBtn");
			game.Until(() => Slot(game, 2) != null, what: "the joined team");
			game.Click(Menu + "LeftUp/ReturnBtn");
			// Leaving sends the leader a push with the player's id. The wait screen must be gone
			// before the friend screen can open.
			Assert.Equal(MyId, (long)(int)peer.Push(16506, game)["user_id"]);
			game.Until(() => !UIComponent<WaitingUI>.HasInstance, what: "the wait screen gone");
			OpenFriendPanel(game);
			game.NoErrors();
		}
	}

	/// <summary>Invitations: one queued per inviter, refused (the inviter is told) and the next one accepted; the
	/// joiner sees the team, and becomes leader when the leader leaves.</summary>
	[Fact]
	public void TeamInvitationsRefuseAcceptAndNewLeader()
	{
		using (var game = LobbyTests.Enter())
		using (var a = new SocialPeer(game.Port, "队长甲"))
		using (var b = new SocialPeer(game.Port, "队长乙"))
		{
			string teamA = "{\"team_id\":" + (int)a.Ask(16500, "{}")["team_id"];
			string teamB = "{\"team_id\":" + (int)b.Ask(16500, "{}")["team_id"];
			// Inviter a invites twice and b once. The panel shows a first, and refusing it goes on
			// to b, so a's duplicate is not shown in between.
			a.Ask(16501, teamA + ",\"invited_id\":" + MyId + "}");
			a.Ask(16501, teamA + ",\"invited_id\":" + MyId + "}");
			b.Ask(16501, teamB + ",\"invited_id\":" + MyId + "}");
			game.Until(() => game.Label("TeamInvitePanel(Clone)/Inviter/Name") == "队长甲", what: "the first invitation");
			// Waits a second after the first invitation shows before answering it.
			game.Wait(1f);
			game.Click("TeamInvitePanel(Clone)/NoBtn");
			// The refusal is pushed to a with the player's name.
			Assert.Equal(LobbyTests.Role.m_strName, (string)a.Push(16504, game)["refuse_name"]);
			game.Until(() => game.Label("TeamInvitePanel(Clone)/Inviter/Name") == "队长乙", what: "the next invitation");
			game.Click("TeamInvitePanel(Clone)/YesBtn");
			game.Until(() => Slot(game, 2) != null, what: "the joined team");
			Assert.Null(game.Find("TeamInvitePanel(Clone)"));
			// The player joins b's team in slot 2, with b as leader and no start button for the
			// player.
			Assert.Equal("队长乙", Slot(game, 1));
			Assert.NotNull(game.Find(Team + "Members/1/Has/Leader"));
			Assert.Equal(LobbyTests.Role.m_strName, Slot(game, 2));
			Assert.Null(game.Find(Team + "StartBtn"));
			Assert.Equal("TeamContainer", UIMainMenu.Instance.m_UIStack.Peek().name);

			// When b leaves, slot 1 empties, the leader mark moves to slot 2, and the start button
			// appears for the player.
			b.Ask(16510, teamB + "}");
			game.Until(() => Slot(game, 1) == null && game.Find(Team + "StartBtn") != null, what: "the lead passed on");
			Assert.NotNull(game.Find(Team + "Members/2/Has/Leader"));
			game.NoErrors();
		}
	}

	/// <summary>Team rules: a full team takes no more invitations, one refusing with the toggle on takes none
	/// again, and one who leads a team of their own drops an invitation when accepting it.</summary>
	[Fact]
	public void TeamFullRefuseAllAndAlreadyInTeam()
	{
		using (var game = LobbyTests.Enter())
		{
			// Five peers make five recommended players. They are disposed at the end of this block
			// because the list holds them outside any using.
			var peers = Enumerable.Range(1, 5).Select(i => new SocialPeer(game.Port, "队员" + i)).ToList();
			game.Click(Menu + "RoomContainer/Paiwei");
			game.Click(Menu + "RankingPrePanel/StartGameBtn");
			game.Until(() => Slot(game, 1) != null && Rows(game, Team + "Tuijian/Grid") == 5, what: "the new team");
			int teamId = UIMainMenu.Instance.m_teamUI.teamId;
			// Four peers are invited and join, which with the player fills all five slots.
			foreach (SocialPeer p in peers.Take(4))
			{
				ClickRowOf(game, Team + "Tuijian/Grid", p.Name, "InviteBtn");
				p.Push(16507, game);
				p.Ask(16508, "{\"team_id\":" + teamId + ",\"if_agree\":0}");
				p.Ask(16509, "{\"team_id\":" + teamId + "}");
			}
			game.Until(() => Slot(game, 5) != null, what: "a full team");
			// Inviting the fifth peer into the full team gives the team-full tip.
			ClickRowOf(game, Team + "Tuijian/Grid", "队员5", "InviteBtn");
			See(game, "队伍已满");
			foreach (SocialPeer p in peers) p.Dispose();
			game.NoErrors();
		}
		// A second game in the same test, so the team checks below start from a fresh login.
		using (var game = LobbyTests.Enter())
		using (var a = new SocialPeer(game.Port, "队长甲"))
		using (var b = new SocialPeer(game.Port, "队长乙"))
		{
			string teamB = "{\"team_id\":" + (int)b.Ask(16500, "{}")["team_id"];
			b.Ask(16501, teamB + ",\"invited_id\":" + MyId + "}");
			game.Until(() => game.Find("TeamInvitePanel(Clone)") != null, what: "the other invitation");
			// The player makes a team of their own while b's invitation is still open. Accepting
			// it then drops the invitation and keeps the player alone in their own team.
			game.Click(Menu + "RoomContainer/Paiwei");
			game.Click(Menu + "RankingPrePanel/StartGameBtn");
			game.Until(() => Slot(game, 1) != null, what: "an own team");
			game.Click("TeamInvitePanel(Clone)/YesBtn");
			game.Until(() => game.Find("TeamInvitePanel(Clone)") == null, what: "the invitation dropped");
			game.Wait(1f);
			Assert.Equal(LobbyTests.Role.m_strName, Slot(game, 1));
			Assert.Null(Slot(game, 2));
			// Inviter b must have received no push with code 16505 from this accept.
			Assert.False(b.Got(16505));
			game.Click(Menu + "LeftUp/ReturnBtn");
			game.Until(() => UIMainMenu.Instance.m_teamUI.teamId == 0, what: "the own team left");
			// Waits after leaving the own team before a's invitation, so the panel opens for a
			// player with no team.
			game.Wait(1f);

			string teamA = "{\"team_id\":" + (int)a.Ask(16500, "{}")["team_id"];
			a.Ask(16501, teamA + ",\"invited_id\":" + MyId + "}");
			game.Until(() => game.Find("TeamInvitePanel(Clone)") != null, what: "the invitation");
			// The toggle is set before refusing, so a's next invitation is refused by the server
			// with the errstr checked.
			game.Click("TeamInvitePanel(Clone)/RefuseToggle");
			game.Click("TeamInvitePanel(Clone)/NoBtn");
			a.Push(16504, game);
			game.Until(() => game.Find("TeamInvitePanel(Clone)") == null, what: "the panel closed");
			Assert.Equal("对方拒绝接受组队邀请", (string)a.Call(16501, teamA + ",\"invited_id\":" + MyId + "}")["errstr"]);
			game.NoErrors();
		}
	}

	/// <summary>
	/// Path prefix for the fashion screen inside the lobby.
	/// </summary>
	const string Fashion = "UIMainMenu(Clone)/FashionListContainer/";

	/// <summary>
	/// The role's transform, found by the Player tag. An object with that tag must be in the scene,
	/// or reading this throws.
	/// </summary>
	static Transform Hero { get { return GameObject.FindGameObjectWithTag("Player").transform; } }

	static void ClickItem(Game game, int id, string child)
	{
		// Rows are named by fashion id, not by index, so the id names the item. A null child
		// touches the row itself.
		GameObject go = game.Find(Fashion + "List/Grid/" + id + (child == null ? "" : "/" + child));
		// On failure the message carries the whole screen dump, to show which rows were there.
		Assert.True(go != null, "no fashion row " + id + "\n" + game.Screen);
		Assert.True(game.Input(() => UICamera.Click(go)), "no touch at fashion row " + id);
	}

	/// <summary>Fashion: the screen opens on the wings with the first one previewed on the role (a touch previews
	/// another), an item's details, bought for 30 days, equipped (worn again after a new login), unequipped; a pet
	/// bought for ever; a footprint for 7 days; and an item dearer than the gold left is refused.</summary>
	[Fact]
	public void FashionBrowseBuyEquipAndWear()
	{
		using (var game = LobbyTests.Enter())
		{
			game.Click(Menu + "DownBtn/Fashion");
			// The wings tab lists two items, and the first is previewed on the role. Touching
			// another item swaps the preview so only one pair of wings is shown.
			game.Until(() => Rows(game, Fashion + "List/Grid") == 2, what: "the wings");
			Assert.Equal("大天使之翼", game.Label(Fashion + "List/Grid/1/Name"));
			Assert.Equal("500", game.Label(Fashion + "List/Grid/1/Price/Label"));
			Assert.NotNull(Hero.Find("Fashion/1"));
			ClickItem(game, 5, null);
			Assert.True(Hero.Find("Fashion/5") != null && Hero.Find("Fashion/1") == null, "the other wings previewed");
			ClickItem(game, 1, null);
			Assert.True(Hero.Find("Fashion/1") != null && Hero.Find("Fashion/5") == null, "the first wings previewed again");
			// The preview is left on item 5, so the equip below must replace it with the worn item
			// 1.
			ClickItem(game, 5, null);

			ClickItem(game, 1, "InfoBtn");
			Assert.Equal("时装类型：翅膀", game.Label(Fashion + "Info/Type"));
			Assert.Equal("150", game.Label(Fashion + "Info/Common/Toggle30/Price"));
			Assert.Equal("小于一天", game.Label(Fashion + "Info/Common/Time"));
			game.Click(Fashion + "Info/Common/Toggle30");
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Label(Fashion + "Info/Common/Time") == "30天", what: "thirty days bought");
			Assert.Equal("30天", game.Label(Fashion + "List/Grid/1/Info/Time"));
			// The 30-day price is 150 and the gold left is 850.
			game.Until(() => LobbyTests.Role.gold == 850, what: "the gold paid");
			game.Click(Fashion + "Info/Common/EquipBtn");
			game.Until(() => game.Find(Fashion + "List/Grid/1/Info/Equiped") != null, what: "the wings worn");
			// Once equipped, only the worn wings remain on the role, and the preview of item 5 is
			// gone.
			Assert.True(Hero.Find("Fashion/1") != null && Hero.Find("Fashion/5") == null, "only the worn wings on the role");
			Assert.NotNull(game.Find(Fashion + "Info/Common/UnEquipBtn"));
			game.Click(Fashion + "Info/CloseBtn");

			game.Click(Fashion + "Tabs/5");
			game.Until(() => game.Find(Fashion + "List/Grid/3") != null, what: "the pets");
			// Opening the pets tab previews pet 3 on the role. Pet 4 is then bought for ever, and
			// its row shows the permanent time.
			Assert.NotNull(Hero.Find("Fashion/3"));
			ClickItem(game, 4, "InfoBtn");
			game.Click(Fashion + "Info/Common/ToggleAll");
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Find(Fashion + "Info/Yongjiu/EquipBtn") != null, what: "the pet for ever");
			Assert.Equal("永久", game.Label(Fashion + "List/Grid/4/Info/Time"));
			game.Click(Fashion + "Info/CloseBtn");

			game.Click(Fashion + "Tabs/2");
			game.Until(() => game.Find(Fashion + "List/Grid/2") != null, what: "the footprints");
			ClickItem(game, 2, null);
			Assert.Equal("时装类型：脚印", game.Label(Fashion + "Info/Type"));
			game.Click(Fashion + "Info/Common/Toggle7");
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Label(Fashion + "Info/Common/Time") == "7天", what: "seven days bought");
			game.Click(Fashion + "Info/CloseBtn");

			game.Click(Fashion + "Tabs/4");
			game.Until(() => game.Find(Fashion + "List/Grid/7") != null, what: "the props");
			ClickItem(game, 7, "InfoBtn");
			game.Click(Fashion + "Info/Common/ToggleAll");
			game.Click(Fashion + "Info/Common/BuyBtn");
			// The item costs 600, more than the gold left after the earlier purchases, so buying
			// it is refused.
			See(game, "金币不足");
			Assert.Equal("600", game.Label(Fashion + "List/Grid/7/Price/Label"));

			// After the game is started again and logs in, the equipped wings are shown again, and
			// the unequipped pet 4 is not shown.
			game.Start();
			game.Login();
			game.Until(() => Hero.Find("Fashion/1") != null, what: "the wings worn in the lobby");
			Assert.Null(Hero.Find("Fashion/4"));
			game.Click(Menu + "DownBtn/Fashion");
			game.Until(() => game.Find(Fashion + "List/Grid/1/Info/Equiped") != null, what: "the wings listed as worn");
			ClickItem(game, 1, "InfoBtn");
			// Unequipping removes the worn mark from the list and the wings from the role.
			game.Click(Fashion + "Info/Common/UnEquipBtn");
			game.Until(() => game.Find(Fashion + "List/Grid/1/Info/Equiped") == null, what: "the wings taken off");
			Assert.Null(Hero.Find("Fashion/1"));
			game.NoErrors();
		}
	}

	/// <summary>Worn fashion goes into battle: the wings on the hero, the pet following it.</summary>
	[Fact]
	public void FashionWornInBattle()
	{
		using (var game = LobbyTests.Enter())
		{
			game.Click(Menu + "DownBtn/Fashion");
			game.Until(() => game.Find(Fashion + "List/Grid/1") != null, what: "the wings");
			ClickItem(game, 1, "InfoBtn");
			// Buys and equips wings 1 and pet 3, each only after the previous step's button has
			// appeared.
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Find(Fashion + "Info/Common/EquipBtn") != null, what: "the wings bought");
			game.Click(Fashion + "Info/Common/EquipBtn");
			game.Until(() => game.Find(Fashion + "Info/Common/UnEquipBtn") != null, what: "the wings worn");
			game.Click(Fashion + "Info/CloseBtn");
			game.Click(Fashion + "Tabs/5");
			game.Until(() => game.Find(Fashion + "List/Grid/3") != null, what: "the pets");
			ClickItem(game, 3, "InfoBtn");
			game.Click(Fashion + "Info/Common/BuyBtn");
			game.Until(() => game.Find(Fashion + "Info/Common/EquipBtn") != null, what: "the pet bought");
			game.Click(Fashion + "Info/Common/EquipBtn");
			game.Until(() => game.Find(Fashion + "Info/Common/UnEquipBtn") != null, what: "the pet worn");

			game.Start();
			// After the game is started again, the fight is entered; the hero wears the wings and
			// the pet follows it.
			Fight.Enter(game);
			Assert.NotNull(Fight.Hero.transform.Find("Fashion/1"));
			// Single fails unless exactly one PetFollow exists, so the pet is not spawned twice.
			// Its name is the fashion id, and its target is the hero.
			PetFollow pet = Object.FindObjectsOfType<PetFollow>().Single();
			Assert.Equal("3", pet.name);
			Assert.Same(Fight.Hero.transform, pet.Target);
			game.NoErrors();
		}
	}
}
