/*
 * Checks the one Ads object that lasts across scenes, with its music and its interstitial timer,
 * and checks how the level select opens levels from saved progress. Each test starts on a new
 * profile.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void MusicKeepsOneSourceAndSwitchesTrackByScene () {
		Play.Start("load 1Levels");
		AudioSource music = Ads.obje.sound;
		Assert.Equal(("Menu", 1), (music.clip.name, music.plays));
		Play.Run("send Levels GoLevel 1");
		Assert.Equal(("Game", 2), (music.clip.name, music.plays));
		Play.Run("load 0Main");
		Assert.Equal(("Menu", 3), (music.clip.name, music.plays));
		Assert.Single(Engine.objects, g => g.name == "Ads" && g.activeInHierarchy);
	}

	[Fact]
	public void AnInterstitialIsShownEvery180Seconds () {
		// Nothing is shown at 8999 frames. The 9000th frame shows one ad, and 9000 more frames
		// show a second.
		Play.Start("frames 8999");
		Assert.Empty(InterstitialAd.shown);
		Play.Run("frames 1");
		Assert.Equal(new[] { "XXX" }, InterstitialAd.shown);
		Play.Run("frames 9000");
		Assert.Equal(2, InterstitialAd.shown.Count);
	}

	[Fact]
	public void LevelSelectOpensLevelsBySavedProgress () {
		Scenes.Start();
		PlayerPrefs.SetInt("ManticoreLock", 10);
		// With lock 10, levels up to 10 are open and 11 is locked. The view opens on the second
		// area, with Border at x 200, and SetArea 0 moves it to -200.
		Assert.Contains("Border at (200.00, 75.00) | Area2 | Level9 | \"9\" | Level10 | \"10\" | Level11 (locked) | Lock |", Play.Run("load 1Levels", "show"));
		Assert.Contains("Border at (-200.00, 75.00) | Area1 | Level1 | \"1\" |", Play.Run("send Levels SetArea 0", "show"));
		Assert.StartsWith("scene 0Main", Play.Run("key Escape", "frames 1", "show"));
	}

	[Fact]
	public void GoLevelSavesTheLevelAndLoadsItsGroup () {
		// GoLevel saves ManticoreLast 11 and loads scene Level2.
		Assert.StartsWith("scene Level2, timeScale 1, ManticoreLast 11", Play.Start("load 1Levels", "send Levels GoLevel 11", "show"));
	}

	[Fact]
	public void ANewProfileOpensLevel1AndItsWinOpensLevel2 () {
		// A new profile opens only Level1, and winning it with four coins opens Level2.
		Assert.Contains("Area1 | Level1 | \"1\" | Level2 (locked) |", Play.Start("load 1Levels", "show"));
		Play.Run("send Levels GoLevel 1");
		Play.Press("C", 4);
		Assert.Contains("Level2 | \"2\" | Level3 (locked) |", Play.Run("load 1Levels", "show"));
	}
}
