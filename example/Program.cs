// The start: loads 0Main, then plays the engine's part with the commands read from standard input,
// one a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Feeds commands to the game: Main builds the scenes through Scenes.Start, then passes each line
/// of standard input to Run until the input ends. Run splits the line on spaces and picks its
/// action by the first word; show returns a report that Main prints, and every other command
/// changes engine or game state and returns null. An exception from any command is printed as an
/// error line and the loop goes on, so one bad line does not end the run. Show and its helpers read
/// the engine's object list and static state without changing them.
/// </summary>
public static class Program {

	public static void Main () {
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				string shown = Run(line);
				if (shown != null)
					Console.WriteLine(shown);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	/// <summary>
	/// Runs one command; show returns what a person would see, the others null.
	/// </summary>
	public static string Run (string line) {
		// RemoveEmptyEntries makes repeated spaces harmless; an empty line gives no words, so
		// FirstOrDefault yields null and the default case throws.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault()) {
			case "load":
				// A number is taken as a build index, anything else as a scene name; with no
				// second word, w[1] throws and Main prints the error.
				if (int.TryParse(w[1], out int index))
					Application.LoadLevel(index);
				else
					Application.LoadLevel(w[1]);
				break;
			case "frames":
				Engine.Frames(int.Parse(w[1]));
				break;
			case "key":
				// The key counts for one frame only, since Engine.Frames clears it at the end of
				// each frame, so set it just before the frames that should see it.
				Input.key = Enum.Parse<KeyCode>(w[1]);
				break;
			case "axis":
				// Every word between the command and the last one forms the axis name, so "axis
				// Mouse X 0.5" sets "Mouse X" to 0.5; the invariant culture keeps the decimal
				// point the same on every machine.
				CrossPlatformInputManager.axes[string.Join(" ", w[1..^1])] = float.Parse(w[^1], CultureInfo.InvariantCulture);
				break;
			case "send":
				// An optional fourth word is passed as a string, which MonoBehaviour.Call converts
				// to the receiving method's parameter type.
				GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "touch":
				// Plays the physics' part: each side gets Enter then Stay with the other's
				// collider, and nothing is sent unless both names have an enabled collider on an
				// active object.
				Collider a = Touchable(w[1]), b = Touchable(w[2]);
				if (a != null && b != null)
					foreach (string message in new[] { "OnTriggerEnter", "OnTriggerStay" }) {
						a.gameObject.SendMessage(message, b);
						b.gameObject.SendMessage(message, a);
					}
				break;
			case "end":
				Animator animator = GameObject.Find(w[1]).GetComponent<Animator>();
				// Exits every state behaviour on the animator; for the player this is AttackState,
				// which sets canAttack again.
				foreach (StateMachineBehaviour state in animator.behaviours)
					state.OnStateExit(animator, new AnimatorStateInfo(), 0);
				break;
			case "show":
				return Show();
			default:
				throw new ArgumentException("unknown command: " + line);
		}
		return null;
	}

	// Of several objects of that name, the first whose collider is enabled and active.
	static Collider Touchable (string name) {
		return Engine.objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null && c.enabled);
	}

	static string Show () {
		List<string> lines = new List<string> {
			$"scene {Engine.names[Application.loadedLevel]}, timeScale {Time.timeScale}, ManticoreLast {PlayerPrefs.GetInt("ManticoreLast")}, ManticoreLock {PlayerPrefs.GetInt("ManticoreLock")}",
			$"music {Ads.obje.sound.clip.name} (played {Ads.obje.sound.plays} times), ads shown {InterstitialAd.shown.Count}, last address {Application.url ?? "none"}",
			"shown: " + string.Join(" | ", Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<RectTransform>() != null).Select(Describe))
		};
		// Player, camera and enemy lines are added only in scenes where an active object named
		// Player exists.
		GameObject player = GameObject.Find("Player");
		if (player != null) {
			Animator animator = player.GetComponent<Animator>();
			TPCamera camera = Camera.main.GetComponent<TPCamera>();
			// floats stays null until the animator's first SetFloat, so Speed reads 0 before then.
			lines.Add($"player at {player.transform.position}, facing {player.transform.forward}, triggers {animator.triggers}, last {animator.trigger ?? "none"}, Speed {animator.floats?["Speed"] ?? 0:F2}");
			lines.Add($"camera at {camera.transform.position}, pitch {camera.mouseY:F2}, yaw {camera.mouseX:F2}");
			lines.Add($"enemies {Count("Enemy(Clone)")}, blood {Count("Blood(Clone)")}");
		}
		return string.Join(Environment.NewLine, lines);
	}

	static int Count (string name) {
		return Engine.objects.Count(g => g.name == name && g.activeInHierarchy);
	}

	static string Describe (GameObject g) {
		Text text = g.GetComponent<Text>();
		Slider slider = g.GetComponent<Slider>();
		Button button = g.GetComponent<Button>();
		// A Text shows its quoted text, a Slider its name and value, anything else its name; a
		// full Health bar reads "Health 1.00".
		string shown = text != null ? "\"" + text.text + "\"" : slider != null ? $"{g.name} {slider.value:F2}" : g.name;
		if (button != null && !button.interactable)
			shown += " (locked)";
		Vector2 position = g.GetComponent<RectTransform>().anchoredPosition;
		// The position is appended only when it is not zero.
		return position == Vector2.zero ? shown : shown + " at " + position;
	}
}
