// The three scenes, built in code as Unity's scene files would hold them: the objects, their components,
// the values of their public fields and which button calls which handler.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Does the part of Unity's EventTrigger that the on-screen Left and Right use: pointer down and up.
public class PointerHold : MonoBehaviour
{
	public UnityEvent onDown = new UnityEvent(), onUp = new UnityEvent();
}

public static class Scenes
{
	/// <summary>
	/// These are bit positions in layer masks: the bubble's 1 &lt;&lt; 8 | 1 &lt;&lt; 9 | 1
	/// &lt;&lt; 10 is 1792, so its ray meets player, enemy and Ops boxes.
	/// </summary>
	const int PlayerLayer = 8, EnemyLayer = 9, OpsLayer = 10, EdgeLayer = 11;

	/// <summary>
	/// Each build runs again on every open of its scene, after the old objects are cleared, so a
	/// reload always starts from fresh objects.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("MainMenu", MainMenuScene);
		Host.AddScene("LevelSelection", LevelSelectionScene);
		Host.AddScene("GamePlay", GamePlayScene);
	}

	/// <summary>
	/// Position is set as local after parenting, so x and y count from the parent; an inactive
	/// object keeps its whole subtree out of frames.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent?.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static GameObject Label(string name, string text, GameObject parent = null, bool active = true)
	{
		var go = Make(name, parent, 0, 0, active);
		go.AddComponent<Text>().text = text;
		return go;
	}

	static Button Click(string name, UnityAction call, GameObject parent = null)
	{
		var button = Make(name, parent).AddComponent<Button>();
		button.onClick.AddListener(call);
		return button;
	}

	// A purchase button: its click asks the store, whose answer calls complete or failed.
	static GameObject Purchase(string name, string product, UnityAction complete, UnityAction failed)
	{
		var iap = Make(name).AddComponent<IAPButton>();
		iap.productId = product;
		iap.onPurchaseComplete.AddListener(complete);
		iap.onPurchaseFailed.AddListener(failed);
		// The click command finds this Button; its click calls Purchase, and only the store's
		// answer picks which of the two events runs.
		iap.gameObject.AddComponent<Button>().onClick.AddListener(iap.Purchase);
		return iap.gameObject;
	}

	static void MainMenuScene()
	{
		var menu = Make("MainMenu").AddComponent<MainMenu>();
		// Loading and both purchase messages start inactive and are only handed to the menu;
		// nothing here turns them on.
		menu.Loading = Make("Loading", null, 0, 0, false).AddComponent<Image>();
		menu.purchasebtn = Purchase("NoAds", "noads", menu.PurchaseComplete, menu.PurchaseFailed);
		menu.purchased = Label("Purchased", "Purchased: no more ads", null, false);
		menu.nopurchase = Label("NoPurchase", "Purchase failed", null, false);
		Click("Play", menu.play);
		Click("RateUs", menu.RateUs);
		Click("MoreGames", menu.MoreGame);
		Click("PrivacyPolicy", menu.PrivacyPolicy);
	}

	static void LevelSelectionScene()
	{
		var manager = Make("LevelSelectionManager").AddComponent<LevelSelectionManager>();
		manager.loading = Make("Loading", null, 0, 0, false).AddComponent<Image>();
		manager.LevelsParent = Make("LevelsParent");
		for (int i = 0; i < 50; i++)
		{
			// The copy is needed because the loop variable is shared: without it every lambda
			// would see 50, while with it Level1 calls LoadLevel(0) and Level50 LoadLevel(49).
			int levelNum = i;
			var button = Click("Level" + (i + 1), () => manager.LoadLevel(levelNum), manager.LevelsParent);
			// Level buttons start disabled, so click Level2 is refused as not enabled until
			// something enables it.
			button.enabled = false;
			Make("Image", button.gameObject).AddComponent<Image>();
		}
		manager.purchaselevelbtn = Purchase("UnlockAll", "unlockall", manager.PurchaseComplete, manager.PurchaseFailed);
		manager.purchased = Label("Purchased", "Purchased: all levels unlocked", null, false);
		manager.nopurchase = Label("NoPurchase", "Purchase failed", null, false);
		Click("Back", manager.BackScene);
	}

	static void GamePlayScene()
	{
		var pm = Make("PlayManager").AddComponent<PlayManager>();
		pm.LevelsParent = Make("Levels");
		for (int i = 0; i < 50; i++)
		{
			// Fifty identical levels, all inactive, so none of their boxes collides or triggers
			// until one is switched on.
			Level(Make("Level" + (i + 1), pm.LevelsParent, 0, 0, false));
		}
		pm.Ttime = Label("Time", "").GetComponent<Text>();
		pm.round = Label("Round", "").GetComponent<Text>();
		Label("Lives", "").tag = "Live";
		var dPanel = Make("DPanel");
		dPanel.tag = "DPanel";
		Label("Dead", "You are dead", dPanel, false);
		pm.winPanel = Label("WinPanel", "You win", null, false);
		// Both panels have a Home button and both start inactive, so click Home is refused until
		// one panel shows, and then it reaches that panel's handler.
		pm.Next = Click("Next", pm.OnClickNext, pm.winPanel);
		Click("Home", pm.OnClickHome, pm.winPanel);
		pm.loosePanel = Label("LosePanel", "You lose", null, false);
		Click("Restart", pm.OnClickRestart, pm.loosePanel);
		Click("Home", pm.onLooseHome, pm.loosePanel);
		pm.PausePanel = Label("PausePanel", "Paused", null, false);
		Click("Resume", pm.onClickResume, pm.PausePanel);
		pm.loading = Make("Loading", null, 0, 0, false).AddComponent<Image>();
		pm.bubbleaudiosource = Make("BubbleSound").AddComponent<AudioSource>();
		pm.bubblesound = new AudioClip { name = "bubble" };
		pm.SpawnedEnemies = new GameObject[0];
		Hold("Left", pm.OnClickLeft, pm.OnUpLeft);
		Hold("Right", pm.onClickRight, pm.onUpRight);
		Click("Jump", pm.OnClickJump);
		Click("Fire", pm.OnClickFire);
		Click("Pause", pm.onClickPause);

		// The Prefabs root is inactive, so Bubble, Splash, Player and the enemies under it get no
		// Start, Update or physics while they stay here.
		var prefabs = Make("Prefabs", null, 0, 0, false);
		var bubble = Make("Bubble", prefabs);
		bubble.AddComponent<SpriteRenderer>();
		bubble.AddComponent<Rigidbody2D>().gravityScale = 0;
		var bubbleMovement = bubble.AddComponent<BubbleMovement>();
		bubbleMovement.mask = 1 << PlayerLayer | 1 << EnemyLayer | 1 << OpsLayer;
		bubbleMovement.rayLenth = 0.5f;
		var splash = Make("Splash", prefabs);
		splash.AddComponent<SpriteRenderer>();
		splash.AddComponent<destroy>();
		var player = Actor("Player", "Player", PlayerLayer, prefabs);
		var pc = player.AddComponent<playerController>();
		pc.Speed = 4;
		pc.HorizontalRayLenth = 0.6f;
		pc.VerticalRayLength = 0.6f;
		pc.FireBubble = bubble;
		pc.bubblesplash = splash;
		// FirePoint sits 0.8 to the right in the player's own space, just past the half-width 0.5
		// of its box.
		pc.FirePoint = Make("FirePoint", player, 0.8f);
		pc.Mask = 1 << EnemyLayer;
		pm.players = new[] { player };
		pm.Enemies = new[] { Actor("EnemyA", "Enemy", EnemyLayer, prefabs), Actor("EnemyB", "Enemy", EnemyLayer, prefabs) };
		foreach (var enemy in pm.Enemies)
		{
			// Enemies test only against layer 11, which holds just the LeftEdge and RightEdge
			// triggers each level places inside its walls.
			enemy.AddComponent<EnemyMovement>().CollidingMask = 1 << EdgeLayer;
		}
	}

	static void Hold(string name, UnityAction down, UnityAction up)
	{
		var hold = Make(name).AddComponent<PointerHold>();
		hold.onDown.AddListener(down);
		hold.onUp.AddListener(up);
	}

	// A sprite with a falling 1 x 1 box.
	static GameObject Actor(string name, string tag, int layer, GameObject parent)
	{
		var go = Make(name, parent);
		go.tag = tag;
		go.layer = layer;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	// The one layout of every level: the floor has a gap over the space trigger at x -1..1.
	static void Level(GameObject level)
	{
		Make("PlayerSpawnPoint", level, -4, -3).tag = "PlayerSpawnPoint";
		foreach (float x in new[] { -5.5f, 0, 5.5f })
		{
			Make("EnemySpawnPoint", level, x, 2.5f).tag = "EnemySpawnPoint";
		}
		// The floor pieces span x -9 to -1 and 1 to 9 at y -4, leaving the gap from -1 to 1; the
		// Space trigger under it, 2 wide at x 0, fills that span.
		Box("Floor", level, -5, -4, 8, 1);
		Box("Floor", level, 5, -4, 8, 1);
		Box("Platform", level, -5.5f, -0.5f, 3, 0.5f);
		Box("Platform", level, 5.5f, -0.5f, 3, 0.5f);
		Box("Platform", level, 0, 1.5f, 4, 0.5f);
		// Walls and ceiling are solid Ops boxes the bubble's ray can hit; the edge boxes at x ±7.5
		// are triggers, so bodies pass through them.
		Box("Wall", level, -8.5f, 0, 1, 20, "Ops", OpsLayer);
		Box("Wall", level, 8.5f, 0, 1, 20, "Ops", OpsLayer);
		Box("Ceiling", level, 0, 8.5f, 18, 1, "Ops", OpsLayer);
		Box("LeftEdge", level, -7.5f, 0, 1, 20, "left", EdgeLayer, true);
		Box("RightEdge", level, 7.5f, 0, 1, 20, "right", EdgeLayer, true);
		// Space, Changer and Hurdle stay on layer 0, outside every mask set here, so rays ignore
		// them and only their tags and trigger overlaps matter.
		Box("Space", level, 0, -5.5f, 2, 1, "space", 0, true);
		Box("Changer", level, 1.75f, 2.25f, 0.5f, 1, "changer", 0, true);
		Box("Hurdle", level, 3, -3, 0.5f, 1, "hurdle", 0, true);
	}

	/// <summary>
	/// Defaults give an Untagged box on layer 0; none of these boxes has a Rigidbody2D, so the
	/// solid ones are what falling bodies stand on.
	/// </summary>
	static void Box(string name, GameObject level, float x, float y, float width, float height, string tag = "Untagged", int layer = 0, bool trigger = false)
	{
		var go = Make(name, level, x, y);
		go.tag = tag;
		go.layer = layer;
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
	}
}
