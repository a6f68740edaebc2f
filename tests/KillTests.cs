/*
 * Drives the game through Play's text commands to check what a bite does: blood, the Health and
 * People bars, hiding and respawning the person, gating the next attack, and level 2's kill goal.
 * Each test starts a new profile with Play.Start, and each later Play.Run acts on the state left
 * by the commands before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KillTests {

	[Fact]
	public void TheBiteKillsThePersonItTouchesOnlyWhileEnabled () {
		// The first touch comes before EnableBiteCollider, so it must leave no blood. This shows a
		// touch only kills once the collider has been switched on.
		Play.Start("load 1Levels", "send Levels GoLevel 2", "frames 100", "send Player Attack", "touch Bite Enemy(Clone)");
		Assert.Null(GameObject.Find("Blood(Clone)"));
		GameObject person = GameObject.Find("Enemy(Clone)");
		Vector3 place = person.transform.position;
		Play.Run("send Player EnableBiteCollider 1", "touch Bite Enemy(Clone)");
		// Blood appears 2 units above where the person stood.
		Assert.Equal((place + new Vector3(0, 2, 0)).ToString(), GameObject.Find("Blood(Clone)").transform.position.ToString());
		// One kill of level 2's 20 gives People 1/20 = 0.05, and Health stays full at 1.
		Assert.Equal((1f, 0.05f), (Play.Get<Slider>("Health").value, Play.Get<Slider>("People").value));
		// The body stays for 149 frames and is hidden on the 150th.
		Play.Run("frames 149");
		Assert.True(person.activeInHierarchy);
		Play.Run("frames 1");
		Assert.False(person.activeInHierarchy);
		Play.Run("frames 200");
		Assert.True(person.activeInHierarchy);
		// The person is active again, and there are 11 clones: the 10 from the start plus one
		// spawned later.
		Assert.Equal(11, Engine.objects.Count(g => g.name == "Enemy(Clone)"));
	}

	[Fact]
	public void TheNextAttackWaitsForTheAttackStateToEnd () {
		Play.Start("load 1Levels", "send Levels GoLevel 2", "send Player Attack", "send Player Attack");
		Animator animator = Play.Get<Animator>("Player");
		// The second Attack came while the first was still playing, so it was dropped. "end
		// Player" ends that state, and then an Attack counts.
		Assert.Equal(1, animator.triggers);
		Play.Run("end Player", "send Player Attack");
		Assert.Equal(2, animator.triggers);
	}

	[Fact]
	public void The20thKillCompletesLevel2 () {
		Play.Start("load 1Levels", "send Levels GoLevel 2", "send Player EnableBiteCollider 1");
		for (int i = 0; i < 19; i ++)
			Play.Run("touch Bite Enemy(Clone)", "frames 200");
		// After 19 kills and 150 more frames there is no panel yet. The 20th kill shows the win
		// panel 150 frames later.
		Assert.DoesNotContain("COMPLETE!", Play.Run("frames 150", "show"));
		Assert.Contains("Completed | \"COMPLETE!\" | Stars | Next", Play.Run("touch Bite Enemy(Clone)", "frames 150", "show"));
	}
}
