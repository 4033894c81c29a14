/*
 * Plays intro_01 and scene/game_over and checks their timed fades, captions and the scene each
 * loads next. It also checks how intro_01 turns the graphics entries of save_pref.xml into
 * quality, shadow and bloom settings.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class IntroGameOverTests : Play
{
	[Fact]
	public void IntroFadesInFollowsTheCameraShowsTheCaptionThenLoadsTheLevel()
	{
		Start();
		Load("intro_01");
		Image fader = Find("screen_fader").GetComponent<Image>();
		Text input = Find("misc_text_input").GetComponent<Text>();
		Assert.Equal(1f, fader.color.a, 2);
		Assert.False(Find("misc_text").activeSelf);
		// The intro camera is moved before the fade-in, so the test can check that cam_offset
		// takes its position.
		Find("intro_01_camera").transform.position = new Vector3(1, 2, 3);
		Wait(2.5f);
		Assert.True(fader.color.a < 0.01f);
		Assert.True(Find("misc_text").activeSelf);
		Assert.Equal(new Vector3(1, 2, 3), Find("cam_offset").transform.position);
		Wait(3f);
		Assert.False(Find("misc_text").activeSelf);
		Wait(9f);
		Assert.False(Logged("loaded map_01"));
		// The fader is dark at 14.5 s, but map_01 loads only during the next second, under the
		// LOADING caption.
		Assert.True(fader.color.a > 0.9f);
		Wait(1f);
		Assert.Equal(". . . LOADING . . .", input.text);
		Assert.True(Logged("loaded map_01"));
	}

	[Fact]
	public void EscapeOrReturnSkipsOnceTheFadeInIsOver()
	{
		foreach (string key in new[] { "Escape", "Return" })
		{
			Start();
			Load("intro_01");
			Wait(2.2f);
			Run("press " + key);
			// The key is pressed at 2.2 s, and the load follows between 1.7 s and 1.9 s later.
			Wait(1.7f);
			Assert.False(Logged("loaded map_01"));
			Wait(0.2f);
			Assert.True(Logged("loaded map_01"));
		}
	}

	[Fact]
	public void IntroAppliesTheSavedGraphicsOptionsOrTheFirstOfEachList()
	{
		Start();
		Load("intro_01");
		// With no save file, the first entry of each list applies: quality 0, no anti-aliasing,
		// 100 shadow distance, no sun shadows and bloom off.
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0, QualitySettings.antiAliasing);
		Assert.Equal(100f, QualitySettings.shadowDistance);
		Assert.Equal(LightShadows.None, Find("light_sun_shadow").GetComponent<Light>().shadows);
		Assert.False(Camera.main.GetComponent<Bloom>().enabled);

		File.WriteAllText(Save("save_pref.xml"), "<xml><graphic_options><resolution>9</resolution><antialiasing>2</antialiasing>"
			+ "<anisofilter>2</anisofilter><shadows>1</shadows><shadowsClip>3</shadowsClip><shadowsResol>1</shadowsResol>"
			+ "<vsync>2</vsync><water>1</water><filters>1</filters></graphic_options></xml>");
		// This load reads the file written above. The test expects antialiasing 2 to give 4
		// samples, shadowsClip 3 a distance of 750 and vsync 2 a vSyncCount of 2.
		Load("intro_01");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal(4, QualitySettings.antiAliasing);
		Assert.Equal(AnisotropicFiltering.ForceEnable, QualitySettings.anisotropicFiltering);
		Assert.Equal(750f, QualitySettings.shadowDistance);
		Assert.Equal(2, QualitySettings.vSyncCount);
		Assert.Equal(LightShadows.Hard, Find("light_sun_shadow").GetComponent<Light>().shadows);
		Assert.Equal(LightShadows.None, Find("light_fill").GetComponent<Light>().shadows);
		Assert.True(Camera.main.GetComponent<Bloom>().enabled);
	}

	[Fact]
	public void GameOverFadesInGrowsTheTitleThenLoadsTheMenu()
	{
		Start();
		Load("scene/game_over");
		Image fader = Find("screen_fader").GetComponent<Image>();
		Transform title = Find("title").transform;
		Assert.Equal(1f, fader.color.a);
		Wait(2.5f);
		Assert.Equal(0f, fader.color.a);
		// The title is scaled to about 1.25 by 2.5 s and to about 1.5 by 5.1 s, when the menu
		// loads.
		Assert.InRange(title.localScale.x, 1.24f, 1.26f);
		Wait(2.4f);
		Assert.True(fader.color.a > 0.8f);
		Assert.False(Logged("loaded scene/menu"));
		Wait(0.2f);
		Assert.True(Logged("loaded scene/menu"));
		Assert.InRange(title.localScale.x, 1.49f, 1.52f);
	}
}
