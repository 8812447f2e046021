/*
 * Runs one gameplay round. Start reads the level index from PlayerPrefs, activates that child of
 * LevelsParent, collects its tagged spawn points and instantiates the player. A repeating invoke
 * spawns enemies until the spawn count passes NumberOfEnemies. Update counts the timer down and
 * shows the lose panel when time or chances run out, or the win panel once spawning is done and no
 * "Enemy"-tagged object remains. Button handlers forward input to the player only while isPlaying,
 * and they pause, resume or reload scenes, writing progress and lives back to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayManager : MonoBehaviour {

	public GameObject LevelsParent;
	public List<GameObject> Levels = new List<GameObject>();
	public List<GameObject> EnemySpawnPoints = new List<GameObject>();
	public GameObject[] players, Enemies;
	private GameObject[] enemy;
	public bool isPlaying;
	private int LevelNum, EnemyNum, currentEnemyNum, NumberOfEnemies;
	public float Timer;
	public GameObject PlayerSpawnPoint;
	public Image loading;
	public Text Ttime, round;
	public GameObject winPanel, loosePanel, PausePanel;
	private GameObject CurrentPlayer;
	public GameObject[] SpawnedEnemies;
	public Button Next;

	public playerController pc;

	public AudioSource bubbleaudiosource;
	public AudioClip bubblesound;

	void Start()
	{
		
		Time.timeScale = 1;
		Timer = 100f;
		bubbleaudiosource = bubbleaudiosource.GetComponent<AudioSource> ();
		isPlaying = true;
		// PlayerNum is reset to 0 here, so the instantiate below always picks players[0].
		PlayerPrefs.SetInt ("PlayerNum", 0);
		EnemyNum = 0;
		LevelNum = PlayerPrefs.GetInt ("LevelNum");
		currentEnemyNum = 0;
		NumberOfEnemies = 4;
		// From level index 49 on (shown as round 50), the Next button is hidden.
		if (LevelNum >= 49) {
			Next.gameObject.SetActive (false);
		}
		// Levels must be filled before indexing by LevelNum, so the child order under LevelsParent
		// defines level numbering.
		for (int i = 0; i < LevelsParent.transform.childCount; i++) {
			Levels.Add (LevelsParent.transform.GetChild (i).gameObject);
		}
		Levels [LevelNum].gameObject.SetActive (true);
		for (int i = 0; i < Levels [LevelNum].transform.childCount; i++) {
			if (Levels [LevelNum].transform.GetChild (i).gameObject.CompareTag ("EnemySpawnPoint")) {
				EnemySpawnPoints.Add (Levels [LevelNum].transform.GetChild (i).gameObject);
			} else if (Levels [LevelNum].transform.GetChild (i).gameObject.CompareTag ("PlayerSpawnPoint")) {
				PlayerSpawnPoint = Levels [LevelNum].transform.GetChild (i).gameObject;
			}
		}
		CurrentPlayer = Instantiate (players [PlayerPrefs.GetInt ("PlayerNum")], PlayerSpawnPoint.transform.position, PlayerSpawnPoint.transform.rotation);
		// Update reads chances through pc, which is looked up separately from CurrentPlayer.
		pc = FindObjectOfType<playerController> ();
		// First spawn attempt after 2 seconds, then every 5 seconds.
		InvokeRepeating ("SpawnEnemies", 2, 5f);
		round.text = "Round : " + (LevelNum + 1);
	}

	void Update()
	{
		// Running out of chances forces the timer to zero, so the time-out branch below raises the
		// lose panel on this frame.
		if (Timer > 0 && pc.numberOfChances <= 0) {
			Timer = 0;
		}
		if (isPlaying) {
			// The round ends once Timer drops to 1 or below, not at 0; starting from 100 this
			// takes about 99 seconds.
			if (Timer > 1) {
				Timer -= Time.deltaTime;
				Ttime.text = "Time Left: " + Mathf.RoundToInt (Timer);
			} else {
				isPlaying = false;
				Time.timeScale = 0f;
				loosePanel.gameObject.SetActive (true);
				for (int i = 0; i < SpawnedEnemies.Length; i++) {
					SpawnedEnemies [i].gameObject.GetComponent<EnemyMovement> ().Paused = true;
				}
			}
			// This check is only true after SpawnEnemies has cancelled itself, so a round cannot
			// be won before every enemy has spawned.
			if (currentEnemyNum > NumberOfEnemies) {
				enemy = GameObject.FindGameObjectsWithTag ("Enemy");
				if (enemy.Length <= 0) {
					isPlaying = false;
					Time.timeScale = 0;
					winPanel.SetActive (true);
					for (int i = 0; i < SpawnedEnemies.Length; i++) {
						SpawnedEnemies [i].gameObject.GetComponent<EnemyMovement> ().Paused = true;
					}
				}
			}

		}
	}

	void SpawnEnemies()
	{
		if (isPlaying && !CurrentPlayer.GetComponent<playerController> ().dead) {
			// EnemyNum wraps at Count - 1. With 3 spawn points it goes 0,1,0,1, so it also selects
			// which Enemies prefab is used.
			if (EnemyNum >= EnemySpawnPoints.Count - 1) {
				EnemyNum = 0;
			}
			// Trace with NumberOfEnemies 4: calls at 0..3 spawn four enemies. The fifth call
			// spawns nothing, raises currentEnemyNum to 5 and stops the invoke.
			if (currentEnemyNum < NumberOfEnemies) {
				Instantiate (Enemies [EnemyNum].gameObject, EnemySpawnPoints [Random.Range (0, EnemySpawnPoints.Count)].gameObject.transform.position, EnemySpawnPoints [Random.Range (0, EnemySpawnPoints.Count)].gameObject.transform.rotation);
			} 
			EnemyNum++;
			currentEnemyNum++;
			if (currentEnemyNum > NumberOfEnemies) {
				CancelInvoke ();
				// This snapshot is the list that later pause and resume loops iterate.
				SpawnedEnemies = GameObject.FindGameObjectsWithTag ("Enemy");
			}
		}
	}

	public void OnClickLeft()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().OnClickLeft ();
		}
	}

	public void onClickRight()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().OnClickRight ();
		}
	}

	public void OnUpLeft()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().OnLeftUp ();
		}
	}

	public void onUpRight()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().OnRightUp ();
		}
	}

	public void OnClickJump()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().onClickJump ();
		}
	}

	public void OnClickFire()
	{
		if (isPlaying) {
			CurrentPlayer.GetComponent<playerController> ().OnClickFire ();
		}
	}


	public void onClickPause()
	{
		
		// An interstitial is shown only when NoAds is 0.
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			AdmobScript.instance.showInterstitial ();
		}
		isPlaying = false;
		PausePanel.SetActive (true);
		Time.timeScale = 0;
	}

	public void onClickResume()
	{
		Time.timeScale = 1;
		isPlaying = true;
		PausePanel.SetActive (false);
		for (int i = 0; i < SpawnedEnemies.Length; i++) {
			SpawnedEnemies [i].gameObject.GetComponent<EnemyMovement> ().Paused = false;
		}
	}

	public void OnClickHome()
	{
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			UnityAdsHelper.ShowAd ();
		}
		// This unlocks the next level only if the current one is the highest unlocked. Example:
		// LevelNum 2 with UnLockedLevel 3 becomes 4.
		if (PlayerPrefs.GetInt ("LevelNum") + 1 == PlayerPrefs.GetInt ("UnLockedLevel")) {
			PlayerPrefs.SetInt ("UnLockedLevel", PlayerPrefs.GetInt ("UnLockedLevel") + 1);
		}
		loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("MainMenu");
	}
	public void onLooseHome()
	{
		int k = PlayerPrefs.GetInt ("LevelNum");
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			// Even level indices use the AdMob interstitial and odd ones use the Unity ad.
			if (k % 2 == 0) {
				AdmobScript.instance.showInterstitial ();
			} else {
				UnityAdsHelper.ShowAd ();
			}
		}
		loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("MainMenu");
	}

	public void OnClickRestart()
	{
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			UnityAdsHelper.ShowAd ();
		}
		// Restart keeps the remaining chances as Lives, or grants 3 if none are left.
		if (CurrentPlayer.GetComponent<playerController> ().numberOfChances >= 1) {
			PlayerPrefs.SetInt ("Lives", CurrentPlayer.GetComponent<playerController> ().numberOfChances);
		} else {
			PlayerPrefs.SetInt ("Lives", 3);
		}
		loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("Gameplay");
	}

	public void OnClickNext()
	{
		int k = PlayerPrefs.GetInt ("LevelNum");
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			if (k % 2 == 0) {
				AdmobScript.instance.showInterstitial ();
			} else {
				UnityAdsHelper.ShowAd ();
			}
		}
		if (k + 1 == PlayerPrefs.GetInt ("UnLockedLevel")) {
			PlayerPrefs.SetInt ("UnLockedLevel", PlayerPrefs.GetInt ("UnLockedLevel") + 1);
		}
		// LevelNum is advanced before reloading Gameplay, so the next Start activates the
		// following level.
		PlayerPrefs.SetInt ("LevelNum", PlayerPrefs.GetInt ("LevelNum") + 1);
		PlayerPrefs.SetInt ("Lives", CurrentPlayer.GetComponent<playerController> ().numberOfChances);
		loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("Gameplay");
	}
}
