/*
 * Starts the shell and checks that the main menu slides in from off the right, settles within two
 * seconds with all its buttons, and logs no errors.
 */
using UnityEngine;
using Xunit;

public class ShellTests
{
	[Fact]
	public void MainMenuSlidesInAtStart()
	{
		Play.Start();
		Assert.True(Play.Find("singlePlayerUp").rect.x > 700);
		Host.Run(2);
		Assert.Equal(new Rect(250, 235, 220, 50).ToString(), Play.Find("singlePlayerUp").rect.ToString());
		foreach (string texture in new[] { "mainMenuBackground", "multiPlayerUp", "tutorialUp", "storeButtonUp", "optionsButtonUp" })
			Assert.True(Play.Shows(texture), texture);
		Assert.Empty(Host.errors);
	}
}
