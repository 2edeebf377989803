/*
 * Drives a car shop screen where one preview object per car is shown at a time, chosen by
 * arrayIndex, with its speed, brake and suspension sliders and its price read from parallel arrays
 * at the same index. Ownership, the equipped car and cash are kept in PlayerPrefs, so they persist
 * between sessions. Buy only opens a confirmation panel and records in confirmation whether cash
 * covered ItemPrice, and YNButton completes the sale from that flag. WatchVideo plays a rewarded
 * ad from Unity Ads or AdMob, and a finished Unity Ads view adds cash through adReward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class StoreManager : MonoBehaviour
{
    #region UnityAds
	private const string placementID = "rewardedVideo";
    #endregion

    /// <summary>
    /// One preview object per car, and its length sets the number of cars. SpeedValue, BrakeValue,
    /// SuspensionValue and ItemPrices must each have at least this many entries, or indexing by
    /// arrayIndex throws.
    /// </summary>
    public GameObject[] ItemSwipe;
    public GameObject buy_button, select_button, selected_button;
    public GameObject NECMessage;
    public GameObject ConfirmBuy;
    public GameObject SorryMenu;
	public Slider Speed, Brake, Suspension;
	/// <summary>
	/// Index of the car being previewed. BtnController keeps it between 0 and ItemSwipe.Length - 1,
	/// and OnEnable starts from whatever value it holds.
	/// </summary>
	public int arrayIndex;
	public float[] SpeedValue, BrakeValue, SuspensionValue;
	public int[] ItemPrices;
	public Text PriceText;
	public GameObject next_button, prev_button;
	public Text totalCashText;
	/// <summary>
	/// Assigned only while an unowned car is displayed, so after moving to an owned car it keeps
	/// the last unowned price.
	/// </summary>
	public int ItemPrice;
	/// <summary>
	/// Buy sets this true when cash covered ItemPrice and false otherwise, and YNButton only
	/// charges and grants ownership when it is true.
	/// </summary>
	public bool confirmation;
	public AudioSource BtnClickSound;
    /// <summary>
    /// Limits adReward to one payout per WatchVideo call: WatchVideo clears it and adReward sets
    /// it.
    /// </summary>
    bool IsADShow;
    RewardBasedVideoAd rewardBasedVideo;


    void OnEnable()
	{
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestRewardBasedVideo();
        }

        //AdMob Video
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // The false argument initialises Unity Ads outside test mode.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);    //Unity Ads
        IsADShow = false;
        confirmation = false;
        Time.timeScale = 1;
        totalCashText.text = PlayerPrefs.GetInt("Cash").ToString();
        // Car 0 is always marked owned. Because GetInt returns 0 for an unset EquipedCar key, car
        // 0 is also the equipped car until another one is selected.
        PlayerPrefs.SetInt("BuyOpponent_0", 1);
		for (int i = 0; i <= ItemSwipe.Length - 1; i++)
		{
			if (i == arrayIndex)
			{
				ItemSwipe [i].SetActive (true);
				Speed.value = SpeedValue [arrayIndex];
				Brake.value = BrakeValue [arrayIndex];
				Suspension.value = SuspensionValue [arrayIndex];
				PriceText.text = ItemPrices [arrayIndex].ToString ();
			}
			else
			{
				ItemSwipe [i].SetActive (false);
			}
		}

		// An unowned car shows the buy button and sets ItemPrice, the amount Buy checks.
		if (PlayerPrefs.GetInt ("BuyOpponent_" + arrayIndex) == 1)
		{
			if (PlayerPrefs.GetInt ("EquipedCar") == arrayIndex)
			{
				buy_button.SetActive (false);
				select_button.SetActive (false);
				selected_button.SetActive (true);
			} 
			else
			{
				buy_button.SetActive (false);
				select_button.SetActive (true);
				selected_button.SetActive (false);
			}
		} 
		else
		{
			ItemPrice = ItemPrices [arrayIndex];
			buy_button.SetActive (true);
			select_button.SetActive (false);
			selected_button.SetActive (false);
		}

		// Hides Next on the last car and Previous on the first, so neither button offers a move
		// that BtnController would ignore.
		if(arrayIndex == ItemSwipe.Length - 1)
		{
			next_button.SetActive (false);
		}
		else
		{
			next_button.SetActive (true);
		}

		if(arrayIndex == 0)
		{
			prev_button.SetActive (false);
		}
		else
		{
			prev_button.SetActive (true);
		}
	}
	void Update()
	{
        
	}

	/// <summary>
	/// Dispatches on the string each UI button passes in. An unrecognised name changes nothing
	/// except the navigation buttons refreshed at the end.
	/// </summary>
	public void BtnController(string name)
	{
		if (name == "Next")
		{
			BtnSoundControl ();
			// On the last car, Next only plays the click, and the index never passes
			// ItemSwipe.Length - 1. Previous mirrors this and stops at 0.
			if (arrayIndex < ItemSwipe.Length - 1)
			{
				arrayIndex++;
			
				Speed.value = SpeedValue [arrayIndex];
				Brake.value = BrakeValue [arrayIndex];
				Suspension.value = SuspensionValue [arrayIndex];
				for(int i = 0; i <= ItemSwipe.Length - 1; i++)
				{
					if (i == arrayIndex)
					{
						ItemSwipe [i].SetActive (true);
						if (PlayerPrefs.GetInt ("BuyOpponent_" + arrayIndex) == 1)
						{
							PriceText.text = ItemPrices [i].ToString ();
							if (PlayerPrefs.GetInt ("EquipedCar") == arrayIndex)
							{
								buy_button.SetActive (false);
								select_button.SetActive (false);
								selected_button.SetActive (true);
							} 
							else
							{
								buy_button.SetActive (false);
								select_button.SetActive (true);
								selected_button.SetActive (false);
							}
						}
						else
						{
							ItemPrice = ItemPrices [i];
							PriceText.text = ItemPrices [i].ToString ();
							buy_button.SetActive (true);
							select_button.SetActive (false);
							selected_button.SetActive (false);
						}
					}
					else
					{
						ItemSwipe [i].SetActive (false);
					}
				}
			}
		}
		if (name == "Previous")
		{
			BtnSoundControl ();
			if (arrayIndex > 0)
			{
				arrayIndex--;
			
				Speed.value = SpeedValue [arrayIndex];
				Brake.value = BrakeValue [arrayIndex];
				Suspension.value = SuspensionValue [arrayIndex];
				for(int i = 0; i <= ItemSwipe.Length - 1; i++)
				{
					if (i == arrayIndex)
					{
						ItemSwipe [i].SetActive (true);
						if (PlayerPrefs.GetInt ("BuyOpponent_" + arrayIndex) == 1)
						{
							PriceText.text = ItemPrices [i].ToString ();
							if (PlayerPrefs.GetInt ("EquipedCar") == arrayIndex)
							{
								buy_button.SetActive (false);
								select_button.SetActive (false);
								selected_button.SetActive (true);
							} 
							else
							{
								buy_button.SetActive (false);
								select_button.SetActive (true);
								selected_button.SetActive (false);
							}
						}
						else
						{
							ItemPrice = ItemPrices [i];
							PriceText.text = ItemPrices [i].ToString ();
							buy_button.SetActive (true);
							select_button.SetActive (false);
							selected_button.SetActive (false);
						}
					}
					else
					{
						ItemSwipe [i].SetActive (false);
					}
				}
			}
		}
		if (name == "Buy")
		{
			BtnSoundControl ();
			// The two checks are exclusive. With Cash 800 and ItemPrice 1000, only the second
			// runs, showing NECMessage and leaving confirmation false; with Cash 1000, the confirm
			// panel opens.
			if (PlayerPrefs.GetInt ("Cash") >= ItemPrice)
			{
				ConfirmBuy.SetActive (true);
				confirmation = true;
			}

			if (PlayerPrefs.GetInt ("Cash") < ItemPrice)
			{
				
				NECMessage.SetActive (true);
				confirmation = false;
			}
		}

		if (name == "Equipe")
		{
			BtnSoundControl ();
			// EquipedCar is written only for a car whose BuyOpponent key is 1.
			if (PlayerPrefs.GetInt ("BuyOpponent_" + arrayIndex) == 1)
			{
				PlayerPrefs.SetInt ("EquipedCar", arrayIndex);
			}
			buy_button.SetActive (false);
			select_button.SetActive (false);
			selected_button.SetActive (true);
		}

		if(arrayIndex == ItemSwipe.Length - 1)
		{
			next_button.SetActive (false);
		}
		else
		{
			next_button.SetActive (true);
		}

		if(arrayIndex == 0)
		{
			prev_button.SetActive (false);
		}
		else
		{
			prev_button.SetActive (true);
		}
	}

	public void OKButton()
	{
		BtnSoundControl ();
		NECMessage.SetActive (false);
	}

	public void YNButton(string btnName)
	{
		BtnSoundControl ();
		if (btnName == "Yes")
		{
			// For example, Cash 1500 and ItemPrice 1000 leave Cash at 500. The car's BuyOpponent
			// key becomes 1, so later visits show it as owned.
			if(confirmation)
			{
				PriceText.text = ItemPrices [arrayIndex].ToString ();
				PlayerPrefs.SetInt ("BuyOpponent_" + arrayIndex, 1);
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") - ItemPrice);
				totalCashText.text = PlayerPrefs.GetInt ("Cash").ToString ();
				buy_button.SetActive (false);
				select_button.SetActive (true);
				selected_button.SetActive (false);
			}
			ConfirmBuy.SetActive (false);
		}

		if (btnName == "No")
		{
			ConfirmBuy.SetActive (false);
		}
	}

	/// <summary>
	/// The sound plays only when the Sound preference is 1; an unset key reads as 0 and stays
	/// silent.
	/// </summary>
	public void BtnSoundControl()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1)
		{
			BtnClickSound.Play ();
		}
	}

    /// <summary>
    /// Tries Unity Ads first, then a loaded AdMob rewarded video, and otherwise opens SorryMenu.
    /// Only the Unity Ads path is routed to HandleShowResult here.
    /// </summary>
    public void WatchVideo()
    {   
        IsADShow = false;
        // Check if UnityAds ready before calling Show method:
        if (Advertisement.IsReady(placementID))
        {
            Advertisement.Show(placementID, new ShowOptions { resultCallback = HandleShowResult });
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            SorryMenu.SetActive(true);
        }
    }

    public void SorryCloseButton()
    {
        SorryMenu.SetActive(false);
    }

    void HandleShowResult(ShowResult result)
    {   
        // Only a finished view pays out; skipped and failed views grant nothing.
        switch (result)
        {
            case ShowResult.Finished:
                adReward();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public void adReward()
    {
        // For example, Cash 500 becomes 1500, and a second call before the next WatchVideo finds
        // IsADShow true and adds nothing.
        if (!IsADShow)
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 1000);
            totalCashText.text = PlayerPrefs.GetInt("Cash").ToString();
            Debug.Log("REward" + PlayerPrefs.GetInt("Cash"));
            IsADShow = true;
        }
    }
}
