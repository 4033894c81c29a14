/*
 * Checks the disclaimer scene that the program starts in: its fade, when it hands over to the
 * menu, and how the screen resolution and fullscreen flag are chosen from save_pref.xml or from
 * the display's modes.
 */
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
		// At 1.2 s the fader is clear to one decimal and the menu has not loaded; by 6.2 s the
		// screen is dark again and the menu has loaded.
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

	[Fact]
	public void AFirstLaunchPicks1024x768OrTheFirstModeOfADisplayWithoutIt()
	{
		// 1024x768 sits at index 2 of these modes, so index 2 is what the menu saves as the
		// resolution.
		Screen.modes = new[] { Mode(800, 600), Mode(1024, 600), Mode(1024, 768), Mode(1366, 768) };
		Start();
		Assert.Equal(768, Screen.height);
		Wait(7f);	// the menu stores its first options
		Assert.Equal(768, Screen.height);
		Assert.Contains("<resolution>2</resolution>", File.ReadAllText(Save("save_pref.xml")));

		File.Delete(Save("save_pref.xml"));
		// This display has no 1024x768, so the first mode, 800x600, is used.
		Screen.modes = new[] { Mode(800, 600), Mode(1280, 720) };
		Start();
		Wait(7f);
		Assert.True(Logged("loaded scene/menu"));
		Assert.Equal(800, Screen.width);
	}

	[Fact]
	public void ASavedResolutionBeyondTheDisplaysModesFallsBackToItsLast()
	{
		// Index 9 is beyond the modes. The test expects the last mode, 1920 wide, to hold even
		// after map_01 loads, with no engine errors.
		File.WriteAllText(Save("save_pref.xml"), "<xml><graphic_options><resolution>9</resolution></graphic_options></xml>");
		Start();
		Assert.Equal(1920, Screen.width);
		Wait(7f);
		Load("map_01");
		Assert.Empty(Engine.errors);
		Assert.Equal(1920, Screen.width);
	}
}
