using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DisclaimerTests : Play
{
	[Fact]
	public void FadesInHoldsFadesOutThenLoadsTheMenu()
	{
		Start();
		Image fader = Find("screen_fader").GetComponent<Image>();
		Wait(1.2f);
		Assert.Equal(0f, fader.color.a, 1);
		Assert.False(Logged("loaded scene/menu"));
		Wait(5f);
		Assert.True(fader.color.a > 0.9f);
		Assert.True(Logged("loaded scene/menu"));
		Assert.Equal(1024, Screen.width);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void AppliesTheSavedResolutionAndFullscreen()
	{
		File.WriteAllText(Save("save_pref.xml"), "<xml><graphic_options><resolution>3</resolution><fullscreen>1</fullscreen></graphic_options></xml>");
		Start();
		Assert.Equal(Screen.resolutions[3].width, Screen.width);
		Assert.True(Screen.fullScreen);
	}
}
