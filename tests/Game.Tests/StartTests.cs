/*
 * Restarts the game and checks that the CI scene is still showing after one second and LogIn after
 * two.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void LogoSceneMovesToLogin()
	{
		TestGame.Restart();
		Assert.Equal("CI", Application.loadedLevelName);
		Commands.Wait(1f);
		Assert.Equal("CI", Application.loadedLevelName);
		Commands.Wait(1f);
		Assert.Equal("LogIn", Application.loadedLevelName);
	}
}
