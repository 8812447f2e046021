using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	static PlayManager Manager => Object.FindObjectOfType<PlayManager>();
	static GameObject Bubble => Object.FindObjectOfType<BubbleMovement>()?.gameObject;

	// Takes each enemy away as it spawns until the fifth spawn time.
	void ClearEnemies(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.5f)
		{
			Do("wait 0.5");
			Enemies.ToList().ForEach(Object.Destroy);
		}
	}

	[Fact]
	public void RoundStartsWithItsTextsThePlayerAndFourEnemies()
	{
		PlayerPrefs.SetInt("UnLockedLevel", 2);
		string show = Round(2) + Do("wait 1", "show");
		Assert.Contains("\n  Level2\n    PlayerSpawnPoint\n", show.Replace("\r", ""));
		Assert.Contains("Round \"Round : 2\"", show);
		Assert.Contains("Lives \": 3\"", show);
		Assert.Contains("Time \"Time Left: 99\"", show);
		Assert.Contains("Player(Clone) at (-4.00, -3.00)", show);
		Do("wait 1.1");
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
		Do("keydown A", "wait 0.5", "keyup A");
		Assert.Equal(-6, player.position.x, 1);
		Assert.True(player.right.x < 0);
		Do("hold Right", "wait 0.5", "release Right");
		Assert.Equal(-4, player.position.x, 1);
		Assert.True(player.right.x > 0);
		Do("keydown LeftArrow", "wait 1", "keyup LeftArrow", "wait 0.02");
		Assert.Equal(-7, player.position.x);
		Do("keydown Space", "wait 0.04", "keyup Space");
		Assert.True(player.position.y > -1.5f);
		Do("wait 0.7", "click Jump", "wait 0.3");
		Assert.True(player.position.y > -1.5f);
		Do("wait 1");
		player.position = new Vector3(0, -3, 0);
		Do("wait 1");
		Assert.Equal(2.25f, player.position.y, 2);
	}

	[Fact]
	public void BubbleTrapsAnEnemyAndThePlayerPopsIt()
	{
		Round();
		Do("wait 2.1");
		var enemy = Enemies[0];
		enemy.transform.position = new Vector3(-1.5f, -3, 0);
		Assert.Contains("Sound: bubble", Do("click Fire", "wait 0.14"));
		Assert.Equal(-3.2f, Bubble.transform.position.x, 1);
		Do("wait 0.8");
		Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(Bubble.transform.position, enemy.transform.position);
		Assert.Contains("Splash(Clone)", Do("hold Right", "wait 0.4", "release Right", "show"));
		Assert.Empty(Enemies);
		Assert.DoesNotContain("Splash(Clone)", Do("wait 1", "show"));
	}

	[Fact]
	public void TrappedEnemyBreaksFreeAfterFiveSecondsAndBubblesBurstAtOps()
	{
		Round();
		Do("wait 2.1");
		var enemy = Enemies[0];
		enemy.transform.position = new Vector3(-1.5f, -3, 0);
		Do("click Fire", "wait 1");
		Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
		Do("wait 5");
		Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
		Assert.Null(Bubble);
		Assert.Contains(enemy, Enemies);
		Player.transform.position = new Vector3(7, -3, 0);
		Do("click Fire", "wait 0.14");
		Assert.NotNull(Bubble);
		Do("wait 0.2");
		Assert.Null(Bubble);
	}
}
