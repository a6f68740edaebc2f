/*
 * Enters levels through the level select and reads the "show" text to check each level's goals,
 * bars, player and camera motion, the win and death panels, pausing, HUD buttons and the spawn
 * cap. The Level helper resets the profile on every call, so a test that calls Level twice starts
 * over the second time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {

	static string Level (int level, params string[] commands) {
		Play.Start("load 1Levels", "send Levels GoLevel " + level);
		return Play.Run(commands);
	}

	[Fact]
	public void TheLevelNumberSetsModeGoalsPlaceHeadingAndEnemies () {
		string shown = Level(7, "show");
		// Level 7 is a coin level with a goal of 5 coins, and its bar starts empty.
		Assert.Contains("Coins 0.00 | \"FIND <color=#ffff00ff>5 COINS</color>", shown);
		Assert.Contains("player at (214.27, 42.05, 159.74), facing (-0.64, 0.00, 0.77)", shown);
		Assert.Contains("enemies 15,", shown);
		// The goal text is gone after 200 frames.
		Assert.DoesNotContain("FIND", Play.Run("frames 200", "show"));
		// Level 10 is a kill level: 30 people in 160 seconds, with the Time bar starting full.
		Assert.Contains("People 0.00 | Time 1.00 | \"KILL <color=#ff0000ff>30 PEOPLE</color> IN <color=#ffff00ff>160</color> SECONDS!\"", Level(10, "show"));
	}

	[Fact]
	public void TouchedCoinsFillTheBarAndAllOfThemComplete () {
		// On level 1 each coin adds 0.25, so the fourth coin completes the level and saves
		// ManticoreLock 2.
		Assert.Contains("Coins 0.25", Level(1, "touch Player Coin", "show"));
		Assert.Contains("Coins 0.75", Play.Run("touch Player Coin", "touch Player Coin", "show"));
		Assert.Contains("ManticoreLock 2", Play.Run("touch Player Coin", "frames 150", "show"));
		Assert.Contains("Completed | \"COMPLETE!\" | Stars | Next", Play.Run("show"));
	}

	[Fact]
	public void WinningAnOlderLevelOpensNothing () {
		Scenes.Start();
		PlayerPrefs.SetInt("ManticoreLock", 3);
		Play.Run("load 1Levels", "send Levels GoLevel 1");
		Play.Press("C", 4);
		Assert.Contains("COMPLETE!", Play.Run("frames 150", "show"));
		Assert.Equal(3, PlayerPrefs.GetInt("ManticoreLock"));
	}

	[Fact]
	public void HealthDrainsEachSecondAndAtZeroTheBeastDies () {
		// Health drops 0.04 in 100 frames. The remaining 0.96 takes 2400 more frames at that rate,
		// and 2401 frames reach the death.
		Assert.Contains("Health 0.96", Level(4, "frames 100", "show"));
		Assert.Contains("last Die", Play.Run("frames 2401", "show"));
		// A death shows DEAD! with a More button instead of Stars and Next.
		Assert.Contains("Completed | \"DEAD!\" | More", Play.Run("frames 150", "show"));
	}

	[Fact]
	public void PeopleSpawnWanderAndRunCryingFromThePlayer () {
		Level(2);
		GameObject[] people = Engine.objects.Where(g => g.name == "Enemy(Clone)").ToArray();
		Assert.Equal(10, people.Length);
		// Each person has exactly one active child whose name starts with Body.
		Assert.All(people, p => Assert.Single(Engine.objects, g => g.transform.parent == p.transform && g.activeInHierarchy && g.name.StartsWith("Body")));
		Vector3[] places = people.Select(p => p.transform.position).ToArray();
		// The 11th person spawns within 201 frames.
		Assert.Contains("enemies 11,", Play.Run("frames 201", "show"));
		Assert.Contains(people, p => p.GetComponent<Animator>().trigger == "Walk" && p.transform.position.ToString() != places[System.Array.IndexOf(people, p)].ToString());
		// Touching Trigger with Player makes the first person run at speed 3 or more and play its
		// cry once.
		Play.Run("touch Trigger Player", "frames 50");
		Assert.Equal("Run", people[0].GetComponent<Animator>().trigger);
		Assert.True(people[0].GetComponent<NavMeshAgent>().speed >= 3);
		Assert.Equal(1, people[0].GetComponent<Animator>().GetComponentInChildren<AudioSource>().plays);
	}

	[Fact]
	public void TheStickMovesAndTurnsThePlayerAndSprintIsFaster () {
		Assert.Contains("player at (223.74, 3.16, 306.17), facing (0.00, 0.00, 1.00), triggers 0, last none, Speed 1.00", Level(1, "axis Vertical 1", "frames 50", "show"));
		// Sprinting for 50 frames moves the player 7.5 along z (306.17 to 313.67) and shows Speed
		// 1.50.
		Assert.Contains("player at (223.74, 3.16, 313.67), facing (0.00, 0.00, 1.00), triggers 0, last none, Speed 1.50", Play.Run("send Player SetSprint true", "frames 50", "show"));
		Play.Run("axis Vertical 0", "axis Horizontal 1", "frames 100");
		Assert.True(Play.Get<Player>("Player").transform.forward.x > 0.99f);
		AudioSource steps = Play.Get<Player>("Player").footSounder;
		// Footsteps 9 frames apart give one play, and a gap of 10 frames gives a second play.
		Play.Run("send Player PlayFootStep", "frames 9", "send Player PlayFootStep");
		Assert.Equal(1, steps.plays);
		Play.Run("frames 1", "send Player PlayFootStep");
		Assert.Equal(2, steps.plays);
	}

	[Fact]
	public void TheMouseOrbitsTheCameraWithinItsPitchLimitAndItFollows () {
		// Mouse X at 1 for 10 frames gives yaw 20, which is 2 a frame.
		Assert.Contains("camera at (221.69, 3.16, 295.53), pitch 0.00, yaw 20.00", Level(1, "axis Mouse X 1", "frames 10", "show"));
		// Mouse X is still 1, so 5 more frames give yaw 30. The huge Mouse Y stops pitch at 80.
		Assert.Contains("pitch 80.00, yaw 30.00", Play.Run("axis Mouse Y -1000", "frames 5", "show"));
	}

	[Fact]
	public void AWinRoarsAndShowsStarsAndNextAfter3Seconds () {
		Level(1);
		Play.Press("C", 4);
		// 149 frames after the fourth coin, the Roar has played but no panel shows. On frame 150
		// the panel shows and the Player component is off.
		string shown = Play.Run("frames 149", "show");
		Assert.Contains("last Roar", shown);
		Assert.DoesNotContain("Completed", shown);
		Assert.Contains("Completed | \"COMPLETE!\" | Stars | Next", Play.Run("frames 1", "show"));
		Assert.False(Play.Get<Player>("Player").enabled);
	}

	[Fact]
	public void PauseStopsTimeTimerDrainAndSpawns () {
		string before = Level(2, "frames 200", "key Escape", "frames 1", "show");
		Assert.Contains("timeScale 0", before);
		Assert.Contains("| Paused", before);
		// While paused, 500 frames leave the shown text unchanged.
		Assert.Equal(before, Play.Run("frames 500", "show"));
		string after = Play.Run("send Manager SetPaused", "frames 50", "show");
		Assert.DoesNotContain("Paused", after);
		// After unpausing, the 11th person arrives within 50 frames, because the spawn clock kept
		// the 200 frames counted before the pause.
		Assert.Contains("enemies 11,", after);
	}

	[Fact]
	public void HudButtonsLoadLevelsRestartNextAndOpenTheStore () {
		// NextLevel saves the next level number and loads its scene. Level 5 loads Level2, level 4
		// loads Level1, and next after level 16 goes to 0Main while the saved number stays 16.
		Assert.StartsWith("scene Level2, timeScale 1, ManticoreLast 5", Level(4, "send Manager NextLevel", "show"));
		Assert.StartsWith("scene Level2, timeScale 1, ManticoreLast 5", Play.Run("send Manager RestartLevel", "show"));
		Assert.Contains("last address market://search?q=Elrerex,", Play.Run("send Manager MoreGames", "show"));
		Assert.StartsWith("scene 1Levels", Play.Run("send Manager GoLevels", "show"));
		Assert.StartsWith("scene Level1, timeScale 1, ManticoreLast 4", Play.Run("send Levels GoLevel 3", "send Manager NextLevel", "show"));
		Assert.StartsWith("scene 0Main, timeScale 1, ManticoreLast 16", Play.Run("load 1Levels", "send Levels GoLevel 16", "send Manager NextLevel", "show"));
	}

	[Fact]
	public void TestKeysCollectACoinAndCountAKill () {
		Assert.Contains("Coins 0.25", Level(1, "key C", "frames 1", "show"));
		// On level 2, C does not move Coins, while K counts a kill as People 0.05 and leaves blood
		// at (1, 3, 1).
		string shown = Level(2, "key K", "frames 1", "key C", "frames 1", "show");
		Assert.Contains("Coins 0.00 | People 0.05", shown);
		Assert.Equal("(1.00, 3.00, 1.00)", GameObject.Find("Blood(Clone)").transform.position.ToString());
	}

	[Fact]
	public void TheSpawnClockHoldsAtTheCapAndGoesOnAfterAKill () {
		Assert.Contains("enemies 25,", Level(3, "frames 2050", "show"));
		// Level 3 holds at 25 people. After the K kill, the 26th person arrives 202 frames later,
		// not at once.
		Assert.Contains("enemies 25,", Play.Run("frames 500", "key K", "frames 200", "show"));
		Assert.Contains("enemies 26,", Play.Run("frames 2", "show"));
	}
}
