/*
 * Checks the main menu and level selection scenes, which Play opens from MainMenu with empty
 * prefs. Each test clicks buttons and reads what "show" lists through Shows.
 * PlayerPrefs.Load(prefs) reads this test's prefs file again to check what a click saved, and
 * Host.Open restarts a scene so changed prefs take effect at its start. Purchases succeed only
 * after IAPButton.paid is set, since Play resets it to false.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstStartSetsPrefsAndNoAdsHidesItsButton()
	{
		// After the first 0.02 s the menu has set UnLockedLevel to 1 and written a NoAds key, and
		// it shows the NoAds button until NoAds is 1.
		Assert.True(Shows(Do("wait 0.02", "show"), "NoAds"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnLockedLevel"));
		PlayerPrefs.Load(prefs);
		Assert.True(PlayerPrefs.HasKey("NoAds"));
		PlayerPrefs.SetInt("NoAds", 1);
		Host.Open("MainMenu");
		Assert.False(Shows(Do("wait 0.02", "show"), "NoAds"));
	}

	[Fact]
	public void PlayShowsAnAdWhileAdsAreOnThenLevelSelection()
	{
		// Play shows the Loading object at once and the LevelSelection scene after 0.02 s; with
		// NoAds at 1 the same click prints no ad line.
		Assert.Contains("Ad: interstitial", Do("wait 0.02", "click Play"));
		Assert.True(Shows(Do("show"), "Loading"));
		Assert.Contains("scene LevelSelection", Do("wait 0.02", "show"));
		PlayerPrefs.SetInt("NoAds", 1);
		Host.Open("MainMenu");
		Assert.DoesNotContain("Ad:", Do("wait 0.02", "click Play"));
	}

	[Fact]
	public void EachLinkOpensItsAddress()
	{
		string opened = Do("click RateUs", "click MoreGames", "click PrivacyPolicy");
		// Distinct drops repeats, so the count is 3 only if the three buttons open three different
		// https addresses.
		Assert.Equal(3, opened.Split('\n').Where(l => l.StartsWith("Open URL: https://")).Distinct().Count());
	}

	[Fact]
	public void NoAdsBoughtIsSavedAndHidesTheButton()
	{
		// Makes the store answer paid for this test only; Play's constructor sets it false again.
		IAPButton.paid = true;
		string show = Do("wait 0.02", "click NoAds", "show");
		Assert.True(Shows(show, "Purchased") && !Shows(show, "NoAds"));
		PlayerPrefs.Load(prefs);
		Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
		// The Purchased message is gone 2.02 s after the click.
		Assert.False(Shows(Do("wait 2.02", "show"), "Purchased"));
	}

	[Fact]
	public void NoAdsRefusedShowsTheMessageForTwoSeconds()
	{
		Assert.True(Shows(Do("wait 0.02", "click NoAds", "show"), "NoPurchase"));
		Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
		Assert.False(Shows(Do("wait 2.02", "show"), "NoPurchase"));
	}

	[Fact]
	public void OnlyUnlockedLevelsCanBeChosenAndUnlockAllGoesFrom40()
	{
		PlayerPrefs.SetInt("UnLockedLevel", 3);
		string show = Do("click Play", "wait 0.04", "show");
		// With 3 unlocked, Level4 is listed disabled with an Image child, and clicking it prints
		// that it is not active or not enabled.
		Assert.Contains("  Level3\n  Level4 (disabled)\n    Image\n", show.Replace("\r", ""));
		Assert.True(Shows(show, "UnlockAll"));
		Assert.Contains("Level4 is not active or not enabled", Do("click Level4"));
		// At 40 unlocked the UnlockAll button is hidden when the scene starts again.
		PlayerPrefs.SetInt("UnLockedLevel", 40);
		Host.Open("LevelSelection");
		Assert.False(Shows(Do("wait 0.02", "show"), "UnlockAll"));
	}

	[Fact]
	public void ChoosingALevelSavesItThenBackGoesToTheMenu()
	{
		PlayerPrefs.SetInt("UnLockedLevel", 2);
		// Choosing Level2 plays a video ad, stores LevelNum 1 and 3 lives, and opens GamePlay
		// after 0.02 s; Back in level selection plays a video ad too.
		Assert.Contains("Ad: video", Do("click Play", "wait 0.04", "click Level2"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelNum"));
		Assert.Equal(3, PlayerPrefs.GetInt("Lives"));
		Assert.Contains("scene GamePlay", Do("wait 0.02", "show"));
		Host.Open("LevelSelection");
		Assert.Contains("Ad: video", Do("wait 0.02", "click Back"));
		Assert.Contains("scene MainMenu", Do("wait 0.02", "show"));
	}

	[Fact]
	public void UnlockAllBoughtUnlocks40Levels()
	{
		IAPButton.paid = true;
		string show = Do("click Play", "wait 0.04", "click UnlockAll", "show");
		Assert.True(Shows(show, "Purchased") && !Shows(show, "UnlockAll"));
		PlayerPrefs.Load(prefs);
		Assert.Equal(40, PlayerPrefs.GetInt("UnLockedLevel"));
		Assert.False(Shows(Do("wait 2.02", "show"), "Purchased"));
	}

	[Fact]
	public void UnlockAllRefusedShowsTheMessage()
	{
		Assert.True(Shows(Do("click Play", "wait 0.04", "click UnlockAll", "show"), "NoPurchase"));
		Assert.False(Shows(Do("wait 2.02", "show"), "NoPurchase"));
		// A refused purchase leaves UnLockedLevel at 1.
		Assert.Equal(1, PlayerPrefs.GetInt("UnLockedLevel"));
	}
}
