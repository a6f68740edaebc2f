/*
 * Runs one level. It reads the saved level number, applies that level's goal and tuning, spawns
 * pooled enemies, drains health every frame, and ends the level once, on a win or a loss. Player
 * reports coin pickups and kills into CollectCoin and KilledEnemy. These update the sliders, whose
 * checks call GameFinished. Awake must run SetLevel before anything reads mode or the counts.
 * GameFinished sets a flag that stops Update and makes later calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// SetStats picks this per level. Awake and the coin and kill methods branch on it, so only one
	/// of the two goals is tracked.
	/// </summary>
	public Mode mode;
	public enum Mode
	{
		Collect,
		KillPeople
	}

	/// <summary>
	/// Indexed by the coin-holder argument of SetStats. Only the chosen holder is switched on, and
	/// only in Collect mode.
	/// </summary>
	public GameObject[] coinHolders;

	[Header("MANAGER")]
	[Range(0,100)] public int enemyToKill;
	[Range(50,200)] public int killTime; 
	/// <summary>
	/// Health lost per second of scaled time. With a full value of 1, which KilledEnemy sets, 0.02
	/// empties the slider in 50 seconds.
	/// </summary>
	[Range(0.01f,0.05f)][Space(5)] public float healthTimer;
	[Range(0,20)][Space(5)] public int firstEnemyCount = 5;
	[Range(0,50)] public int maximumEnemyAlive;
	[Range(0,10f)] public float timeBetweenSpawns = 5f;
	private int killedEnemy;
	/// <summary>
	/// Rises in CreateEnemy and falls in KilledEnemy. Update spawns only while this is below
	/// maximumEnemyAlive.
	/// </summary>
	private int activeEnemy;
	/// <summary>
	/// Seconds gathered toward the next spawn. It grows only while under the cap and resets after
	/// each spawn.
	/// </summary>
	private float spawnTime;

	[Header("SLIDERS")][Space(5)]
	public Slider healthSlider;
	public Slider coinSlider;
	public Slider peopleSlider;
	public Slider timeSlider;
	private int totalCoin;
	private int collectedCoin;

	[Space(5)][Header("HUD OBJECTS")]
	public GameObject pausedPanel; 
	public GameObject completedPanel;
	public GameObject stars;
	public GameObject[] moreNext;
	public Text completeText; 
	public Text missionText;
	private bool paused;
	private bool gameFinished;

	[Space(5)][Header("SOUND")]
	public AudioClip collectSound;
	public AudioClip bloodSound;
	private AudioSource sounder;

	[Space(5)][Header("PREFABS")]
	public GameObject blood;
	public GameObject enemy;
	private Transform[] paths;
	private int currentLevel;
	private GameObject playerObject;

	//pools
	private List<GameObject> enemyPool = new List<GameObject>();
	private List<GameObject> bloodPool = new List<GameObject>();
	/// <summary>
	/// Lifts each blood effect two units above the kill position.
	/// </summary>
	private Vector3 bloodOffset = new Vector3(0,2,0);

	/// <summary>
	/// A level number not listed in the switch keeps the inspector values and leaves the player
	/// where it is.
	/// </summary>
	void SetLevel () {
		//get current level number
		currentLevel = PlayerPrefs.GetInt("ManticoreLast");

		//set stats
		switch (currentLevel) {
			case 1: SetStats(Mode.Collect,0,50,0.01f,10,30,5,new Vector3(223.74f,3.16f,301.17f),0,0); break;
			case 4: SetStats(Mode.KillPeople,15,140,0.02f,10,25,3,new Vector3(355.03f,4.06f,190.53f),0,345); break;
			case 7: SetStats(Mode.Collect,0,50,0.03f,15,25,5,new Vector3(214.27f,42.05f,159.74f),1,320); break;
			case 10: SetStats(Mode.KillPeople,30,160,0.03f,10,30,5,new Vector3(337.45f,10.57f,231.78f),0,5); break;
			case 13: SetStats(Mode.Collect,0,50,0.04f,10,25,8,new Vector3(366.54f,13.51f,415.82f),2,210); break;
			case 16: SetStats(Mode.KillPeople,50,200,0.05f,15,40,5,new Vector3(310.34f,6.57f,120.16f),0,0); break;

			case 2: SetStats(Mode.KillPeople,20,120,0.01f,10,25,4,new Vector3(2.6f,-4.09f,-7.31f),0,225); break;
			case 5: SetStats(Mode.Collect,0,50,0.03f,5,15,7,new Vector3(17.83f,-3.35f,5.57f),0,180); break;
			case 8: SetStats(Mode.KillPeople,25,150,0.03f,5,30,3,new Vector3(24.65f,-3.22f,-16.6f),0,225); break;
			case 11: SetStats(Mode.KillPeople,30,150,0.04f,10,20,4,new Vector3(0.94f,-3.45f,-29.6f),0,70); break;
			case 14: SetStats(Mode.KillPeople,35,180,0.05f,10,25,5,new Vector3(17.1f,-3.74f,2.9f),0,295); break;


			case 3: SetStats(Mode.Collect,0,50,0.01f,15,25,4,new Vector3(113.03f,14.19f,231.35f),0,70); break;
			case 6: SetStats(Mode.KillPeople,20,150,0.02f,10,30,5,new Vector3(134.62f,14f,185.48f),0,115); break;
			case 9: SetStats(Mode.Collect,0,50,0.03f,10,25,7,new Vector3(252.76f,20.13f,277.27f),1,325); break;
			case 12: SetStats(Mode.KillPeople,35,170,0.04f,15,35,4,new Vector3(125.09f,12.67f,211.45f),0,120); break;
			case 15: SetStats(Mode.Collect,0,50,0.04f,10,20,5,new Vector3(312.51f,27.26f,232.69f),2,320); break;
		}
	}

	/// <summary>
	/// Also places and turns the player, so playerObject must be found first. The last argument is
	/// a yaw in degrees.
	/// </summary>
	void SetStats(Mode mod,int EnemyToKill,int KillTime,float HealthTimer,int FirstEnemyCount,int MaximumEnemyAlive,float TimeBetweenSpawns,Vector3 pos,int CoinNumber,float transformY) {
		mode = mod;
		enemyToKill = EnemyToKill;
		killTime = KillTime;
		healthTimer = HealthTimer;
		firstEnemyCount = FirstEnemyCount;
		maximumEnemyAlive = MaximumEnemyAlive;
		timeBetweenSpawns = TimeBetweenSpawns;
		playerObject.transform.position = pos;
		playerObject.transform.eulerAngles = new Vector3(0,transformY,0);
		if (mod == Mode.Collect)
			coinHolders[CoinNumber].SetActive(true);
		// Detaches the main camera from its parent once the player is placed.
		Camera.main.transform.parent = null;
	}

	void Awake () {
		// Resets the time scale because a scene left while paused keeps it at zero.
		Time.timeScale = 1;
		// Must run before SetLevel, which moves this object.
		playerObject = GameObject.Find("Player");
		sounder = GetComponent<AudioSource>();
		SetLevel();
		if (mode == Mode.Collect) {
			// Counted after SetLevel has activated the level's coin holder, because tag search
			// returns only active objects. With zero coins, SetCoinSlider ends the level as won at
			// once.
			totalCoin = GameObject.FindGameObjectsWithTag("Collect").Length;
			SetCoinSlider();
			missionText.text = "FIND <color=#ffff00ff>"+ totalCoin + " COINS</color> TO UNLOCK NEW LEVEL!\nEAT <color=#ff0000ff>HUMANS</color> TO STAY ALIVE!";
		} else {
			peopleSlider.gameObject.SetActive(true);
			timeSlider.gameObject.SetActive(true);
			missionText.text = "KILL <color=#ff0000ff>"+ enemyToKill + " PEOPLE</color>" + " IN <color=#ffff00ff>" + killTime + "</color> SECONDS!";
			// Started by name so GameFinished can stop it with the same string.
			StartCoroutine("SetTimer");
			SetPeopleSlider();
		}
		Invoke("DisableMissionText",4f);
		// CreateEnemy indexes this array, so at least one object tagged Path is needed.
		GameObject[] pathsTemp = GameObject.FindGameObjectsWithTag("Path");
		paths = new Transform[pathsTemp.Length];
		for (int i = 0; i < pathsTemp.Length; i ++)
			paths[i] = pathsTemp[i].transform;

		for (int i = 0; i < firstEnemyCount; i ++)
			CreateEnemy();
	}

	void Update () {

		if (gameFinished)
			return;

		//create enemy
		if (maximumEnemyAlive > activeEnemy) {
			spawnTime += Time.deltaTime;

			if (spawnTime > timeBetweenSpawns) {
				CreateEnemy();
				spawnTime = 0;
			}
		}

		//reduce health
		healthSlider.value -= healthTimer * Time.deltaTime;
		if (healthSlider.value <= 0)
			GameFinished(false,"DEAD!");

		//keyboard
		if (Input.GetKeyDown(KeyCode.Escape))
			SetPaused();
		// C and K call the same methods as a coin pickup and as a kill at position (1,1,1).
		if (Input.GetKeyDown(KeyCode.C))
			CollectCoin();
		if (Input.GetKeyDown(KeyCode.K))
			KilledEnemy(Vector3.one);

	}

	IEnumerator SetTimer() {
		yield return new WaitForSeconds(2f);

		// The slider ticks every 0.2 seconds. For killTime 50 this gives 249, so there are 249
		// waits from 248/249 down to 0. That is about 49.8 seconds after the 2-second delay before
		// time runs out.
		int tempTimerValue = killTime * 5 - 1;
		for (int i = tempTimerValue - 1; i > -1;i --) {
			yield return new WaitForSeconds(0.2f);
			timeSlider.value = (float)i / (float)tempTimerValue;
		}

		GameFinished(false,"TIME'S UP!");
	}

	public void SetPaused () {
		paused = !paused;
		pausedPanel.SetActive(paused);
		Time.timeScale = paused ? 0 : 1;
	}

	void GameFinished(bool win,string text) {
		// Only the first result counts. A death after a win, or a kill after time is up, is
		// ignored.
		if (gameFinished)
			return;

		gameFinished = true;

		playerObject.GetComponent<Player>().GameFinished(win);

		completeText.text = text;
		if (win) {
			stars.SetActive(true);
			int num = PlayerPrefs.GetInt("ManticoreLock",1);
			// The unlock count rises only when the player wins the highest unlocked level. With it
			// at 5, winning level 5 stores 6, while replaying level 3 changes nothing.
			if (num == currentLevel)
				PlayerPrefs.SetInt("ManticoreLock",num + 1);
			if (mode == Mode.KillPeople)
				StopCoroutine("SetTimer");
		}
		// Entry 0 is shown on a win and entry 1 on a loss.
		moreNext[win ? 0 : 1].SetActive(true);
		// Invoke uses scaled time, so the panel appears after three game seconds.
		Invoke("SetScreen",3f);
	}

	void SetScreen () {
		completedPanel.SetActive(true);
	}

	#region Pool
	public void CreateEnemy () {
		// Counted before the enemy appears, so the cap in Update includes it.
		activeEnemy ++;
		GameObject enemyTemp = GetPooledEnemy();
		int pathNum = Random.Range(0,paths.Length);
		// Integer Range excludes its top value, so each offset is -2, -1, 0 or 1.
		Vector3 randomPosition = new Vector3(Random.Range(-2,2),0,Random.Range(-2,2));
		enemyTemp.transform.position = paths[pathNum].position + randomPosition;
		enemyTemp.SetActive(true);
	}
	/// <summary>
	/// An inactive object counts as free, so deactivating an enemy returns it to the pool. The list
	/// grows only when every entry is in use.
	/// </summary>
	GameObject GetPooledEnemy () {
		for (int i = 0; i < enemyPool.Count; i ++)
			if (!enemyPool[i].activeInHierarchy)
				return enemyPool[i];
		GameObject obj = Instantiate(enemy);
		enemyPool.Add(obj);
		return obj;
	}
	GameObject GetPooledBlood () {
		for (int i = 0; i < bloodPool.Count; i ++)
			if (!bloodPool[i].activeInHierarchy)
				return bloodPool[i];
		GameObject obj = Instantiate(blood);
		bloodPool.Add(obj);
		return obj;
	}
	#endregion

	public void CollectCoin () {
		sounder.PlayOneShot(collectSound);

		if (mode == Mode.Collect) {
			collectedCoin ++;
			SetCoinSlider();
		}
	}

	void SetCoinSlider () {
		// The fraction of coins found: 3 of 8 gives 0.375.
		coinSlider.value = (float)collectedCoin / (float)totalCoin;
		if (collectedCoin == totalCoin)
			GameFinished(true,"COMPLETE!");
	}

	public void KilledEnemy (Vector3 pos) {
		sounder.PlayOneShot(bloodSound);

		GameObject bloodTemp = GetPooledBlood();
		bloodTemp.transform.position = pos + bloodOffset;
		bloodTemp.SetActive(true);

		// Every kill restores full health and frees a spawn slot, in both modes.
		activeEnemy --;
		healthSlider.value = 1;
		
		if (mode == Mode.KillPeople) {
			killedEnemy ++;
			SetPeopleSlider();
		}
	}

	void SetPeopleSlider () {
		// For example, 12 of 30 gives 0.4. Reaching the exact target wins.
		peopleSlider.value = (float)killedEnemy / (float)enemyToKill;
		if (killedEnemy == enemyToKill)
			GameFinished(true,"COMPLETE!");
	}

	//BUTTONS
	public void GoLevels () {
		sounder.Play();
		Application.LoadLevel("1Levels");
	}

	public void RestartLevel () {
		sounder.Play();
		Application.LoadLevel(Application.loadedLevel);
	}

	public void NextLevel () {
		sounder.Play();
		// Level 16 goes back to the main menu instead of a next level.
		if (currentLevel == 16) {
			Application.LoadLevel("0Main");
			return;
		}
		PlayerPrefs.SetInt("ManticoreLast",currentLevel + 1);
		int lev = Application.loadedLevel;
		// The build index wraps from 4 back to 2, while the saved level number keeps rising.
		Application.LoadLevel(lev == 4 ? 2 : lev + 1);
	}

	void DisableMissionText () {
		missionText.gameObject.SetActive(false);
	}

	public void MoreGames () {
		// Picks one of fifteen store searches at random, since Range excludes its top value.
		switch (Random.Range(0,15)) {
			case 0: Application.OpenURL("market://search?q=Elrerex,beast,globe,shadow,revenge");break;
			case 1: Application.OpenURL("market://search?q=Elrerex,brave,boy,hd");break;
			case 2: Application.OpenURL("market://search?q=Elrerex,pro,parking,3d");break;
			case 3: Application.OpenURL("market://search?q=Elrerex,clicker,monsters,tap,kill");break;
			case 4: Application.OpenURL("market://search?q=Elrerex,farm,tractor,driver,3d,parking");break;
			case 5: Application.OpenURL("market://search?q=Elrerex,nightmare");break;
			case 6: Application.OpenURL("market://search?q=Elrerex,police,academy,3d,driver");break;
			case 7: Application.OpenURL("market://search?q=Elrerex,city,run");break;
			case 8: Application.OpenURL("market://search?q=Elrerex,run,for,candy");break;
			case 9: Application.OpenURL("market://search?q=Elrerex,zombie,slayer");break;
			case 10: Application.OpenURL("market://search?q=Elrerex,the,conqueror");break;
			case 11: Application.OpenURL("market://search?q=Elrerex,dark,warrior,of,time,soul,war");break;
			case 12: Application.OpenURL("market://search?q=Elrerex,impossible,cube,3D");break;
			case 13: Application.OpenURL("market://search?q=Elrerex,brave,wizard,magic,kingdom");break;
			case 14: Application.OpenURL("market://search?q=Elrerex,werewolf,simulator,3D");break;
		}
	}
}
