/*
 * Runs the in-level interface: the pause, exit, retry, crash and level-end panels, scene changes
 * and interstitial ads. Pausing and the exit prompt set Time.timeScale to 0 and raise the static
 * isPause flag, and Resume or No undo both. Crashed adds up damage until it reaches 100, which
 * freezes play and shows the crash panel, and Crashed_ok then sends MissionFailed to GameManager.
 * Menu and next-level changes store SelectionMode and load Loadingscene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    public GameObject LevelFailed;
    public GameObject LevelComplete;
    public GameObject PausePanel;
    public GameObject ExitPanel;
    public GameObject GamePlayUI;
    public GameObject CrashPanel;
    public GameObject Loading;
    public GameObject Warning;
    /// <summary>
    /// Static, so other scripts can read these without a reference, and they keep their values
    /// across scene loads until Start resets them.
    /// </summary>
    public static bool isPause, isParked;
    /// <summary>
    /// Static, so the value set just before SceneManager.LoadScene outlives the scene change.
    /// </summary>
    public static string SelectionMode;
    public float CarDamage;
    public AudioSource ClickSound;
   void Start()
    {
        Time.timeScale = 1f;
        PausePanel.SetActive(false);
        isPause = false;
        isParked = false;
        // Replaces any ClickSound assigned in the Inspector with the AudioSource on this object.
        ClickSound = GetComponent<AudioSource>();
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
        }
    }
    void Update()
    {
        // The isPause check stops Escape from reopening the exit panel while a menu is already up.
        // No clears it and restores timeScale.
        if (Input.GetKeyDown(KeyCode.Escape) && isPause == false)
        {
            Time.timeScale = 0f;
            ButtonClick();
            ExitPanel.SetActive(true);
            GamePlayUI.SetActive(false);
            isPause = true;
            SendMessageUpwards("SoundPause", SendMessageOptions.DontRequireReceiver);
        }
    }
    public void Pause()
    {
        isPause = true;
        ButtonClick();
        PausePanel.SetActive(true);
        GamePlayUI.SetActive(false);
        Time.timeScale = 0f;
        //Admob
        if (GameObject.Find("Admob"))
        {
            // The Admob object's interstitial is preferred; the other video ad is tried only when
            // no Admob object exists.
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        else if (Heyzap.HZVideoAd.IsAvailable())
        {
            Heyzap.HZVideoAd.Show();
        }

        // Requests a new interstitial right after showing one, so another can be loaded before the
        // next pause or retry.
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
        }
        
        // SendMessageUpwards calls SoundPause on this object and its parents, and
        // DontRequireReceiver avoids an error when none defines it.
        SendMessageUpwards("SoundPause", SendMessageOptions.DontRequireReceiver);
    }
    public void Resume()
    {
        Time.timeScale = 1f;
        ButtonClick();
        isPause = false;
        GamePlayUI.SetActive(true);
        PausePanel.SetActive(false);
        //Admob
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
        }
        SendMessageUpwards("SoundResume", SendMessageOptions.DontRequireReceiver);
    }
    public void Retry()
    {
        // The time scale must be back at 1 before AdWait starts, because WaitForSeconds counts
        // scaled time and would never finish at 0.
        Time.timeScale = 1f;
        ButtonClick();
        Loading.SetActive(true);
        // GameObject.Find returns only active objects, so each panel is hidden only if it is
        // currently showing.
        if (GameObject.Find("PausePanel"))
        {
            PausePanel.SetActive(false);
        }
        if (GameObject.Find("LevelFailed"))
        {
            LevelFailed.SetActive(false);
        }
        if (GameObject.Find("LevelComplete"))
        {
            LevelComplete.SetActive(false);
        }
        Loading.GetComponent<bl_SceneLoader>().LoadLevel("GamePlay");
        StartCoroutine(AdWait());        
    }
    IEnumerator AdWait()
    {
        yield return new WaitForSeconds(.3f);
        //Admob
        if (GameObject.Find("Admob"))
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
    }

    public void MainMenu()
    {
        ButtonClick();
        SelectionMode = "Main";
        SceneManager.LoadScene("Loadingscene");

    }
    public void Next()
    {
        ButtonClick();
        // The level counter advances before the load, for example from 3 to 4.
        PlayerPrefs.SetInt("Level Number", PlayerPrefs.GetInt("Level Number") + 1);
        SelectionMode = "levels";
        SceneManager.LoadScene("Loadingscene");
    }
    public void SelectionBtn(string mode)
    {
        ButtonClick();
        SelectionMode = mode;
        SceneManager.LoadScene("Loadingscene");
    }
    public void ButtonClick()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            ClickSound.Play();
        }
    }
    public void MoreGames()
    {
        ButtonClick();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

    }
    public void Yes()
    {
        ButtonClick();
        Application.Quit();
    }
    public void No()
    {
        Time.timeScale = 1f;
        ButtonClick();
        isPause = false;
        ExitPanel.SetActive(false);
        GamePlayUI.SetActive(true);
    }

    public void Crashed(int val)
    {
        // Damage adds up across calls: 60 then 50 gives 110, so the second hit ends play. Below
        // 100, each hit only flashes the warning for 1.5 seconds.
        CarDamage += val;
        Debug.Log(val);
        if (CarDamage < 100)
        {
            StartCoroutine(WarningWait());    
        }
        else if (CarDamage >= 100)
        {
            // With timeScale at 0, the scene stays frozen while the crash panel is shown, and the
            // warning is hidden.
            isParked = true;
            CrashPanel.SetActive(true);
            Warning.SetActive(false);
            GamePlayUI.SetActive(false);
            Time.timeScale = 0f;
        }

    }
    public void Crashed_ok()
    {
        ButtonClick();
        CrashPanel.SetActive(false);
        GameObject.Find("GameManager").SendMessage("MissionFailed");
    }

    IEnumerator WarningWait()
    {   Warning.SetActive(true);
        // WaitForSeconds uses scaled time, so if play freezes during the wait, the warning stays
        // until timeScale rises above 0.
        yield return new WaitForSeconds(1.5f);
        Warning.SetActive(false);
    }
}
