using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

public class LoginTests
{
	/// <summary>J1: the login screen shows the version; a new player gets a random name and reaches the lobby with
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

	/// <summary>J1 refused: a server that wants a newer version answers errno 1, and the dialog's OK opens the
	/// download address the server gave (as JSON text, as the code passes it).</summary>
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
			Assert.Equal("\"http://download.example/new.apk\"", Application.openedURL);
			Assert.Null(game.Find("ChoosePanel(Clone)"));
			Assert.Null(game.Find("UIMainMenu(Clone)"));
		}
	}

	/// <summary>J2/J3: the account switch from the device shows the WeChat button; WeChat sign-in asks the device,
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

	/// <summary>J17: every log message goes into the socket component's buffer, which nothing writes out.</summary>
	[Fact]
	public void LogMessagesAreBuffered()
	{
		using (var game = new Game())
		{
			game.Until(() => GameObject.Find("SocketIO") != null, what: "the socket");
			UnityEngine.Debug.Log("a line to keep");
			var buffer = (System.Collections.Generic.List<string>)typeof(SocketIOComponent)
				.GetField("mWriteTxt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			Assert.Contains("a line to keep", buffer);
		}
	}
}
