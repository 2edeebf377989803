/*
 * Runs one timed driving and parking level. Start reads the static SelectionMode and the saved
 * "Level Number" to pick the checkpoint target and time limit from the per-mode arrays. It then
 * gathers the level and spawn-point children of tagged containers, and either shows a help panel
 * for level 1 or activates the level at once through CheckTargets. Update counts gameTime down
 * while play is active. It ends in MissionFailed when time runs out, or in MissionCompleted when
 * Counter, raised through PathCounter, equals the target and Parking.isComplete is set. Both
 * endings show an interstitial from the first ad network that is available, then freeze time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Heyzap;
using UnityEngine.Advertisements;

public class gameManager : MonoBehaviour
{
   
    public GameObject MissionCompletePanel, MissionFailedPanel,GameCompletedPanel,RateusPanel,HelpPanel,GameUi,EasyMode,MediumMode,HardMode;
    public Transform Player,PlayerPositionsContainer;
    public Transform[] PlayerPositions;
    public Transform LevelContainer;
    public Transform[] Levels;
    /// <summary>
    /// Counter counts checkpoints reported through PathCounter, and CheckPointCounter is the target
    /// for the current mode and level; the mission can only complete when the two are equal.
    /// </summary>
    public int gameScore,Counter,CheckPointCounter;
    public int[] EasyModeCheckPoints,MediumModeCheckPoints,HardModeCheckPoints;
    public float gameTime;
    /// <summary>
    /// Time limits in seconds, indexed by level number minus one like the checkpoint arrays, so
    /// level 3 on Easy reads EasyModeTime[2].
    /// </summary>
    public float[] EasyModeTime,MediumModeTime,HardModeTime;
    public float totaltime, minutes, seconds, miliseconds;
    public bool isMissionCompleted;
	/// <summary>
	/// Static, so their values outlive this instance; Start resets timeOver, and gameOver is
	/// cleared either in Start or when the help panel closes.
	/// </summary>
	public static bool timeOver,gameOver;
    /// <summary>
    /// Any value other than Easy, Medium or Hard shows no mode panel and leaves CheckPointCounter
    /// and gameTime at their inspector values.
    /// </summary>
    public static string SelectionMode;
    
    public Text gameScorer, Timer;
    
    public AudioSource BgSounds;
    
    void Start()
    {
        // Both mission endings leave the time scale at zero, so it is restored here.
        Time.timeScale = 1;
        
        // Replaces the inspector Player with the object tagged Car whenever one exists.
        if (GameObject.FindWithTag("Car"))
        {
            Player = GameObject.FindWithTag("Car").transform;
        }
        
        if (SelectionMode == "Easy")
        {
            EasyMode.SetActive(true);
            EasyGamePlay();
        }
        else if (SelectionMode == "Medium")
        {
            MediumMode.SetActive(true);
            MediumGamePlay();

        }
        else if (SelectionMode == "Hard")
        {
            HardMode.SetActive(true);
            HardGamePlay();
        }

        // Children are taken in hierarchy order, so child i of each container belongs to level
        // i+1.
        LevelContainer = GameObject.FindGameObjectWithTag("Levels").transform;
        Levels = new Transform[LevelContainer.transform.childCount];
        for (int i = 0; i < Levels.Length; i++)
        {
            Levels[i] = LevelContainer.transform.GetChild(i);
        }

        PlayerPositionsContainer = GameObject.FindGameObjectWithTag("Position").transform;
        PlayerPositions = new Transform[PlayerPositionsContainer.transform.childCount];
        for (int i = 0; i < PlayerPositions.Length; i++)
        {
            PlayerPositions[i] = PlayerPositionsContainer.transform.GetChild(i);
        }

        // For level 1, HelpTextTYper holds gameOver true while the help shows, so the timer does
        // not run, and then calls CheckTargets itself.
        if (PlayerPrefs.GetInt("Level Number") == 1)
        {
            StartCoroutine(HelpTextTYper());
            
        }
        else
        {
			gameOver = false;
            CheckTargets();
        }

        isMissionCompleted = false;
		timeOver = false;
        MissionCompletePanel.SetActive(false);
        MissionFailedPanel.SetActive(false);
        if (PlayerPrefs.GetInt("Music") == 1)
        {
            BgSounds.Play();
        }
    }

    /// <summary>
    /// Awake runs before Start, so the ad services are started and an Admob interstitial is
    /// requested before any mission can end.
    /// </summary>
    void Awake()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID",0);
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
        }
    }

    /// <summary>
    /// The 7.7 second wait runs on scaled time, which Start has just set to 1.
    /// </summary>
    IEnumerator HelpTextTYper()
    {
		gameOver = true;
		HelpPanel.SetActive (true);

        yield return new WaitForSeconds(7.7f);
		HelpPanel.SetActive (false);
		gameOver = false;

        CheckTargets();
    }
  
    void Update()
    {
        
        if (!gameOver && !UIController.isPause && !isMissionCompleted)
        {
            // For example, gameTime 75.4 gives minutes 1 and seconds 15.
            gameTime -= Time.deltaTime;
            minutes = Mathf.Floor(gameTime / 60);
            seconds = Mathf.Floor(gameTime - minutes * 60);

            // This field is not taken from gameTime: it climbs by 100 per second of frame time and
            // wraps to 0 after passing 99, so it cycles about once a second.
            miliseconds += Time.deltaTime * 100;
            if (miliseconds > 99)
            {
                miliseconds = 0;
            }
            // Each placeholder uses the format 00, so every field prints at least two digits, as
            // in 01:15:42.
            Timer.text = string.Format("{00:00}:{01:00}:{02:00}", minutes, seconds, miliseconds);
        }

		// This check runs even while paused, but gameTime only falls while play is active; setting
		// timeOver makes the failure fire once.
		if (gameTime < 0 && !timeOver)
        {
            if (timeOver == false)
            {
                Timer.text = string.Format("{00:00}:{01:00}:{02:00}", 0, 0, 0);
                // MissionFailed shows its panel before its first wait, so the panel still appears
                // after time is frozen here.
                Time.timeScale = 0;
                timeOver = true;
				gameOver = true;
                StartCoroutine(MissionFailed());
            }
            else
            {
                return;  
            }
        }

        // isMissionCompleted is set inside MissionCompleted before its first yield, so this branch
        // starts the coroutine only once.
        if (CheckPointCounter == Counter && !isMissionCompleted && Parking.isComplete)
        {
            if (timeOver == false)
            {
                StartCoroutine(MissionCompleted());
            }
            else
            {
                return;
            }
        }
    }

    
    /// <summary>
    /// Adds val to the checkpoint count that Update compares with CheckPointCounter.
    /// </summary>
    public void PathCounter(int val)
    {
        
        Counter += val;
        Debug.Log(Counter + "Count");
    }

    /// <summary>
    /// For saved level n of 1 or more, places the player at spawn point n-1 and activates
    /// Levels[n-1]; a level of 0 or below changes nothing.
    /// </summary>
    public void CheckTargets()
    {
        if (PlayerPrefs.GetInt("Level Number") >= 1)
        {
            SetPlayerPosition();
            Levels[PlayerPrefs.GetInt("Level Number") -1].gameObject.SetActive(true);
        }

    }


    /// <summary>
    /// Each mode method reads its own pair of arrays at level minus one, so every array needs an
    /// entry for each playable level.
    /// </summary>
    void EasyGamePlay()
    {
        CheckPointCounter = EasyModeCheckPoints[PlayerPrefs.GetInt("Level Number")-1];
        gameTime = EasyModeTime[PlayerPrefs.GetInt("Level Number") - 1];
    }

    void MediumGamePlay()
    {
        CheckPointCounter = MediumModeCheckPoints[PlayerPrefs.GetInt("Level Number") - 1];
        gameTime = MediumModeTime[PlayerPrefs.GetInt("Level Number") - 1];
    }

    void HardGamePlay()
    {
        CheckPointCounter = HardModeCheckPoints[PlayerPrefs.GetInt("Level Number") - 1];
        gameTime = HardModeTime[PlayerPrefs.GetInt("Level Number") - 1];
    }


    /// <summary>
    /// Adds to both the in-level score and the saved Cash total, so Cash carries across levels
    /// while gameScore starts from its inspector value in each scene.
    /// </summary>
    public void CalculateScore(int counter)
    {
		gameScore += counter;
		PlayerPrefs.SetInt ("Cash", (PlayerPrefs.GetInt("Cash")+counter));

        // The score label is optional; the score still counts without it.
        if(gameScorer)
        gameScorer.text = gameScore.ToString();
    }

    /// <summary>
    /// Levels 1 to 10 map to PlayerPositions[0] to [9]; any other level number leaves the player
    /// where it is.
    /// </summary>
    public void SetPlayerPosition()
    {
        if (PlayerPrefs.GetInt("Level Number") == 1)
        {
            Player.position = new Vector3(PlayerPositions[0].position.x, PlayerPositions[0].position.y, PlayerPositions[0].position.z);
            Player.rotation = PlayerPositions[0].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 2)
        {
            Player.position = new Vector3(PlayerPositions[1].position.x, PlayerPositions[1].position.y, PlayerPositions[1].position.z);
            Player.rotation = PlayerPositions[1].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 3)
        {
            Player.position = new Vector3(PlayerPositions[2].position.x, PlayerPositions[2].position.y, PlayerPositions[2].position.z);
            Player.rotation = PlayerPositions[2].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 4)
        {
            Player.position = new Vector3(PlayerPositions[3].position.x, PlayerPositions[3].position.y, PlayerPositions[3].position.z);
            Player.rotation = PlayerPositions[3].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 5)
        {
            Player.position = new Vector3(PlayerPositions[4].position.x, PlayerPositions[4].position.y, PlayerPositions[4].position.z);
            Player.rotation = PlayerPositions[4].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 6)
        {
            Player.position = new Vector3(PlayerPositions[5].position.x, PlayerPositions[5].position.y, PlayerPositions[5].position.z);
            Player.rotation = PlayerPositions[5].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 7)
        {
            Player.position = new Vector3(PlayerPositions[6].position.x, PlayerPositions[6].position.y, PlayerPositions[6].position.z);
            Player.rotation = PlayerPositions[6].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 8)
        {
            Player.position = new Vector3(PlayerPositions[7].position.x, PlayerPositions[7].position.y, PlayerPositions[7].position.z);
            Player.rotation = PlayerPositions[7].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 9)
        {
            Player.position = new Vector3(PlayerPositions[8].position.x, PlayerPositions[8].position.y, PlayerPositions[8].position.z);
            Player.rotation = PlayerPositions[8].rotation;
        }
        else if (PlayerPrefs.GetInt("Level Number") == 10)
        {
            Player.position = new Vector3(PlayerPositions[9].position.x, PlayerPositions[9].position.y, PlayerPositions[9].position.z);
            Player.rotation = PlayerPositions[9].rotation;
        }




    }

    IEnumerator MissionCompleted()
    {
        // Level Completed is raised only when the finished level is exactly one below it: with
        // Level Completed at 4, finishing level 3 makes it 5, while replaying level 1 changes
        // nothing.
        if (PlayerPrefs.GetInt("Level Number") < PlayerPrefs.GetInt("Level Completed"))
            if ((PlayerPrefs.GetInt("Level Completed") - PlayerPrefs.GetInt("Level Number")) == 1)
            {
                PlayerPrefs.SetInt("Level Completed", (PlayerPrefs.GetInt("Level Completed") + 1));
                Debug.Log("Level Completed == " + PlayerPrefs.GetInt("Level Completed"));
            }
        Debug.Log("Level Completed");
        // A value above 10 means all ten levels are done.
        if(PlayerPrefs.GetInt("Level Completed") > 10)
        {
            GameCompletedPanel.SetActive(true);
        }
        isMissionCompleted = true;


        // Ad sources are tried in a fixed order, and at most one is shown.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        else if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }

        // The rate prompt appears on even levels above 3 (4, 6, 8 and 10) until RateNow or
        // Rate_Never saves Rate as 1.
        if (PlayerPrefs.GetInt("Level Number") > 3 && (PlayerPrefs.GetInt("Level Number") %2 == 0) && PlayerPrefs.GetInt("Rate") == 0)
        {
            RateusPanel.SetActive(true);
        }
        // These waits run on scaled time: the panel appears after 1 second, and the game freezes 3
        // seconds later.
        yield return new WaitForSeconds(1f);
        MissionCompletePanel.SetActive(true);
        GameUi.SetActive(false);

        yield return new WaitForSeconds(3f);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Uses the same ad order as MissionCompleted, then shows the failure panel and hides the
    /// gameplay UI.
    /// </summary>
    IEnumerator MissionFailed()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        else if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
        MissionFailedPanel.SetActive(true);
        GameUi.SetActive(false);

        yield return new WaitForSeconds(3f);
        Time.timeScale = 0;
    }

	/// <summary>
	/// Records Rate as 1 so the prompt stops appearing on later levels; the panel itself is left
	/// open.
	/// </summary>
	public void RateNow()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
		PlayerPrefs.SetInt ("Rate", 1);
	}

	/// <summary>
	/// Hides the prompt without saving anything, so it can appear again on a later qualifying
	/// level.
	/// </summary>
	public void Later()
	{
		RateusPanel.SetActive (false);
	}

	public void Rate_Never()
	{
		RateusPanel.SetActive (false);
		PlayerPrefs.SetInt ("Rate", 1);
	}
}
