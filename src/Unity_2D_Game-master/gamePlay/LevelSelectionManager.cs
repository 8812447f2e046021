/*
 * Level-selection screen. On Start it gathers the level buttons under LevelsParent, enables as
 * many of them as the UnLockedLevel value in PlayerPrefs, and hides the purchase button once 40
 * are unlocked. LoadLevel stores the chosen level and three lives before switching to GamePlay.
 * The purchase callbacks unlock all 40 levels or report failure, showing a result panel for two
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionManager : MonoBehaviour
{
	#region Public Variables
	public Image loading;							//Loading Progress Bar Image
	public GameObject LevelsParent;					//Levels Parent
	public List<GameObject> Levels = new List<GameObject>();	//LIst of Levels
	public GameObject purchaselevelbtn;
    public GameObject purchased;
    public GameObject nopurchase;
	#endregion
	
	#region LevelManager Data
	void Start()
	{
        Time.timeScale = 1.0f;
		// Children are taken in hierarchy order, so the Nth child is treated as the Nth level when
		// unlocking.
		for(int i=0;i<LevelsParent.transform.childCount;i++)
		{
			Levels.Add(LevelsParent.transform.GetChild(i).gameObject);
		}

		// A stored value of 3 enables children 0 to 2 by hiding their Image child and enabling
		// their Button.
		for(int i=0;i<PlayerPrefs.GetInt("UnLockedLevel");i++)	//GettingLevelProgress and unlocking Levels
		{
			Levels [i].gameObject.transform.Find ("Image").gameObject.SetActive (false);
			Levels [i].gameObject.GetComponent <Button>().enabled = true;
		}

        if (PlayerPrefs.GetInt("UnLockedLevel") >= 40)
        {
            purchaselevelbtn.SetActive(false);
        }
		
	}
	
	/// <summary>
	/// On Level Selection Button Click	
	/// </summary>
	/// <param name="levelNum">Level number.</param>
	public void LoadLevel(int levelNum)
	{
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			UnityAdsHelper.ShowAd ();
		}
        loading.gameObject.SetActive(true);
        // LoadScene finishes on the next frame, so Lives is still written before playerController
        // reads it in its Start.
        PlayerPrefs.SetInt("LevelNum", levelNum);//saving Level Number
		SceneManager.LoadScene ("GamePlay");
		PlayerPrefs.SetInt ("Lives",3);
    }
	/// <summary>
	/// On Back Button Click
	/// </summary>
	public void BackScene()
	{
		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			UnityAdsHelper.ShowAd ();
		}
		loading.gameObject.SetActive (true);
		SceneManager.LoadScene ("MainMenu");

	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
	}

    public void PurchaseComplete()
    {
        PlayerPrefs.SetInt("UnLockedLevel", 40);
		PlayerPrefs.Save();
        purchased.SetActive(true);
        purchaselevelbtn.SetActive(false);
		// GoAway hides both result panels after 2 s.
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
