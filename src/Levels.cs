/*
 * Level-select screen. It locks each of the 16 buttons above the saved unlock count and shows one
 * of two button areas. A level starts by saving its number and loading one of three scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {

	private int levelLock;

	public RectTransform border;
	private int activeArea;
	public GameObject[] areas;
	public Button[] levelButtons;
	public GameObject[] levelTexts;
	public GameObject[] locks;

	private AudioSource sounder;

	void Start () {
		Time.timeScale = 1;
		levelLock = PlayerPrefs.GetInt("ManticoreLock",1);
		for (int i = 0; i < 16; i ++) {
			if (levelLock < i + 1) {
				levelButtons[i].interactable = false;
				locks[i].SetActive(true);
			} else {
				levelTexts[i].SetActive(true);
			}
		}
		// With more than 8 levels unlocked, the second area opens first.
		if (levelLock > 8)
			SetAreaLast(1);
		else
			SetAreaLast(0);
		sounder = GetComponent<AudioSource>();
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("0Main");
	}

	public void SetArea (int i) {
		if (i == activeArea)
			return;
		sounder.Play();
		SetAreaLast(i);
	}
	/// <summary>
	/// Moves the border under the chosen tab and swaps the shown area. activeArea starts at 0.
	/// </summary>
	void SetAreaLast (int i) {
		border.anchoredPosition = new Vector2(i == 0 ? -200 : 200,75);
		areas[activeArea].SetActive(false);
		areas[i].SetActive(true);
		activeArea = i;
	}

	public void GoLevel (int i) {
		sounder.Play();
		PlayerPrefs.SetInt("ManticoreLast",i);
		int num = 1;
		// Levels cycle over three scenes: 7 loads Level1, 8 loads Level2, 9 loads Level3.
		if (i == 2 || i == 5 || i == 8 || i == 11 || i == 14)
			num = 2;
		else if (i == 3 || i == 6 || i == 9 || i == 12 || i == 15)
			num = 3;
		Application.LoadLevel("Level" + num);
	}
}
