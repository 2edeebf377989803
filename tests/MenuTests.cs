/*
 * Tests build the GamePlay scene on Easy at level 3 and drive UIController through its handlers.
 * They check panels, Time.timeScale, audio sources, ad log lines and scene loads. The UI component
 * is looked up on the "UI" object and the music source on "Canvas". Each test calls Engine.Step
 * first so startup code runs. Engine.Run advances time for anything the controller delays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// UIController and soundController in the example's GamePlay scene.
public class MenuTests : EngineTest
{
    readonly gameManager game;
    readonly UIController ui;
    readonly AudioSource music;

    public MenuTests()
    {
        // Level 3 is chosen so that Next can be checked to save level 4.
        game = Scenes.GamePlay("Easy", 3);
        ui = GameObject.Find("UI").GetComponent<UIController>();
        music = GameObject.Find("Canvas").GetComponent<AudioSource>();
    }

    [Fact]
    public void PauseFreezesAndResumeRestores()
    {
        Engine.Step();
        Assert.True(music.isPlaying && game.BgSounds.isPlaying);
        // Pausing stops time and every sound, hides the gameplay UI and shows an interstitial each
        // time, as the count of 2 after the second pause shows.
        ui.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.PausePanel.activeSelf);
        Assert.False(ui.GamePlayUI.activeSelf);
        Assert.Equal(1, Count("AdMob interstitial shown"));
        Assert.False(music.isPlaying || game.BgSounds.isPlaying || ui.ClickSound.isPlaying);
        ui.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.PausePanel.activeSelf);
        Assert.True(ui.GamePlayUI.activeSelf);
        Assert.Contains("Audio Resume", Log);
        Assert.True(music.isPlaying);
        ui.Pause();
        Assert.Equal(2, Count("AdMob interstitial shown"));
        ui.Resume();
        // With the Admob object inactive, the next pause uses the other video provider instead.
        GameObject.Find("Admob").SetActive(false);
        ui.Pause();
        Assert.Equal(1, Count("Heyzap video shown"));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Engine.Step();
        ui.Pause();
        // Escape while paused must not open the exit panel; only Escape during play does, as the
        // second press shows.
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(ui.ExitPanel.activeSelf);
        ui.Resume();
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.True(ui.ExitPanel.activeSelf);
        Assert.False(ui.GamePlayUI.activeSelf || game.BgSounds.isPlaying);
        Assert.Equal(0, Time.timeScale);
        ui.No();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.ExitPanel.activeSelf || Application.hasQuit);
        Assert.True(ui.GamePlayUI.activeSelf);
        ui.Yes();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void RetryReloadsTheLevelAndShowsTheInterstitialLater()
    {
        Engine.Step();
        // The failed panel is opened first so the test can check that Retry hides it along with
        // the pause panel.
        game.MissionFailedPanel.SetActive(true);
        ui.Pause();
        ui.Retry();
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.Loading.activeSelf);
        Assert.False(ui.PausePanel.activeSelf || ui.LevelFailed.activeSelf);
        Assert.Equal("GamePlay", SceneManager.loadedScene);
        // The pause already produced one interstitial. The one Retry schedules has not appeared
        // after 0.2 seconds but has after 0.4.
        Engine.Run(0.2f);
        Assert.Equal(1, Count("AdMob interstitial shown"));
        Engine.Run(0.2f);
        Assert.Equal(2, Count("AdMob interstitial shown"));
    }

    [Fact]
    public void MenuButtonsGoThroughTheLoadingScene()
    {
        Engine.Step();
        ui.Next();
        Assert.Equal(4, PlayerPrefs.GetInt("Level Number"));
        Assert.Equal("levels", UIController.SelectionMode);
        Assert.Equal("Loadingscene", SceneManager.loadedScene);
        ui.SelectionBtn("Hard");
        Assert.Equal("Hard", UIController.SelectionMode);
        ui.MainMenu();
        Assert.Equal("Main", UIController.SelectionMode);
        ui.MoreGames();
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=", Log);
    }

    [Fact]
    public void CrashDamageWarnsThenEndsTheMission()
    {
        Engine.Step();
        // After one 40-point crash the warning is still up at 1.4 seconds and gone by 1.6.
        ui.Crashed(40);
        Engine.Run(1.4f);
        Assert.True(ui.Warning.activeSelf);
        Engine.Run(0.2f);
        Assert.False(ui.Warning.activeSelf);
        // 40 + 40 did not open the crash panel, but 40 + 40 + 30 = 110 does: it hides the warning
        // and gameplay UI and stops time.
        ui.Crashed(40);
        ui.Crashed(30);
        Assert.True(ui.CrashPanel.activeSelf);
        Assert.False(ui.Warning.activeSelf || ui.GamePlayUI.activeSelf);
        Assert.Equal(0, Time.timeScale);
        ui.Crashed_ok();
        Assert.False(ui.CrashPanel.activeSelf);
        Assert.True(game.MissionFailedPanel.activeSelf);
    }

    [Fact]
    public void SoundsPlayOnlyWhenSoundIsOn()
    {
        // Sound is set to 0 before the startup step, so the music must stay silent from the start
        // and a click must make no sound.
        PlayerPrefs.SetInt("Sound", 0);
        Engine.Step();
        ui.ButtonClick();
        Assert.False(ui.ClickSound.isPlaying || music.isPlaying);
        PlayerPrefs.SetInt("Sound", 1);
        ui.ButtonClick();
        Assert.True(ui.ClickSound.isPlaying);
        // Re-enabling the music object while Sound is 1 starts playback again.
        music.gameObject.SetActive(false);
        music.gameObject.SetActive(true);
        Assert.True(music.isPlaying);
    }
}
