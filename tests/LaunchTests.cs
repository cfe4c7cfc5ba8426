/*
 * Takes a new save through the opening, the naming and the first home tap. It then restarts the
 * save to check that home opens directly with the name and the one heart kept.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void AnEmptySavePlaysTheOpeningAndOnceNamedARestartOpensHome()
	{
		string save = Play.NewSave();
		Host host = Play.Start(save);
		host.Wait(2);
		Assert.Equal("StoryScene", Engine.SceneName);
		Assert.Contains("text StoryScene/contents/scriptFull/Text: One morning", host.Show());
		Assert.Contains("button StoryScene/btnSkip", host.Show());
		// Three pages pass half a second apart; the fourth Next ends the opening and opens
		// NameScene.
		for (int i = 0; i < 3; i++) { host.Run("click StoryScene/btnNext"); host.Wait(0.5f); }
		host.Run("click StoryScene/btnNext");
		host.Wait(1);
		Assert.Equal("NameScene", Engine.SceneName);
		host.Run("type NameScene/name/input Taro");
		host.Run("click NameScene/name/btnOk");
		host.Wait(2);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Contains("howtoPanel/info: Tap the screen ten times!", host.Show());
		host.Run("click IndexScene/btnAttack");
		host.Run("quit");

		host = Play.Start(save);
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Equal("Taro", PlayerPrefs.GetString("1_playerName"));
		Assert.Contains("text header/hearts: 1", host.Show());
		Assert.Empty(Engine.Errors);
	}
}
