using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstStartSeedsFiftyLevelEntriesAndTheSettings()
	{
		Play.Start("Main Menu");
		Play.Frames(2);
		string[] levels = SafePlayerPrefsX.GetStringArray("LevelSelectMenu", "", 0);
		Assert.Equal(50, levels.Length);
		for (int i = 0; i < 50; i++)
			Assert.Equal(i == 0 || i == 15 || i == 30 ? "1,0,0,0,0" : "0,0,0,0,0", levels[i]);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("Music", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("JoystickPos", -1));
		Play.NoErrors();
	}
}
