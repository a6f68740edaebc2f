// Builds the five scenes in code, as the engine would load them from the game's build.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds each scene's objects in code. Start resets the engine with five scene names and one
/// builder per build index (the three levels share Level), clears statics that the reset leaves
/// alone, and loads index 0. Each builder creates objects through Make and Ui and fills the game
/// components' public fields, as a scene file would. Builders run while the engine is loading, so
/// Awake, OnEnable and Start run only after the builder returns, when every field set here is
/// already in place.
/// </summary>
public static class Scenes {

	/// <summary>
	/// A new start on a new profile: resets the engine and the game's statics, then loads 0Main.
	/// </summary>
	public static void Start () {
		Engine.Reset(new[] { "0Main", "1Levels", "Level1", "Level2", "Level3" }, new Action[] { Menu, LevelSelect, Level, Level, Level });
		// Ads.obje is a static field that Engine.Reset does not touch, so it is cleared here, as
		// are the ad log and the virtual axes.
		Ads.obje = null;
		InterstitialAd.shown.Clear();
		CrossPlatformInputManager.axes.Clear();
		// Index 0 is 0Main, so this runs Menu.
		Application.LoadLevel(0);
	}

	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		GameObject g = new GameObject(name);
		g.tag = tag;
		if (parent != null)
			g.transform.parent = parent.transform;
		// A new GameObject starts active, so only false changes anything here; during loading,
		// SetActive(true) wakes no behaviours, because Engine.Load does that for the whole scene
		// afterwards.
		g.SetActive(active);
		return g;
	}

	// A HUD object: it has a RectTransform, and the example's show lists it while it is shown.
	static GameObject Ui (string name, GameObject parent = null, bool active = true) {
		GameObject g = Make(name, parent, active);
		g.AddComponent<RectTransform>();
		return g;
	}

	static Slider Bar (string name, float value, bool active) {
		// The slider clamps its value to 0..1.
		Slider s = Ui(name, null, active).AddComponent<Slider>();
		s.value = value;
		return s;
	}

	static AudioClip[] Clips (params string[] names) {
		// Each clip carries only a name, which show prints for the music.
		return names.Select(n => new AudioClip { name = n }).ToArray();
	}

	static GameObject[] Parts (string name, int count, GameObject parent) {
		// Parts("Body", 6, e) makes Body0 to Body5 as children of e.
		return Enumerable.Range(0, count).Select(i => Make(name + i, parent)).ToArray();
	}

	static void Menu () {
		// The menu music starts here, and each Play raises the source's plays count that show
		// prints.
		GameObject g = Make("Ads");
		Ads ads = g.AddComponent<Ads>();
		ads.sound = g.AddComponent<AudioSource>();
		ads.sounds = Clips("Menu", "Game");
		ads.sound.clip = ads.sounds[0];
		ads.sound.Play();
	}

	static void LevelSelect () {
		GameObject g = Make("Levels");
		Levels levels = g.AddComponent<Levels>();
		g.AddComponent<AudioSource>();
		levels.border = Ui("Border").GetComponent<RectTransform>();
		// Area2 starts hidden; i / 8 puts buttons 1 to 8 under Area1 and 9 to 16 under Area2.
		levels.areas = new[] { Ui("Area1"), Ui("Area2", null, false) };
		levels.levelButtons = new Button[16];
		levels.levelTexts = new GameObject[16];
		levels.locks = new GameObject[16];
		for (int i = 0; i < 16; i ++) {
			GameObject button = Ui("Level" + (i + 1), levels.areas[i / 8]);
			levels.levelButtons[i] = button.AddComponent<Button>();
			// Each button's number and lock children start hidden.
			levels.levelTexts[i] = Ui("Number", button, false);
			levels.levelTexts[i].AddComponent<Text>().text = "" + (i + 1);
			levels.locks[i] = Ui("Lock", button, false);
		}
	}

	static void Level () {
		GameObject m = Make("Manager");
		GameManager manager = m.AddComponent<GameManager>();
		m.AddComponent<AudioSource>();
		manager.healthSlider = Bar("Health", 1, true);
		manager.coinSlider = Bar("Coins", 0, true);
		// Health starts full and Coins empty; the People and Time bars start hidden.
		manager.peopleSlider = Bar("People", 0, false);
		manager.timeSlider = Bar("Time", 1, false);
		manager.missionText = Ui("Mission").AddComponent<Text>();
		manager.pausedPanel = Ui("Paused", null, false);
		manager.completedPanel = Ui("Completed", null, false);
		manager.completeText = Ui("Result", manager.completedPanel).AddComponent<Text>();
		manager.stars = Ui("Stars", manager.completedPanel, false);
		manager.moreNext = new[] { Ui("Next", manager.completedPanel, false), Ui("More", manager.completedPanel, false) };
		manager.collectSound = Clips("Collect")[0];
		manager.bloodSound = Clips("Blood")[0];
		// Three inactive groups of Collect-tagged coins: j runs to 4 + i, giving 4, 5 and 6 coins.
		manager.coinHolders = new GameObject[3];
		for (int i = 0; i < 3; i ++) {
			manager.coinHolders[i] = Make("Coins" + (i + 1), null, false);
			for (int j = 0; j < 4 + i; j ++)
				Make("Coin", manager.coinHolders[i], true, "Collect").AddComponent<SphereCollider>();
		}
		manager.blood = Make("Blood", null, false);
		manager.enemy = Enemy();
		for (int i = 0; i < 4; i ++)
			Make("Path", null, true, "Path").transform.position = new Vector3(i * 20, 0, i % 2 * 20);

		GameObject p = Make("Player", null, true, "Player");
		Player player = p.AddComponent<Player>();
		player.moveSpeed = 5;
		p.AddComponent<AudioSource>();
		player.footSounder = p.AddComponent<AudioSource>();
		player.footsteps = Clips("Step0", "Step1");
		player.attackSounds = Clips("Attack0", "Attack1");
		player.dieSound = Clips("Die")[0];
		player.roarSound = Clips("Roar")[0];
		// The animator's state behaviours are what the example's end command calls.
		p.AddComponent<Animator>().behaviours = new StateMachineBehaviour[] { new AttackState() };
		p.AddComponent<CharacterController>();
		// Bite and Claw start disabled, so Touchable skips them until something enables them.
		player.biteCollider = Weapon("Bite", p);
		player.clawCollider = Weapon("Claw", p);
		// A child of the Player tagged MainCamera, which Camera.main finds; its TPCamera follows
		// the player.
		GameObject c = Make("Main Camera", p, true, "MainCamera");
		c.AddComponent<Camera>();
		c.AddComponent<TPCamera>().target = p.transform;
	}

	static SphereCollider Weapon (string name, GameObject player) {
		GameObject g = Make(name, player);
		g.AddComponent<Weapon>();
		SphereCollider collider = g.AddComponent<SphereCollider>();
		collider.enabled = false;
		return collider;
	}

	// The prefab of a person: inactive, cloned by the manager's pool.
	static GameObject Enemy () {
		// Tagged Enemy, which Weapon.OnTriggerEnter checks before it kills.
		GameObject e = Make("Enemy", null, false, "Enemy");
		e.AddComponent<NavMeshAgent>();
		e.AddComponent<Animator>();
		e.AddComponent<CapsuleCollider>();
		// The trigger child holds the EnemyActivator that Weapon reaches through
		// GetComponentInChildren on the enemy.
		GameObject t = Make("Trigger", e);
		EnemyActivator activator = t.AddComponent<EnemyActivator>();
		t.AddComponent<AudioSource>();
		t.AddComponent<SphereCollider>();
		activator.helpSounds = Clips("Help0", "Help1", "Help2", "Help3", "Help4");
		activator.bodies = Parts("Body", 6, e);
		activator.hats = Parts("Hat", 5, e);
		activator.ponnyTail = Make("PonyTail", e);
		return e;
	}
}
