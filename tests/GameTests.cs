/*
 * Plays whole rounds of the gameplay scene through Play's typed commands and checks what "show"
 * prints, the objects tagged Player and Enemy, and the saved prefs. Each test enters a round
 * through the menus with Round, then sets transform positions directly to stage a situation before
 * waiting simulated time. The helpers depend on timing: Touch and EnemyAhead index Enemies[0], so
 * an enemy must have spawned first, and Lose and the button tests need a round already running.
 * Manager and Bubble search anew on each access, so they follow whatever objects a scene change or
 * destroy leaves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	/// <summary>
	/// Searched on each access, so after a scene change it finds the new round's manager, and it
	/// gives null when none is active.
	/// </summary>
	static PlayManager Manager => Object.FindObjectOfType<PlayManager>();
	/// <summary>
	/// The ?. makes this null once no BubbleMovement is found, which the bubble tests assert to
	/// show that a bubble is gone.
	/// </summary>
	static GameObject Bubble => Object.FindObjectOfType<BubbleMovement>()?.gameObject;

	// Takes each enemy away as it spawns until the fifth spawn time.
	void ClearEnemies(float seconds)
	{
		// Steps of 0.5 add up exactly, so 15.5 runs 31 passes (t = 0 to 15.0) and 22.5 runs 45;
		// Enemies is fetched anew each pass, so every enemy is destroyed within half a second of
		// appearing.
		for (float t = 0; t < seconds; t += 0.5f)
		{
			Do("wait 0.5");
			Enemies.ToList().ForEach(Object.Destroy);
		}
	}

	// An enemy put beside the player, then one frame.
	void Touch()
	{
		// The enemy goes 0.9 units right of wherever the player now stands, so after a respawn it
		// lands by the spawn point; Enemies[0] throws if no enemy has spawned yet, which is why
		// the callers wait 4.1 s first.
		Enemies[0].transform.position = Player.transform.position + new Vector3(0.9f, 0, 0);
		Do("wait 0.04");
	}

	// The first enemy, put ahead of the player before it starts hunting.
	GameObject EnemyAhead()
	{
		// Level 1 is started; 2.1 s later the first enemy exists, as the first test checks at that
		// offset, and it is moved 2.5 units right of the player's spawn at (-4, -3).
		Round();
		Do("wait 2.1");
		Enemies[0].transform.position = new Vector3(-1.5f, -3, 0);
		return Enemies[0];
	}

	void Lose()
	{
		// Setting the timer to 1 and waiting one frame is how callers reach a lost round, whose
		// Restart and Home buttons they then click.
		Manager.Timer = 1;
		Do("wait 0.04");
	}

	[Fact]
	public void RoundStartsWithItsTextsThePlayerAndFourEnemies()
	{
		// Level2 can be chosen only once unlocked; with UnLockedLevel 3 the menu test shows Level4
		// disabled.
		PlayerPrefs.SetInt("UnLockedLevel", 2);
		string show = Round(2) + Do("wait 1", "show");
		// \r is dropped so the check holds with either line ending; the deeper indent shows
		// PlayerSpawnPoint listed under Level2.
		Assert.Contains("\n  Level2\n    PlayerSpawnPoint\n", show.Replace("\r", ""));
		Assert.Contains("Round \"Round : 2\"", show);
		Assert.Contains("Lives \": 3\"", show);
		// One second in the timer shows 99, down from the 100 that the pause test sees at the
		// start.
		Assert.Contains("Time \"Time Left: 99\"", show);
		Assert.Contains("Player(Clone) at (-4.00, -3.00)", show);
		// 99 chances keep the player alive through the next 20 s while enemies spawn.
		Player.GetComponent<playerController>().numberOfChances = 99;
		Do("wait 1.1");
		// Each pass finds one more enemy, at 2.1, 7.1, 12.1 and 17.1 s after Round, the newest at
		// x -5.5, 0 or 5.5; the check after the loop, at 22.1 s, shows no fifth one.
		for (int i = 1; i <= 4; i++)
		{
			Assert.Equal(i, Enemies.Length);
			Assert.Contains(Enemies.Last().transform.position.x, new[] { -5.5f, 0, 5.5f });
			Do("wait 5");
		}
		Assert.Equal(4, Enemies.Length);
	}

	[Fact]
	public void PlayerMovesFacingItsWayJumpsAndWrapsThroughSpace()
	{
		Round();
		var player = Player.transform;
		player.position = new Vector3(0, -3, 0);
		Do("wait 1");
		Assert.Equal(2.25f, player.position.y, 2);
		player.position = new Vector3(-4, -3, 0);
		// A quarter second on A moves the player 1 unit left and turns it to face left (its right
		// vector points to -x); Right held as long brings it back and turns it again.
		Do("keydown A", "wait 0.25", "keyup A");
		Assert.Equal(-5, player.position.x, 1);
		Assert.True(player.right.x < 0);
		Do("hold Right", "wait 0.25", "release Right");
		Assert.Equal(-4, player.position.x, 1);
		Assert.True(player.right.x > 0);
		// Going on left for 0.8 s at that 4 units a second would reach -7.2, yet the player ends
		// at exactly -7.
		Do("keydown LeftArrow", "wait 0.8", "keyup LeftArrow", "wait 0.02");
		Assert.Equal(-7, player.position.x);
		// Space held for 0.04 s lifts the player above y -1.5; after 0.7 s to come down, the Jump
		// button does the same.
		Do("keydown Space", "wait 0.04", "keyup Space");
		Assert.True(player.position.y > -1.5f);
		Do("wait 0.7", "click Jump", "wait 0.3");
		Assert.True(player.position.y > -1.5f);
	}

	[Fact]
	public void BubbleTrapsAnEnemyAndThePlayerPopsIt()
	{
		var enemy = EnemyAhead();
		// Firing plays the bubble sound, and 0.14 s later the bubble is at x -3.2, 0.8 ahead of
		// the player at -4 facing right.
		Assert.Contains("Sound: bubble", Do("click Fire", "wait 0.14"));
		Assert.Equal(-3.2f, Bubble.transform.position.x, 1);
		Do("wait 0.8");
		// Trapped, the enemy has its box collider off and keeps the bubble's height.
		Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Bubble.transform.position.y, enemy.transform.position.y);
		// Walking right into the trapped enemy for 0.4 s pops it: a Splash clone appears, no
		// Enemy-tagged object remains, and the splash is gone a second later.
		Assert.Contains("Splash(Clone)", Do("hold Right", "wait 0.4", "release Right", "show"));
		Assert.Empty(Enemies);
		Assert.DoesNotContain("Splash(Clone)", Do("wait 1", "show"));
	}

	[Fact]
	public void TrappedEnemyBreaksFreeAfterFiveSecondsAndBubblesBurstAtOps()
	{
		var enemy = EnemyAhead();
		Do("click Fire", "wait 1");
		Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
		// Five more seconds free the enemy: its collider is back, the bubble is gone, and it is
		// still tagged Enemy.
		Do("wait 5");
		Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Null(Bubble);
		Assert.Contains(enemy, Enemies);
		// Fired from x 7, the new bubble exists after 0.14 s but not 0.2 s later.
		Player.transform.position = new Vector3(7, -3, 0);
		Do("click Fire", "wait 0.14");
		Assert.NotNull(Bubble);
		Do("wait 0.2");
		Assert.Null(Bubble);
	}

	[Fact]
	public void EnemiesTurnAtEdgesAndChangersHopWrapAndHuntThePlayersRow()
	{
		Round();
		Do("wait 4.1");
		// The player waits at (-5.5, 0.25) for the whole test while the enemy is moved from spot
		// to spot.
		Player.transform.position = new Vector3(-5.5f, 0.25f, 0);
		var enemy = Enemies[0].transform;
		// At x 6 on the bottom row, within 0.5 s the enemy faces left and stays short of x 6.5.
		enemy.position = new Vector3(6, -3, 0);
		Do("wait 0.5");
		Assert.True(enemy.right.x < 0 && enemy.position.x < 6.5f);
		// At x 3.8 it rises above y -1.5 within 0.1 s, and at (2.3, 2.25) it turns to face right.
		enemy.position = new Vector3(3.8f, -3, 0);
		Do("wait 0.1");
		Assert.True(enemy.position.y > -1.5f);
		enemy.position = new Vector3(2.3f, 2.25f, 0);
		Do("wait 0.1");
		Assert.True(enemy.right.x > 0);
		// Dropped at x 0 on the bottom row, it is above y 2 within 0.8 s, as the player rose to y
		// 2.25 from the same spot.
		enemy.position = new Vector3(0, -3, 0);
		Do("wait 0.8");
		Assert.True(enemy.position.y > 2);
		// On the player's row and right of it, it turns left toward the player within one frame.
		enemy.position = new Vector3(-4.2f, 0.25f, 0);
		Do("wait 0.04");
		Assert.True(enemy.right.x < 0);
		// Pausing shows an interstitial ad, and a second later x and y are exactly the same; the
		// tuples compare both in one assert.
		Assert.Contains("Ad: interstitial", Do("click Pause"));
		Vector3 paused = enemy.position;
		Do("wait 1");
		Assert.Equal((paused.x, paused.y), (enemy.position.x, enemy.position.y));
	}

	[Fact]
	public void TouchingAnEnemyCostsALifeAndRespawnsThePlayerFadedAndSafe()
	{
		Round();
		Do("wait 4.1");
		// Moved to (-6, -3), away from the spawn point, so the respawn at (-4, -3) can be told
		// apart.
		Player.transform.position = new Vector3(-6, -3, 0);
		Touch();
		string show = Do("show");
		Assert.Contains("Lives \": 2\"", show);
		// One touch takes lives from 3 to 2 and puts the player back at the spawn point with alpha
		// 0; after a second touch and 1 s, alpha is 0.63, and a third touch still leaves 2 lives.
		Assert.Contains("Player(Clone) at (-4.00, -3.00) alpha 0.00", show);
		Touch();
		Assert.Contains("Player(Clone) at (-4.00, -3.00) alpha 0.63", Do("wait 1", "show"));
		Touch();
		Assert.Contains("Lives \": 2\"", Do("show"));
	}

	[Fact]
	public void TheLastLifeLostKillsThePlayerAndLosesTheRound()
	{
		Round();
		Do("wait 4.1");
		// The 3 s waits let the player stop being safe between touches: two touches show no
		// LosePanel, and the third shows the death text, the LosePanel and a time scale of 0.
		Touch();
		Do("wait 3");
		Touch();
		Assert.DoesNotContain("LosePanel", Do("wait 3", "show"));
		Touch();
		string show = Do("show");
		Assert.Contains("Dead \"You are dead\"", show);
		Assert.Contains("LosePanel", show);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void WinComesOnlyOnceAllFourEnemiesHaveSpawnedAndAreGone()
	{
		Round();
		// With enemies at 2.1, 7.1, 12.1 and 17.1 s, clearing for 15.5 s takes the first three;
		// the fourth comes during the 7 s wait, so the round is not won yet.
		ClearEnemies(15.5f);
		Assert.DoesNotContain("WinPanel", Do("wait 7", "show"));
		Assert.Single(Enemies);
		Object.Destroy(Enemies[0]);
		// Destroying the last enemy wins within a frame, and the shown scene stays the same over
		// the next second.
		string show = Do("wait 0.04", "show");
		Assert.Contains("WinPanel", show);
		Assert.Equal(show, Do("wait 1", "show"));
	}

	[Fact]
	public void TimeOutLosesTheRoundAndPausesTheEnemies()
	{
		Round();
		// 99 chances outlast every touch, so only the 100 s timer ends the round by 99.1 s; by
		// then all four enemies have spawned and each is left paused.
		Player.GetComponent<playerController>().numberOfChances = 99;
		Assert.Contains("LosePanel", Do("wait 99.1", "show"));
		Assert.Equal(4, Manager.SpawnedEnemies.Length);
		Assert.All(Manager.SpawnedEnemies, e => Assert.True(e.GetComponent<EnemyMovement>().Paused));
	}

	[Fact]
	public void PauseStopsTheRoundUntilResume()
	{
		Round();
		string paused = Do("click Pause", "wait 1", "show");
		Assert.Contains("Ad: interstitial", paused);
		Assert.Contains("PausePanel", paused);
		// While paused the timer stays at 100 for a second; after Resume a second brings it to 99.
		Assert.Contains("Time Left: 100", paused);
		string resumed = Do("click Resume", "wait 1", "show");
		Assert.DoesNotContain("PausePanel", resumed);
		Assert.Contains("Time Left: 99", resumed);
	}

	[Fact]
	public void NextPlaysTheNextLevelWithTheLivesKeptUnlockingOnlyFromTheNewest()
	{
		// Level 3 is already unlocked, so winning level 2 must not raise it; the 2 lives carry
		// into level 3, and winning level 3, the newest, unlocks 4.
		PlayerPrefs.SetInt("UnLockedLevel", 3);
		Round(2);
		ClearEnemies(22.5f);
		Player.GetComponent<playerController>().numberOfChances = 2;
		Assert.Contains("Ad: video", Do("click Next"));
		Assert.Equal(3, PlayerPrefs.GetInt("UnLockedLevel"));
		string show = Do("wait 0.04", "show");
		Assert.Contains("Round \"Round : 3\"", show);
		Assert.Contains("Lives \": 2\"", show);
		ClearEnemies(22.5f);
		Do("click Next");
		Assert.Equal(4, PlayerPrefs.GetInt("UnLockedLevel"));
		// LevelNum is one less than the level (choosing Level2 stores 1 in the menu test), so 3
		// here is level 4.
		Assert.Equal(3, PlayerPrefs.GetInt("LevelNum"));
	}

	[Fact]
	public void HomeAfterAWinUnlocksALevelOnlyFromTheNewest()
	{
		// Winning level 1 with only level 1 unlocked raises UnLockedLevel to 2, and Home plays a
		// video ad; winning level 1 again, no longer the newest, leaves it at 2.
		Round();
		ClearEnemies(22.5f);
		Assert.Contains("Ad: video", Do("click Home"));
		Assert.Equal(2, PlayerPrefs.GetInt("UnLockedLevel"));
		Assert.Contains("scene MainMenu", Do("wait 0.02", "show"));
		Round();
		ClearEnemies(22.5f);
		Do("click Home");
		Assert.Equal(2, PlayerPrefs.GetInt("UnLockedLevel"));
	}

	[Fact]
	public void RestartKeepsTheLivesLeftOrGivesThreeAfterDeath()
	{
		// One touch leaves 2 lives, and after the lost round Restart keeps them; two more touches
		// 3 s apart end the last lives, and Restart then saves 3.
		Round();
		Do("wait 4.1");
		Touch();
		Lose();
		Assert.Contains("Ad: video", Do("click Restart"));
		Assert.Contains("Lives \": 2\"", Do("wait 0.04", "show"));
		Do("wait 4.1");
		Touch();
		Do("wait 3");
		Touch();
		Do("click Restart");
		Assert.Equal(3, PlayerPrefs.GetInt("Lives"));
	}

	[Fact]
	public void HomeAfterALossShowsAnInterstitialOnEvenLevelsAndAVideoOnOdd()
	{
		// Level 1 is stored as LevelNum 0 and Level2 as 1, so even and odd in the test's name fit
		// LevelNum: 0 gives an interstitial, 1 a video.
		Round();
		Lose();
		Assert.Contains("Ad: interstitial", Do("click Home"));
		Assert.Contains("scene MainMenu", Do("wait 0.02", "show"));
		PlayerPrefs.SetInt("UnLockedLevel", 2);
		Round(2);
		Lose();
		Assert.Contains("Ad: video", Do("click Home"));
	}
}
