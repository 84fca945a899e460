using UnityEngine;
using Xunit;

public class LoginTests
{
	[Fact]
	public void GuestLoginReachesTheLobby()
	{
		using (var game = new Game())
		{
			game.Login();
			Assert.Contains("UIMainMenu(Clone)", game.Screen);
			game.NoErrors();
		}
	}
}
