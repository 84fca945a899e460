using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using SocketIO;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>The login screen shows the version; a new player gets a random name and reaches the lobby with
	/// their name, id and currencies.</summary>
	[Fact]
	public void GuestLoginReachesTheLobby()
	{
		using (var game = new Game())
		{
			game.Until(() => !string.IsNullOrEmpty(game.Label("UILogin(Clone)/Version")), what: "the login screen");
			Assert.Equal("版本号：[00ff00]1.0.0[-]", game.Label("UILogin(Clone)/Version"));
			game.Login();
			var role = JALTEVIO.Framework.GameKernel.Get<EVBEZA.IDatacenter>().GetTheRoleData();
			Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("UserName")));
			Assert.Equal(PlayerPrefs.GetString("UserName"), role.m_strName);
			Assert.Contains("\"" + role.m_strName + "\"", game.Screen);
			Assert.Contains("\"数字ID:" + role.UID + "\"", game.Screen);
			Assert.Contains("\"" + StringUtility.TransferNumber(role.gold) + "\"", game.Screen);
			game.NoErrors();
		}
	}

	/// <summary>An old version refused: a server that wants a newer version answers errno 1, and the dialog's OK opens the
	/// download address the server gave.</summary>
	[Fact]
	public void AnOldVersionIsAskedToDownloadTheNewOne()
	{
		using (var game = new Game("--version 9.9.9 --download-url http://download.example/new.apk"))
		{
			game.Until(() => game.Find("UILogin(Clone)/WinLogin") != null, what: "the login screen");
			game.Click("UILogin(Clone)/WinLogin");
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the new-version dialog");
			Assert.Equal("有新版本,是否马上下载？", game.Label("ChoosePanel(Clone)/Content"));
			game.Click("ChoosePanel(Clone)/OkBtn");
			Assert.Equal("http://download.example/new.apk", Application.openedURL);
			Assert.Null(game.Find("ChoosePanel(Clone)"));
			Assert.Null(game.Find("UIMainMenu(Clone)"));
		}
	}

	/// <summary>The account switch from the device shows the WeChat button; WeChat sign-in asks the device,
	/// which never answers, and its callback on the login screen changes nothing.</summary>
	[Fact]
	public void WeChatSignInWaitsForTheDevice()
	{
		using (var game = new Game())
		{
			game.Until(() => game.Find("UILogin(Clone)/WinLogin") != null, what: "the login screen");
			game.Send("SocketIO", "OnQuitWxAccountBack", "");
			Assert.NotNull(game.Find("UILogin(Clone)/WxLogin"));
			Assert.Null(game.Find("UILogin(Clone)/StartBtn"));
			game.Click("UILogin(Clone)/WxLogin");
			Assert.Contains(AndroidJavaObject.Calls, c => c.StartsWith("weiLogin"));
			game.Send("SocketIO", "OnWXcallBack", "{\"nickname\":\"wx\",\"openid\":\"o1\",\"headimgurl\":\"\"}");
			game.Wait(1f);
			Assert.NotNull(game.Find("UILogin(Clone)/WxLogin"));
			Assert.Null(game.Find("UIMainMenu(Clone)"));
			game.NoErrors();
		}
	}

	/// <summary>A short absence changes nothing; after more than 120 s away the game asks the player to log in
	/// again and goes back to the login screen.</summary>
	[Fact]
	public void ALongAbsenceAsksToLogInAgain()
	{
		using (var game = new Game())
		{
			game.Login();
			FieldInfo left = typeof(SocketIOComponent).GetField("LastBackTimestamp", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
			game.Input(() => { Application.SetFocus(false); return true; });
			game.Input(() => { Application.SetFocus(true); return true; });
			game.Wait(1f);
			Assert.Null(game.Find("ChoosePanel(Clone)"));

			game.Input(() => { Application.SetFocus(false); return true; });
			left.SetValue(SocketIOComponent.Instance, (long)left.GetValue(SocketIOComponent.Instance) - 121);
			game.Input(() => { Application.SetFocus(true); return true; });
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the relogin dialog");
			Assert.Equal("和服务器断开连接，请重新登陆", game.Label("ChoosePanel(Clone)/Content"));
			game.Click("ChoosePanel(Clone)/OkBtn");
			game.Until(() => Application.loadedLevelName == "LoginScene" && game.Find("UILogin(Clone)/StartBtn") != null, what: "the login screen");
			Assert.Null(game.Find("UIMainMenu(Clone)"));
			game.NoErrors();
		}
	}

	/// <summary>When the server cuts the link the client connects again and sends RECONNECT_TO_SERVER, so the
	/// account answers the lobby's requests again.</summary>
	[Fact]
	public void ACutLinkReconnectsToTheSameAccount()
	{
		using (var game = new Game("--verbose"))
		{
			game.Login();
			new WebClient().DownloadString("http://127.0.0.1:" + game.Port + "/drop");
			game.Until(() => { lock (game.ServerErrors) return game.ServerErrors.Any(l => l.StartsWith("request 10002 ") && l.EndsWith("errno 0")); }, what: "the reconnect");
			game.Click("UIMainMenu(Clone)/DownBtn/Mail");
			game.Until(() => game.Find("UIMainMenu(Clone)/MailContainer/Yes/Grid/MailElement(Clone)") != null, what: "the mail list");
			game.NoErrors();
		}
	}

	/// <summary>A tip fades out and goes; the fixed tip and the award panel close from their buttons; the choose
	/// panel's cancel closes it without running the OK action.</summary>
	[Fact]
	public void SharedNoticesShowTheirTextAndClose()
	{
		using (var game = new Game())
		{
			game.Login();
			game.Input(() => { UISystem.Instance.showTip("提示一"); return true; });
			game.Until(() => game.Screen.Contains("\"提示一\""), what: "the tip");
			game.Until(() => game.Find("Tips(Clone)") == null, what: "the tip to go");

			game.Input(() => { UISystem.Instance.showFixedTip("固定提示"); return true; });
			Assert.Equal("固定提示", game.Label("FixedTip(Clone)/Content"));
			game.Click("FixedTip(Clone)/CloseBtn");
			Assert.Null(game.Find("FixedTip(Clone)"));

			game.Input(() => { UISystem.Instance.showAwardPanel(new List<AwardInfo> { new AwardInfo { m_awardType = 1, m_awardNum = 5 } }); return true; });
			Assert.Equal("X5", game.Label("AwardPanel(Clone)/Grid/AwardItem(Clone)/Num"));
			game.Click("AwardPanel(Clone)/CloseBtn");
			Assert.Null(game.Find("AwardPanel(Clone)"));

			game.Input(() => { Input.PressKey(KeyCode.Escape); return true; });
			game.Until(() => game.Find("ChoosePanel(Clone)") != null, what: "the quit dialog");
			game.Click("ChoosePanel(Clone)/CancelBtn");
			Assert.Null(game.Find("ChoosePanel(Clone)"));
			Assert.False(Application.quitRequested);
			game.NoErrors();
		}
	}

	/// <summary>Every log message goes into the socket component's buffer, which it writes out to outLog.txt in
	/// the persistent-data folder.</summary>
	[Fact]
	public void LogMessagesAreWrittenToTheLogFile()
	{
		using (var game = new Game())
		{
			global::Debug.enable = true;
			game.Login();
			global::Debug.enable = false;
			Assert.Contains("StartLoadingMainMenu_Scene", System.IO.File.ReadAllText(Application.persistentDataPath + "/outLog.txt"));
		}
	}
}
