using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	#region MainMenu Data 
	public Image Loading;
    public GameObject purchasebtn;
    public GameObject purchased;
    public GameObject nopurchase;
	// Use this for initialization


	void Start () 
	{
        Time.timeScale = 1.0f;
        // First-run defaults: level 1 unlocked and ads enabled.
        if (!PlayerPrefs.HasKey ("UnLockedLevel")) //PrgrassForLevel
	{
		PlayerPrefs.SetInt ("UnLockedLevel", 1);
	}
		if (!PlayerPrefs.HasKey("NoAds"))
		{
			PlayerPrefs.SetInt("NoAds", 0);
			PlayerPrefs.Save();
		}

		// Ad removal already bought, so the button is hidden.
		if (PlayerPrefs.GetInt ("NoAds") == 1) {
			purchasebtn.SetActive (false);
		}
	}
	/// <summary>
	///Level-Selection Button Click 
	/// </summary>
	public void play()
	{
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			AdmobScript.instance.showInterstitial();
		}
		Loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("LevelSelection");
	}

	/// <summary>
	/// On Rate Us Button Click
	/// </summary>
	public void RateUs()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.bubbleshooter");
	}

	/// <summary>
	/// On More Game Button Click
	/// </summary>
	public void MoreGame()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	/// <summary>
	/// On Privacy Policy Button Click
	/// </summary>
	public void PrivacyPolicy()
	{
		Application.OpenURL ("https://docs.google.com/document/d/PRIVACY_POLICY_DOCUMENT_ID/edit");
	}


	// Update is called once per frame
	void Update () 
	{
			
	}
	/// <summary>
	/// Saved at once so the NoAds flag persists even without a normal exit.
	/// </summary>
	public void PurchaseComplete()
	{
		PlayerPrefs.SetInt ("NoAds", 1);
		PlayerPrefs.Save ();
        purchased.SetActive(true);
        purchasebtn.SetActive(false);
        Invoke ("GoAway",2);
	}

   public void PurchaseFailed()
	{
        nopurchase.SetActive(true);
        Invoke("GoAway", 2);
    }
    public void GoAway()
    {
        nopurchase.SetActive(false);
        purchased.SetActive(false);
    }
	#endregion
}
